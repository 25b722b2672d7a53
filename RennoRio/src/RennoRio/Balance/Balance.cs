namespace RennoRio.Balance
{
    using System;
    using System.Globalization;
    using System.IO.Ports;
    using System.Text.RegularExpressions;

    /// <summary>
    /// Weighing scale on a serial port. The scale sends its readings as text lines (for example
    /// "ST,GS,+  1.234kg"); GetWeight returns the number of the latest complete line.
    /// </summary>
    public class Balance : IDisposable
    {
        private readonly SerialPort port;

        public Balance(string portName, int baudRate = 9600)
        {
            port = new SerialPort(portName, baudRate) { ReadTimeout = 2000, NewLine = "\r\n" };
            port.Open();
            Enabled = true;
        }

        /// <summary>When false, quantities are not taken from the scale.</summary>
        public bool Enabled { get; set; }

        /// <summary>The weight read from the scale; throws TimeoutException when the scale sends nothing.</summary>
        public double GetWeight()
        {
            port.DiscardInBuffer();
            port.ReadLine();
            Match m = Regex.Match(port.ReadLine(), @"[-+]?\s*\d+(?:[.,]\d+)?");
            if (!m.Success) throw new FormatException("Balance: " + port.PortName);
            return double.Parse(m.Value.Replace(" ", "").Replace(',', '.'), CultureInfo.InvariantCulture);
        }

        public void Dispose()
        {
            Enabled = false;
            port.Dispose();
        }
    }
}
