/*
 * Builds MeasuredData from a file or from a device, with a settable executer for progressive
 * commands.
 */
namespace GraphLib
{
    public interface MeasuredDataFactory
    {
        ProgressiveCommandExecuter Executer { set;}
        MeasuredData fromFile(string filename);
        MeasuredData fromDevice(DeviceInterface device, int dataNo, string Model);
    }
}
