/*
 * COM interop view of a VISA message session, used to write command strings, read replies as
 * strings or bytes, set attributes and the termination character, and check the status of the last
 * call.
 */
namespace Ivi.Visa.Interop
{
    using System;
    using System.Runtime.InteropServices;

    [ComImport, Guid("DB8CBF05-D6D3-11D4-AA51-00A024EE30BD"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), TypeIdentifier]
    public interface IMessage : IBaseMessage, IVisaSession
    {
        /// <summary>
        /// Status of the most recent operation; VisaDevice's read loops test it to decide whether
        /// to read again.
        /// </summary>
        int LastStatus { [return: MarshalAs(UnmanagedType.Error)] get; }
        void SetAttribute([In] int attribute, [In, MarshalAs(UnmanagedType.Struct)] object attrState);
        void Close();
        byte TerminationCharacter { get; [param: In] set; }
        bool TerminationCharacterEnabled { get; [param: In] set; }
        void Clear();
        byte[] Read([In] int count);
        [return: MarshalAs(UnmanagedType.BStr)]
        string ReadString([In] int count);
        int WriteString([In, MarshalAs(UnmanagedType.BStr)] string buffer);
    }
}
