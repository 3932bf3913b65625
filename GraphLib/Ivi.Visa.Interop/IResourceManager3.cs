/*
 * COM interop resource manager that opens a VISA session by resource name.
 */
namespace Ivi.Visa.Interop
{
    using System;
    using System.Runtime.InteropServices;

    [ComImport, Guid("DB8CBF20-D6D3-11D4-AA51-00A024EE30BD"), TypeIdentifier, InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IResourceManager3 : IResourceManager
    {
        /// <summary>
        /// When arguments are omitted, the lock is NO_LOCK, the open timeout is 2000 and the option
        /// string is empty; VisaDevice.Open passes 0 as the timeout.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        IVisaSession Open([In, MarshalAs(UnmanagedType.BStr)] string ResourceName, [In] AccessMode mode = AccessMode.NO_LOCK, [In] int openTimeout = 2000, [In, MarshalAs(UnmanagedType.BStr)] string OptionString = "");
    }
}
