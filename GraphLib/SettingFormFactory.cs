/*
 * Creates the graph-settings dialog for one data set or for several with given settings and axes,
 * and the connection-settings form for a device factory.
 */
using System.Windows.Forms;

namespace GraphLib
{
    public interface SettingFormFactory
    {
        GraphSettingFormInterface createGraphSettingForm(MeasuredData data);
        GraphSettingFormInterface createGraphSettingForm(MeasuredData[] data, GraphSetting setting, AxisSet axisSet);
        Form createConnectionSettingForm(DeviceFactory deviceFactory);
    }
}
