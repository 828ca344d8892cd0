// Stand-in for the Netduino board and its .NET Micro Framework libraries (Microsoft.SPOT,
// Microsoft.SPOT.Hardware, SecretLabs.NETMF.Hardware), so that the parts run on a PC under Mono.
// The debug port is standard output; pin levels come from standard input as lines "pin=value".
using System;
using System.Collections.Generic;
using System.Threading;

namespace Microsoft.SPOT
{
    public static class Debug
    {
        public static void Print(string text)
        {
            Console.WriteLine(text);
        }
    }
}

namespace Microsoft.SPOT.Hardware
{
    public static class Cpu
    {
        public enum Pin { }
    }

    public class Port
    {
        public enum ResistorMode { Disabled }

        private static readonly Dictionary<int, int> levels = new Dictionary<int, int>();

        protected readonly Cpu.Pin pin;

        static Port()
        {
            new Thread(ReadLevels) { IsBackground = true }.Start();
        }

        protected Port(Cpu.Pin pin)
        {
            this.pin = pin;
        }

        // "29=1" presses the button on pin 29, "60=512" sets the analog input on pin 60.
        private static void ReadLevels()
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string[] parts = line.Split('=');
                int pin, value;
                if (parts.Length == 2 && int.TryParse(parts[0], out pin) && int.TryParse(parts[1], out value))
                    lock (levels) levels[pin] = value;
            }
        }

        // A pin never set reads 0.
        internal static int Level(Cpu.Pin pin)
        {
            int value;
            lock (levels) levels.TryGetValue((int)pin, out value);
            return value;
        }
    }

    public class InputPort : Port
    {
        public InputPort(Cpu.Pin pin, bool glitchFilter, ResistorMode resistor) : base(pin)
        {
        }

        public bool Read()
        {
            return Level(pin) != 0;
        }
    }

    public class OutputPort : Port
    {
        private bool state;

        public OutputPort(Cpu.Pin pin, bool initialState) : base(pin)
        {
            state = initialState;
            Print();
        }

        // Prints only a change of level, not every write.
        public void Write(bool state)
        {
            if (state == this.state)
                return;
            this.state = state;
            Print();
        }

        private void Print()
        {
            Debug.Print("pin " + (int)pin + ": " + state);
        }
    }
}

namespace SecretLabs.NETMF.Hardware
{
    using Microsoft.SPOT.Hardware;

    public class AnalogInput
    {
        private readonly Cpu.Pin pin;

        public AnalogInput(Cpu.Pin pin)
        {
            this.pin = pin;
        }

        public int Read()
        {
            return Port.Level(pin);
        }
    }
}
