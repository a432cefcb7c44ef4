using System;
using System.IO;
using System.Text;


namespace GenLib.Periphery.DataSource
{
    /// <summary>
    /// Carries a scale's output from any stream (a serial port's BaseStream, a socket's stream, standard input)
    /// and raises each payload that ends in a character of LineSeparator.
    /// </summary>
    public class DataProvider
    {
        private readonly Stream _stream;


        public DataProvider(Stream stream)
        {
            _stream = stream;
        }

        /// <summary>
        /// Must be set before Run, which calls IndexOf on it for every character read.
        /// </summary>
        public string LineSeparator { get; set; }

        public event EventHandler<string> LineReceived;


        public void Run()
        {
            var buffer = new byte[256];
            var payload = new StringBuilder();
            int count;
            // A zero-byte read ends the loop, so text after the last separator is never raised.
            while ((count = _stream.Read(buffer, 0, buffer.Length)) > 0)
            {
                // Each read is decoded on its own, and ASCII turns bytes above 127 into '?'. A
                // payload split across reads keeps building in payload.
                foreach (char c in Encoding.ASCII.GetString(buffer, 0, count))
                {
                    // Because an empty payload is never raised, "\r\n" or any run of separators
                    // yields one payload, not several.
                    if (LineSeparator.IndexOf(c) < 0)
                    {
                        payload.Append(c);
                    }
                    else if (payload.Length > 0)
                    {
                        // The handler is copied so a subscriber removed between the null check and
                        // the call cannot cause a null dereference.
                        EventHandler<string> handler = LineReceived;
                        if (handler != null)
                        {
                            handler(this, payload.ToString());
                        }
                        payload.Clear();
                    }
                }
            }
        }
    }
}
