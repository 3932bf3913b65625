/*
 * Dialog contract for graph settings that exposes the edited axes, data and graph setting after
 * ShowDialog.
 */
using System.Windows.Forms;

namespace GraphLib
{
    public interface GraphSettingFormInterface
    {
        AxisSet AxisSet { get;}
        MeasuredData[] Data { get;}
        GraphSetting GraphSetting { get;}
        DialogResult ShowDialog();
    }
}
