/*
 * Enumerations for instrument connection settings: interface kind, serial baud rate, serial
 * handshake and line delimiter.
 */
using Ivi.Visa.Interop;

namespace GraphLib
{
    public enum eFraIf
    {
        USB, GPIB, RS232, LAN
    };
    public enum eRs232BaudRate
    {
        B4800 , B9600, B19200, B38400, B57600, B115200, B230400
    };
    public enum eRs232Handshake
    {
        NONE, HARD, SOFT
    };
    public enum eDelimiter
    {
        CR , LF, CRLF
    };
}
