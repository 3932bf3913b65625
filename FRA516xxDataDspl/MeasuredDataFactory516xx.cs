/*
 * Loads measured data from a saved CSV file, from an instrument data file, or from a device. A
 * .csv file goes through readCSV and gets a header and parameter filled with zeros and empty
 * strings, except the point count. Any other extension goes through ReadDataFromFileCommand.
 * fromDevice runs a progressive read through the executer, which must be set through Executer
 * first, and closes the device whether or not the read succeeds.
 */
namespace Graph
{
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using GraphLib;

    /// <summary>
    /// 測定データのファクトリ
    /// </summary>
    public class MeasuredDataFactory516xx : MeasuredDataFactory
    {
        /// <summary>
        /// 装置からの読み込みを進捗表示付きで実行するもの
        /// </summary>
        private ProgressiveCommandExecuter executer;

        /// <summary>
        /// 進捗表示付きでコマンドを実行するものを設定します。
        /// </summary>
        public ProgressiveCommandExecuter Executer
        {
            set { this.executer = value; }
        }

        /// <summary>
        /// ファイルから測定データを読み込みます。
        /// </summary>
        /// <param name="filename">測定器のデータファイル(.dat)または保存したCSVファイル(.csv)</param>
        /// <returns>測定データ</returns>
        public MeasuredData fromFile(string filename)
        {
            MeasuredData data;
            // Lowercasing makes ".CSV" match too; any other extension, or none, is treated as an
            // instrument data file.
            if (Path.GetExtension(filename).ToLower() == ".csv")
            {
                MeasuredDataContent content = readCSV(filename);
                MeasuredDataHeader header = new MeasuredDataHeader(0, 0, "", "", "", "");
                // Only the point count is filled, taken from the number of rows read; every other
                // field is zero, empty or null.
                MeasuredDataParameter parameter = new MeasuredDataParameter(0, (short)content.Count, 0, "", "",
                    0, 0, 0, 0, 0, 0, null, null, null, null, 0, 0, 0, 0, 0, 0, 0, 0, 0);
                data = new MeasuredData(header, parameter, content, new TraceSetting());
            }
            else
            {
                Hashtable table = new ReadDataFromFileCommand(filename).execute();
                data = new MeasuredData((MeasuredDataHeader)table["header"], (MeasuredDataParameter)table["parameter"],
                    (MeasuredDataContent)table["content"], new TraceSetting());
            }
            // Set in both branches, so callers can always find the source file of the data.
            data.Filename = filename;
            return data;
        }

        /// <summary>
        /// 装置から測定データを読み込み、装置を閉じます。
        /// </summary>
        /// <param name="device">装置</param>
        /// <param name="dataNo">データ番号</param>
        /// <param name="Model">機種名</param>
        /// <returns>測定データ</returns>
        public MeasuredData fromDevice(DeviceInterface device, int dataNo, string Model)
        {
            try
            {
                // A fresh FRA516xx wraps the device for this single read; the executer shows
                // progress while the command runs.
                return executer.executeProgrssiveCommand(
                    new FRA516xx.GetMeasuredDataCommand516xx(new FRA516xx(device), dataNo));
            }
            finally
            {
                // Runs even when the read throws, so the device never stays open after a failed
                // read.
                device.Close();
            }
        }

        /// <summary>
        /// 保存したCSVファイル（見出し行と、周波数,ゲイン,位相の行）を読み込みます。
        /// </summary>
        private MeasuredDataContent readCSV(string filename)
        {
            List<MeasuredDataContent.OperatedData> list = new List<MeasuredDataContent.OperatedData>();
            using (CSVMeasuredDataReader reader
                = new CSVMeasuredDataReader(new FileStream(filename, FileMode.Open, FileAccess.Read)))
            {
                // Discards the heading row before the data rows.
                reader.ReadLine();
                while (!reader.EndOfStream)
                {
                    // Each row needs at least three fields, in the order frequency, gain, phase; a
                    // shorter row throws IndexOutOfRangeException.
                    string[] items = reader.ReadStringsFromLine();
                    list.Add(new MeasuredDataContent.OperatedData(
                        parseCSV(items[0]), parseCSV(items[1]), parseCSV(items[2])));
                }
            }
            return new MeasuredDataContentOperated(list.ToArray());
        }

        /// <summary>
        /// Utility.toStringForCSV で書いた値を読み込みます（INF, -INF は無限大）。
        /// </summary>
        private static double parseCSV(string text)
        {
            // The CSV writer saves infinities as the words INF and -INF, which double.Parse would
            // reject. Any other text is parsed with the current culture's number format.
            return text == "INF" ? double.PositiveInfinity
                : text == "-INF" ? double.NegativeInfinity : double.Parse(text);
        }
    }
}
