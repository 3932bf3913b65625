/*
 * VISA serial flow-control choices, given as bit values that can be combined.
 */
namespace Ivi.Visa.Interop
{
    [System.Runtime.InteropServices.TypeIdentifier("db8cbf00-d6d3-11d4-aa51-00a024ee30bd", "Ivi.Visa.Interop.SerialFlowControl")]
    public enum SerialFlowControl
    {
        ASRL_FLOW_NONE = 0,
        ASRL_FLOW_XON_XOFF = 1,
        ASRL_FLOW_RTS_CTS = 2,
        ASRL_FLOW_DTR_DSR = 4,
        /// <summary>
        /// The combined values are bitwise ORs of single flags: 3 is 1 | 2, and 5 is 1 | 4.
        /// </summary>
        ASRL_FLOW_RTS_CTS_AND_XON_XOFF = 3,
        ASRL_FLOW_DTR_DSR_AND_XON_XOFF = 5
    }
}
