/*
 * Builds the table the main form starts from. It holds the data, device and setting form
 * factories, plus the language setting parsed from language.txt beside the program. Device
 * settings come from device.ini in the user's application data folder.
 */
namespace Graph
{
    using System;
    using System.Collections;
    using System.IO;
    using System.Windows.Forms;
    using GraphLib;

    /// <summary>
    /// アプリケーションの初期化コマンド
    /// </summary>
    public class InitApplicationCommand : Command
    {
        /// <summary>
        /// 言語設定ファイル名
        /// </summary>
        private const string languageFile = "language.txt";

        /// <summary>
        /// メインフォームが使うファクトリと言語設定を生成します。
        /// </summary>
        /// <returns>"dataFactory", "deviceFactory", "settingFormFactory", "languageSetting"</returns>
        public Hashtable execute()
        {
            Hashtable table = new Hashtable();
            table["dataFactory"] = new MeasuredDataFactory516xx();
            table["deviceFactory"] = new DeviceFactory516xx(
                DeviceSetting.fromFile(Application.UserAppDataPath + "\\device.ini"));
            table["settingFormFactory"] = new SettingFormFactory516xx();
            table["languageSetting"] = new ParseConfigFileCommand(
                Path.Combine(AppDomain.CurrentDomain.BaseDirectory, languageFile)).execute();
            return table;
        }
    }
}
