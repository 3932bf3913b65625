/*
 * Contract for sending command strings to a device and getting a string response.
 */
namespace GraphLib
{
    public interface DeviceController
    {
        void sendCommand(string str);
        string getResponse(string str);
    }
}
