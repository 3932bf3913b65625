/*
 * Opens a DeviceInterface based on a settable DeviceSetting.
 */
namespace GraphLib
{
    public interface DeviceFactory
    {
        DeviceInterface open();
        DeviceSetting Setting { get; set;}
    }
}
