/*
 * Drives an instrument through a VISA message session and adds the model's line delimiter to every
 * command it writes. Open creates the session, clears it and sets a 3000 ms timeout. ReadString,
 * ReadBinary and SendString write a command and, for ASRL and TCPIP resources, pause after
 * writing. readOutputQueue drains leftover replies under a short timeout and then restores 3000
 * ms, and the remaining setters change the timeout, termination character, baud rate and flow
 * control on the shared session.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using Ivi.Visa.Interop;
using System.Threading;
using System.IO;

namespace GraphLib
{
    public class VisaDevice : DeviceInterface
    {   
        /// <summary>
        /// VISA attribute identifiers passed to SetAttribute by SetTimeout, setBaudRate and
        /// setFlowControl.
        /// </summary>
        private const int VI_ATTR_TMO_VALUE = 0x3FFF001A;
        private const int VI_ATTR_ASRL_BAUD = 0x3FFF0021;
        private const int VI_ATTR_ASRL_FLOW_CNTRL = 0x3FFF0025;

        private IMessage message;
        private string resourceName;
        public string ResourceName { get { return resourceName; } }

        /// <summary>
        /// Pauses in milliseconds, applied only to ASRL and TCPIP resources: after writing a
        /// command, after writing a command that contains :DATA, and between chunks of a string
        /// reply.
        /// </summary>
        private int commandIntervalTime = 200;
        private int dataCommandIntervalTime = 2000;
        private int seqDataCommandIntervalTime = 100 ;

        private VisaDevice(IMessage message, string resourceName, string model, eDelimiter delimiter)
            : base(model, delimiter)
        {
            this.message = message;
            this.resourceName = resourceName;
        }

        /// <summary>
        /// Reads the reply in chunks of up to 4096 characters while LastStatus equals 0x40006. For
        /// a serial resource and a :DATA command it waits 2000 ms before the first read and 100 ms
        /// after each chunk.
        /// </summary>
        public override string ReadString(string str)
        {
            message.WriteString(str + GetDelimiterChars(delimiter));
            if (resourceName.StartsWith("ASRL") || resourceName.StartsWith("TCPIP"))
            {
                if (str.Contains(":DATA"))
                    Thread.Sleep(dataCommandIntervalTime);
                else
                    Thread.Sleep(commandIntervalTime);
            }
            StringBuilder builder = new StringBuilder();
            do
            {
                string s = message.ReadString(4096);
                builder.Append(s);
                if (resourceName.StartsWith("ASRL") || resourceName.StartsWith("TCPIP"))
                    Thread.Sleep(seqDataCommandIntervalTime);

            } while (message.LastStatus == 0x40006);
            // Every CR and LF is removed, including any inside the reply, so a multi-line reply
            // comes back as one joined string.
            return builder.ToString().Replace("\r", "").Replace("\n", "");
        }

        public override MemoryStream ReadBinary(string str)
        {
            message.WriteString(str + GetDelimiterChars(delimiter));
            if (resourceName.StartsWith("ASRL") || resourceName.StartsWith("TCPIP"))
            {
                Thread.Sleep(commandIntervalTime);
            }
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms);
            // Reads 64 bytes at a time until LastStatus is 0; any exception ends the loop, and the
            // bytes gathered so far are still returned.
            try
            {
                do
                {
                    byte[] bytes = message.Read(64);
                    bw.Write(bytes);
                } while (message.LastStatus != 0);
            }
            catch (Exception)
            {
            }
            // Rewinds the stream so the caller reads from its start.
            ms.Position = 0;
            return ms;
        }

        public override void SendString(string str)
        {
            message.WriteString(str + GetDelimiterChars(delimiter));
            if (resourceName.StartsWith("ASRL") || resourceName.StartsWith("TCPIP"))
            {
                Thread.Sleep(commandIntervalTime);
            }
        }

        public void SetTimeout(int milliseconds)
        {
            message.SetAttribute(VI_ATTR_TMO_VALUE, milliseconds);
        }

        public void setTermChar(eDelimiter delimiter)
        {
            message.TerminationCharacterEnabled = true;
            // CR selects '\r', while LF and CRLF both select '\n', so a CRLF reply ends at its LF.
            if (delimiter == eDelimiter.CR)
                message.TerminationCharacter = (byte)'\r';
            else
                message.TerminationCharacter = (byte)'\n';
        }

        public override void readOutputQueue()
        {
            // Drains pending replies with a 100 ms timeout until a read returns nothing but CR and
            // LF characters.
            SetTimeout(100);
            try
            {
                string s;
                do
                {
                    s = message.ReadString(1000);
                }
                while (s.Replace("\r", "").Replace("\n", "").Length != 0);
            }
            catch (COMException e)
            {
                // A COMException with this error code ends the draining and sends *CLS, and any
                // other one is rethrown; either way the finally block restores the 3000 ms
                // timeout.
                if (e.ErrorCode == unchecked((int)0x80040015))
                {
                    SendString("*CLS");
                }
                else
                {
                    throw e;
                }
            }
            finally
            {
                SetTimeout(3000);
            }
        }

        public override void Close()
        {
            message.Close();
        }

        public override void Clear()
        {
            message.Clear();
        }

        /// <summary>
        /// Disposing only closes the session.
        /// </summary>
        public override void Dispose()
        {
            Close();
        }

        public static VisaDevice Open(string resourceName, string model, eDelimiter delimiter)
        {
            // Opens with no lock, an open timeout of 0 and an empty option string.
            IMessage message = (IMessage)((IResourceManager3)new ResourceManager()).Open(resourceName, AccessMode.NO_LOCK, 0, "");
            VisaDevice visaDevice = new VisaDevice(message, resourceName, model, delimiter);
            // If clearing or setting the timeout fails, the session is closed before the exception
            // propagates.
            try
            {
                visaDevice.Clear();
                visaDevice.SetTimeout(3000);
            }
            catch
            {
                visaDevice.Close();
                throw;
            }
            return visaDevice;
        }

        public void setBaudRate(eRs232BaudRate baudRate)
        {
            int r;
            // Any unlisted value falls back to 9600 baud.
            switch (baudRate)
            {
                case eRs232BaudRate.B4800: r = 4800; break;
                case eRs232BaudRate.B9600: r = 9600; break;
                case eRs232BaudRate.B19200: r = 19200; break;
                case eRs232BaudRate.B38400: r = 38400; break;
                case eRs232BaudRate.B57600: r = 57600; break;
                case eRs232BaudRate.B115200: r = 115200; break;
                case eRs232BaudRate.B230400: r = 230400; break;
                default: r = 9600; break;
            }
            message.SetAttribute(VI_ATTR_ASRL_BAUD, r);
        }

        public void setFlowControl(eRs232Handshake handshake)
        {
            SerialFlowControl flowControl;
            // SOFT maps to XON/XOFF, HARD maps to RTS/CTS, and any other value maps to no flow
            // control.
            if ( handshake == eRs232Handshake.SOFT )
                flowControl = SerialFlowControl.ASRL_FLOW_XON_XOFF;
            else if (handshake == eRs232Handshake.HARD)
                flowControl = SerialFlowControl.ASRL_FLOW_RTS_CTS;
            else
                flowControl = SerialFlowControl.ASRL_FLOW_NONE;
            message.SetAttribute(VI_ATTR_ASRL_FLOW_CNTRL, flowControl);
        }
    }
}
