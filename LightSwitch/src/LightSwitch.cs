/*
 * Polls a digital input about every 100 ms and copies its level to a digital output, so the light
 * is on exactly while the input reads high.
 */
using Microsoft.SPOT.Hardware;

public class LightSwitch
{
    private const Cpu.Pin ButtonPin = (Cpu.Pin)29;
    private const Cpu.Pin LightPin = (Cpu.Pin)55;

    public static void Main()
    {
        // Glitch filter off and no internal pull resistor, so the read level depends on external
        // wiring.
        InputPort button = new InputPort(ButtonPin, false, Port.ResistorMode.Disabled);
        OutputPort light = new OutputPort(LightPin, false);

        while (true)
        {
            bool buttonState = button.Read();

            if (buttonState == true)
            {
                light.Write(true);
            }
            else
            {
                light.Write(false);
            }
            // The pause keeps the loop from busy-spinning; input changes appear on the output
            // within roughly 100 ms.
            System.Threading.Thread.Sleep(100);
        }
    }
}
