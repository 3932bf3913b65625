// Stand-in for the NI-488.2 library (NationalInstruments.NI4882): the GPIB calls that
// GPIBDevice makes, carried to the instrument at the address in the environment
// variable FRA_SIMULATOR (host:port) over TCP.
using System;
using System.Text;
using Stubs;

namespace NationalInstruments.NI4882
{
    /// <summary>
    /// Status bits and timeout codes.
    /// </summary>
    public class GpibConstants
    {
        public readonly int ERR = 0x8000;
        public readonly int TIMO = 0x4000;
        public readonly int END = 0x2000;
        /// <summary>Timeout codes: the timeout in milliseconds.</summary>
        public readonly int T1s = 1000;
        public readonly int T10s = 10000;
    }

    /// <summary>
    /// The traditional NI-488.2 calls for one device.
    /// </summary>
    public class LangInt : IDisposable
    {
        private const int device = 1;
        private GpibConstants constants = new GpibConstants();
        private InstrumentSocket socket;

        public int ibsta { get; private set; }
        public int ibcntl { get; private set; }

        /// <summary>
        /// Unlike the NI-488.2 ibdev, this ignores the board index, primary and secondary
        /// addresses, EOI mode and EOS mode, and always returns the descriptor 1.
        /// </summary>
        public int ibdev(int boardIndex, int primaryAddress, int secondaryAddress, int timeout, int sendEoi, int eosMode)
        {
            socket = InstrumentSocket.connectToBus();
            if (socket == null)
                return status(constants.ERR);
            socket.Timeout = timeout;
            status(0);
            return device;
        }

        public int ibwrt(int ud, string buffer)
        {
            if (!isOpen(ud))
                return status(constants.ERR);
            byte[] bytes = Encoding.ASCII.GetBytes(buffer);
            socket.write(bytes);
            ibcntl = bytes.Length;
            return status(0);
        }

        public int ibrd(int ud, byte[] buffer, int count)
        {
            ibcntl = 0;
            if (!isOpen(ud))
                return status(constants.ERR);
            bool ended;
            byte[] bytes;
            try
            {
                // Reads here always stop at a newline, whatever EOS mode was asked for, where
                // NI-488.2 stops on EOI or on an enabled EOS byte.
                bytes = socket.read(Math.Min(count, buffer.Length), (byte)'\n', out ended);
            }
            catch (TimeoutException)
            {
                return status(constants.ERR | constants.TIMO);
            }
            Array.Copy(bytes, buffer, bytes.Length);
            ibcntl = bytes.Length;
            return status(ended ? constants.END : 0);
        }

        public int ibtmo(int ud, int timeout)
        {
            if (!isOpen(ud))
                return status(constants.ERR);
            socket.Timeout = timeout;
            return status(0);
        }

        public int ibclr(int ud)
        {
            if (!isOpen(ud))
                return status(constants.ERR);
            socket.clear();
            return status(0);
        }

        public int ibonl(int ud, int online)
        {
            if (ud == device && online == 0 && socket != null)
            {
                socket.close();
                socket = null;
            }
            return status(0);
        }

        public void Dispose()
        {
            ibonl(device, 0);
        }

        private bool isOpen(int ud)
        {
            return ud == device && socket != null;
        }

        private int status(int bits)
        {
            ibsta = bits;
            return bits;
        }
    }
}
