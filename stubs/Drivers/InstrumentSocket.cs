// Stand-in for the instrument bus: the VISA and NI-488.2 stand-ins carry the
// program's bytes to the instrument (the simulator in stubs/FraSimulator) over TCP.
using System;
using System.Collections.Generic;
using System.Net.Sockets;

namespace Stubs
{
    /// <summary>
    /// A line-oriented connection to an instrument at a TCP address.
    /// </summary>
    internal class InstrumentSocket
    {
        private Socket socket;
        private List<byte> unread = new List<byte>();

        /// <summary>Read timeout in milliseconds.</summary>
        public int Timeout = 2000;

        private InstrumentSocket(Socket socket)
        {
            this.socket = socket;
        }

        /// <summary>
        /// Connects to host:port; throws a SocketException when nothing answers.
        /// </summary>
        public static InstrumentSocket connect(string host, int port)
        {
            Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            socket.NoDelay = true;
            try
            {
                socket.Connect(host, port);
            }
            catch
            {
                socket.Close();
                throw;
            }
            return new InstrumentSocket(socket);
        }

        /// <summary>
        /// Connects to the address in FRA_SIMULATOR (host:port), the instrument on
        /// the USB, serial or GPIB bus; null when no instrument is attached.
        /// </summary>
        public static InstrumentSocket connectToBus()
        {
            string address = Environment.GetEnvironmentVariable("FRA_SIMULATOR");
            if (string.IsNullOrEmpty(address))
                return null;
            int colon = address.LastIndexOf(':');
            try
            {
                return connect(address.Substring(0, colon), int.Parse(address.Substring(colon + 1)));
            }
            catch (SocketException)
            {
                return null;
            }
        }

        public void write(byte[] bytes)
        {
            socket.Send(bytes);
        }

        /// <summary>
        /// Reads up to count bytes, stopping after the end character.
        /// Throws a TimeoutException when nothing arrives in time.
        /// </summary>
        public byte[] read(int count, byte end, out bool ended)
        {
            List<byte> result = new List<byte>();
            ended = false;
            while (result.Count < count && !ended)
            {
                if (unread.Count == 0)
                    receive(Timeout);
                byte b = unread[0];
                unread.RemoveAt(0);
                result.Add(b);
                ended = b == end;
            }
            return result.ToArray();
        }

        /// <summary>
        /// Drops the input not read yet.
        /// </summary>
        public void clear()
        {
            while (socket.Available > 0)
                receive(0);
            unread.Clear();
        }

        public void close()
        {
            socket.Close();
        }

        private void receive(int timeout)
        {
            if (!socket.Poll(timeout * 1000, SelectMode.SelectRead))
                throw new TimeoutException();
            byte[] buffer = new byte[4096];
            int n = socket.Receive(buffer);
            if (n == 0)
                throw new TimeoutException();
            for (int i = 0; i < n; i++)
                unread.Add(buffer[i]);
        }
    }
}
