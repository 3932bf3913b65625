// Stand-in for the VISA COM library (Ivi.Visa.Interop): the resource manager and
// message-based session that VisaDevice uses, over a TCP connection to the instrument.
// TCPIP0::host::port::SOCKET connects to that address; USB and ASRL resources connect
// to the address in the environment variable FRA_SIMULATOR (host:port).
using System;
using System.Runtime.InteropServices;
using System.Text;
using Stubs;

namespace Ivi.Visa.Interop
{
    public interface IVisaSession
    {
    }

    public interface IBaseMessage
    {
    }

    public interface IResourceManager
    {
    }

    /// <summary>
    /// Opens sessions to the resources.
    /// </summary>
    public class ResourceManager : IResourceManager3
    {
        private const int VI_ERROR_RSRC_NFOUND = unchecked((int)0xBFFF0011);

        /// <summary>
        /// The access mode, open timeout and option string are ignored here, though VISA applies
        /// them.
        /// </summary>
        public IVisaSession Open(string ResourceName, AccessMode mode, int openTimeout, string OptionString)
        {
            InstrumentSocket socket;
            string[] parts = ResourceName.Split(new string[] { "::" }, StringSplitOptions.None);
            if (parts[0].StartsWith("TCPIP") && parts[parts.Length - 1] == "SOCKET")
            {
                try
                {
                    socket = InstrumentSocket.connect(parts[1], int.Parse(parts[2]));
                }
                catch (Exception)
                {
                    socket = null;
                }
            }
            else
            {
                socket = InstrumentSocket.connectToBus();
            }
            if (socket == null)
            {
                throw new COMException("Insufficient location information or the requested device or resource is not present in the system.", VI_ERROR_RSRC_NFOUND);
            }
            return new MessageSession(socket);
        }
    }

    /// <summary>
    /// A message-based session to one instrument.
    /// </summary>
    internal class MessageSession : IMessage
    {
        private const int VI_ATTR_TMO_VALUE = 0x3FFF001A;
        private const int VI_SUCCESS_MAX_CNT = 0x40006;
        private const int VI_ERROR_TMO = unchecked((int)0x80040015);

        private InstrumentSocket socket;
        private int lastStatus;

        public MessageSession(InstrumentSocket socket)
        {
            this.socket = socket;
            TerminationCharacter = (byte)'\n';
        }

        public int LastStatus
        {
            get { return lastStatus; }
        }

        public byte TerminationCharacter { get; set; }

        public bool TerminationCharacterEnabled { get; set; }

        public void SetAttribute(int attribute, object attrState)
        {
            // Only the timeout attribute works in this stub; any other is silently dropped, where
            // VISA sets it or reports an error.
            if (attribute == VI_ATTR_TMO_VALUE)
            {
                socket.Timeout = Convert.ToInt32(attrState);
            }
        }

        public byte[] Read(int count)
        {
            bool ended;
            byte[] bytes;
            try
            {
                // With the termination character disabled this still stops at a newline, where
                // VISA would read to END or the count.
                bytes = socket.read(count, TerminationCharacterEnabled ? TerminationCharacter : (byte)'\n', out ended);
            }
            catch (TimeoutException)
            {
                throw new COMException("Timeout expired before operation completed.", VI_ERROR_TMO);
            }
            lastStatus = ended ? 0 : VI_SUCCESS_MAX_CNT;
            return bytes;
        }

        public string ReadString(int count)
        {
            return Encoding.ASCII.GetString(Read(count));
        }

        public int WriteString(string buffer)
        {
            byte[] bytes = Encoding.ASCII.GetBytes(buffer);
            socket.write(bytes);
            lastStatus = 0;
            return bytes.Length;
        }

        public void Clear()
        {
            socket.clear();
        }

        public void Close()
        {
            socket.close();
        }
    }
}
