/*
 * VISA session lock modes that can be chosen when a resource is opened; VisaDevice uses NO_LOCK.
 */
namespace Ivi.Visa.Interop
{
    [System.Runtime.InteropServices.TypeIdentifier("db8cbf00-d6d3-11d4-aa51-00a024ee30bd", "Ivi.Visa.Interop.AccessMode")]
    public enum AccessMode
    {
        NO_LOCK = 0,
        EXCLUSIVE_LOCK = 1,
        SHARED_LOCK = 2,
        LOAD_CONFIG = 4
    }
}
