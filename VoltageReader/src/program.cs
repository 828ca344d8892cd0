using System.Threading;
using Microsoft.SPOT;
using Microsoft.SPOT.Hardware;
using SecretLabs.NETMF.Hardware;

public class VoltageReader
{
    public static void Main()
    {
        // Voltage meter connected to the analog input port
        SecretLabs.NETMF.Hardware.AnalogInput analogInput = new SecretLabs.NETMF.Hardware.AnalogInput((Cpu.Pin)60);

        // Remove following 2 lines and jumper if Voltage Meter is not connected on GND pin.
     
        OutputPort configuredGroundPin = new OutputPort((Cpu.Pin)59, false);
        // Driven high so this pin supplies the meter.
        OutputPort digitalOutput3V3 = new OutputPort((Cpu.Pin)61, true);
     
        while (true)
        {
            int analogPinValue = analogInput.Read();
            // Scales a 10-bit reading onto 0 to 3.3 V, so 1023 gives 3.3 V and 512 gives about
            // 1.65 V.
            double curVoltage = (analogPinValue * 3.3 / 1023);

            Debug.Print(analogPinValue + "  " + curVoltage.ToString("f"));
            // Sets the three-second gap between readings.
            Thread.Sleep(3000);
        }
    }
}
