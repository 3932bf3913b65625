/*
 * Implements SettingFormFactory by returning this application's GraphSettingForm and
 * ConnectionSettingForm behind the interface and Form types that callers use.
 */
namespace Graph
{
    using System.Windows.Forms;
    using GraphLib;

    /// <summary>
    /// ファクトリ
    /// </summary>
    public class SettingFormFactory516xx : SettingFormFactory
    {
        /// <summary>
        /// グラフの設定画面インスタンスを生成します。
        /// </summary>
        /// <param name="data">測定データ</param>
        /// <returns>グラフの設定画面インスタンス</returns>
        public GraphSettingFormInterface createGraphSettingForm(MeasuredData data)
        {
            // Single-data overload; the multi-data overload below also passes the graph and axis
            // settings.
            return new GraphSettingForm(data);
        }

        /// <summary>
        /// グラフの設定画面インスタンスを生成します。
        /// </summary>
        /// <param name="data">測定データ</param>
        /// <param name="setting">グラフ設定</param>
        /// <param name="axisSet">軸設定</param>
        /// <returns>グラフの設定画面インスタンス</returns>
        public GraphSettingFormInterface createGraphSettingForm(MeasuredData[] data, GraphSetting setting, AxisSet axisSet)
        {
            return new GraphSettingForm(data, setting, axisSet);
        }

        /// <summary>
        /// 接続設定フォームのインスタンスを生成します。
        /// </summary>
        /// <returns>接続設定フォームのインスタンス</returns>
        public Form createConnectionSettingForm(DeviceFactory deviceFactory)
        {
            // The dialog reads and replaces the given factory's Setting, so the caller sees the
            // new setting after a successful OK.
            return new ConnectionSettingForm(deviceFactory);
        }
    }
}
