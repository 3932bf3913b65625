/*
 * Carries the settings for drawing one graph: title, frame line colour, pixel size, five fonts for
 * different text items, whether gain is normalised to unit gain, and a ShowSetting object. All of
 * these except the ShowSetting are fixed by the constructor and exposed read-only. The nested
 * ShowSetting is a mutable set of on/off flags, one per information item, deciding which items are
 * shown. Its field initialisers switch on file name, data title, date, product name, oscillator
 * amplitude, oscillator DC bias, integration period and measure mode, and leave the rest off.
 * Because the ShowSetting is held by reference, its flags can change after construction.
 */
using System.Drawing;

namespace GraphLib
{
    /// <summary>
    /// グラフの設定を保持するクラスです。
    /// </summary>
    public class GraphSetting
    {
        /// <summary>
        /// タイトル
        /// </summary>
        private string title;
        /// <summary>
        /// 外枠の線の色
        /// </summary>
        private Color color;
        /// <summary>
        /// 幅
        /// </summary>
        private int width;
        /// <summary>
        /// 高さ
        /// </summary>
        private int height;
        /// <summary>
        /// ファイル名のフォント
        /// </summary>
        private FontSetting fileNameFont;

        /// <summary>
        /// グラフ名のフォント
        /// </summary>
        private FontSetting dataTitleFont;

        /// <summary>
        /// 日付のフォント
        /// </summary>
        private FontSetting dateFont;

        /// <summary>
        /// 軸名のフォント
        /// </summary>
        private FontSetting titleFont;

        /// <summary>
        /// その他のフォント
        /// </summary>
        private FontSetting otherFont;

        /// <summary>
        /// 共有されているShowSetting
        /// </summary>
        private ShowSetting showSetting;

        /// <summary>
        /// ゲインを単位ゲインに正規化するかどうか
        /// </summary>
        private bool isUnitGain;
        /// <summary>
        /// 各種設定をして、GraphSettingのインスタンスを初期化します。
        /// </summary>
        /// <param name="title">タイトル</param>
        /// <param name="color">外枠の線の色</param>
        /// <param name="width">幅</param>
        /// <param name="height">高さ</param>
        /// <param name="fileNameFont">ファイル名のフォント</param>
        /// <param name="dataTitleFont">測定データ名のフォント</param>
        /// <param name="dateFont">日付のフォント</param>
        /// <param name="titleFont">軸名のフォント</param>
        /// <param name="otherFont">その他のフォント</param>
        /// <param name="showSetting">表示情報の設定</param>
        /// <param name="isUnitGain">ゲインを単位ゲインに正規化するかどうか</param>
        public GraphSetting(string title, Color color, int width, int height, FontSetting fileNameFont, FontSetting dataTitleFont, FontSetting dateFont, FontSetting titleFont, FontSetting otherFont, ShowSetting showSetting, bool isUnitGain)
        {
            // Nothing is validated, so a null title or font, or a zero or negative width or
            // height, is stored as given.
            this.title = title;
            this.color = color;
            this.width = width;
            this.height = height;
            this.fileNameFont = fileNameFont;
            this.dataTitleFont = dataTitleFont;
            this.dateFont = dateFont;
            this.titleFont = titleFont;
            this.otherFont = otherFont;
            // The ShowSetting reference is stored, not copied, so any GraphSetting built with the
            // same instance sees every flag change made through it.
            this.showSetting = showSetting;
            // Stored only; this class never applies the gain normalisation itself, it just reports
            // the flag through IsUnitGain.
            this.isUnitGain = isUnitGain;
        }

        /// <summary>
        /// 外枠の線の色を取得します。
        /// </summary>
        public Color Color
        {
            // Color is a struct, so callers get a copy and cannot change the stored frame colour
            // through it.
            get { return this.color; }
        }

        /// <summary>
        /// グラフの高さを取得します。
        /// </summary>
        public int Height
        {
            // Height and Width come straight from the constructor, with no check that they are
            // positive.
            get { return this.height; }
        }

        /// <summary>
        /// タイトルを取得します。
        /// </summary>
        public string Title
        {
            // May be null, because the constructor accepts any string.
            get { return this.title; }
        }

        /// <summary>
        /// 幅を取得します。
        /// </summary>
        public int Width
        {
            get { return this.width; }
        }

        /// <summary>
        /// ファイル名のフォントを取得します。
        /// </summary>
        public FontSetting FileNameFont
        {
            // Returns the stored FontSetting reference, the one passed to the constructor.
            get { return this.fileNameFont; }
        }

        /// <summary>
        /// グラフ名のフォントを取得します。
        /// </summary>
        public FontSetting DataTitleFont
        {
            // Font for the measurement data's title, as described by the constructor's parameter
            // documentation.
            get { return this.dataTitleFont; }
        }

        /// <summary>
        /// 日付のフォントを取得します。
        /// </summary>
        public FontSetting DateFont
        {
            // Font for the date text, one of the five separate fonts.
            get { return this.dateFont; }
        }

        /// <summary>
        /// 軸名のフォントを取得します。
        /// </summary>
        public FontSetting TitleFont
        {
            // Font for axis names, stored in the field named titleFont, not for the graph Title
            // property.
            get { return this.titleFont; }
        }

        /// <summary>
        /// その他のフォントを取得します。
        /// </summary>
        public FontSetting OtherFont
        {
            // Font for any text not covered by the other four fonts.
            get { return this.otherFont; }
        }

        /// <summary>
        /// ゲインを単位ゲインに正規化するかを取得します。
        /// </summary>
        public bool IsUnitGain
        {
            // Fixed at construction; unlike the ShowSetting flags, it has no setter.
            get { return this.isUnitGain; }
        }

        /// <summary>
        /// 表示情報の各項目を含むオブジェクトを取得します。
        /// </summary>
        public ShowSetting getShowSetting()
        {
            // Exposed as a method, not a property, and returns the shared object itself, so
            // setting a flag on the result changes what this graph shows.
            return this.showSetting;
        }
        /// <summary>
        /// グラフで表示する情報
        /// </summary>
        public class ShowSetting
        {
            /// <summary>
            /// ファイル名を表示するかどうか
            /// </summary>
            private bool fileName = true;
            /// <summary>
            /// ファイル名を表示するかどうかを取得/設定します。
            /// </summary>
            public bool FileName
            {
                // Defaults to true through its field initialiser, as do DataTitle, Date,
                // ProductName, OscAmplitude, OscDcBias, IntegrationPeriod and MeasureMode.
                get { return fileName; }
                set { fileName = value; }
            }

            /// <summary>
            /// グラフタイトルを表示するかどうか
            /// </summary>
            private bool dataTitle = true;
            /// <summary>
            /// グラフタイトルを表示するかどうかを取得/設定します。
            /// </summary>
            public bool DataTitle
            {
                // Starts true, so a new ShowSetting shows the data title until it is switched off.
                get { return dataTitle; }
                set { dataTitle = value; }
            }

            /// <summary>
            /// 日付を表示するかどうか
            /// </summary>
            private bool date = true;
            /// <summary>
            /// 日付を表示するかどうかを取得/設定します。
            /// </summary>
            public bool Date
            {
                // Starts true; whether a date is actually drawn depends on the code that reads
                // these flags.
                get { return date; }
                set { date = value; }
            }

            /// <summary>
            /// 製品名を表示するかどうか
            /// </summary>
            private bool productName = true;
            /// <summary>
            /// 製品名を表示するかどうかを取得/設定します。
            /// </summary>
            public bool ProductName
            {
                // Starts true, like the other identifying items above it.
                get { return productName; }
                set { productName = value; }
            }

            

            /// <summary>
            /// 発振振幅を表示するかどうか
            /// </summary>
            private bool oscAmplitude = true;
            /// <summary>
            /// 発振振幅を表示するかどうかを取得/設定します。
            /// </summary>
            public bool OscAmplitude
            {
                // Starts true, the first of two oscillator items shown by default.
                get { return oscAmplitude; }
                set { oscAmplitude = value; }
            }

            /// <summary>
            /// 発振DCバイアスを表示するかどうか
            /// </summary>
            private bool oscDcBias = true;
            /// <summary>
            /// 発振DCバイアスを表示するかどうかを取得/設定します。
            /// </summary>
            public bool OscDcBias
            {
                // Starts true, the second oscillator item shown by default.
                get { return oscDcBias; }
                set { oscDcBias = value; }
            }

            /// <summary>
            /// 発振波形を表示するかどうか
            /// </summary>
            private bool oscWave;
            /// <summary>
            /// 発振波形を表示するかどうかを取得/設定します。
            /// </summary>
            public bool OscWave
            {
                // Has no initialiser, so it starts false, as every flag from here on does except
                // IntegrationPeriod and MeasureMode.
                get { return oscWave; }
                set { oscWave = value; }
            }

            /// <summary>
            /// 最大周波数を表示するかどうか
            /// </summary>
            private bool sweepMaxFrequency;
            /// <summary>
            /// 最大周波数を表示するかどうかを取得/設定します。
            /// </summary>
            public bool SweepMaxFrequency
            {
                // Starts false; the sweep maximum, minimum and resolution flags are independent,
                // so any mix of them can be shown.
                get { return sweepMaxFrequency; }
                set { sweepMaxFrequency = value; }
            }

            /// <summary>
            /// 最小周波数を表示するかどうか
            /// </summary>
            private bool sweepMinFrequency;
            /// <summary>
            /// 最小周波数を表示するかどうかを取得/設定します。
            /// </summary>
            public bool SweepMinFrequency
            {
                // Starts false, independent of SweepMaxFrequency.
                get { return sweepMinFrequency; }
                set { sweepMinFrequency = value; }
            }

            /// <summary>
            /// 測定周波数分解能を表示するかどうか
            /// </summary>
            private bool sweepResolution;
            /// <summary>
            /// 測定周波数分解能を表示するかどうかを取得/設定します。
            /// </summary>
            public bool SweepResolution
            {
                // Starts false.
                get { return sweepResolution; }
                set { sweepResolution = value; }
            }

            /// <summary>
            /// 積分時間を表示するかどうか
            /// </summary>
            private bool integrationPeriod = true;
            /// <summary>
            /// 積分時間を表示するかどうかを取得/設定します。
            /// </summary>
            public bool IntegrationPeriod
            {
                // One of the two later flags that start true through an initialiser.
                get { return integrationPeriod; }
                set { integrationPeriod = value; }
            }

            /// <summary>
            /// スタートディレイタイムを表示するかどうか
            /// </summary>
            private bool startDelayTime;
            /// <summary>
            /// スタートディレイタイムを表示するかどうかを取得/設定します。
            /// </summary>
            public bool StartDelayTime
            {
                // Starts false, separate from DelayTime.
                get { return startDelayTime; }
                set { startDelayTime = value; }
            }

            /// <summary>
            /// ディレイタイムを表示するかどうか
            /// </summary>
            private bool delayTime;
            /// <summary>
            /// ディレイタイムを表示するかどうかを取得/設定します。
            /// </summary>
            public bool DelayTime
            {
                // Starts false.
                get { return delayTime; }
                set { delayTime = value; }
            }

            /// <summary>
            /// 高調波次数を表示するかどうか
            /// </summary>
            private bool harmonicOrder;
            /// <summary>
            /// 高調波次数を表示するかどうかを取得/設定します。
            /// </summary>
            public bool HarmonicOrder
            {
                // Starts false.
                get { return harmonicOrder; }
                set { harmonicOrder = value; }
            }

            /// <summary>
            /// 測定モードを表示するかどうか
            /// </summary>
            private bool measureMode = true;
            /// <summary>
            /// 測定モードを表示するかどうかを取得/設定します。
            /// </summary>
            public bool MeasureMode
            {
                // Starts true, the last flag with an initialiser.
                get { return measureMode; }
                set { measureMode = value; }
            }

            /// <summary>
            /// オートインテグレーションを表示するかどうか
            /// </summary>
            private bool autoIntegration;
            /// <summary>
            /// オートインテグレーションを表示するかどうかを取得/設定します。
            /// </summary>
            public bool AutoIntegration
            {
                // Starts false.
                get { return autoIntegration; }
                set { autoIntegration = value; }
            }

            /// <summary>
            /// 振幅調整機能を表示するかどうか
            /// </summary>
            private bool amplitudeCompression;
            /// <summary>
            /// 振幅調整機能を表示するかどうかを取得/設定します。
            /// </summary>
            public bool AmplitudeCompression
            {
                // Starts false.
                get { return amplitudeCompression; }
                set { amplitudeCompression = value; }
            }

            /// <summary>
            /// 遅延掃引を表示するかどうか
            /// </summary>
            private bool slowSweep;
            /// <summary>
            /// 遅延掃引を表示するかどうかを取得/設定します。
            /// </summary>
            public bool SlowSweep
            {
                // Starts false.
                get { return slowSweep; }
                set { slowSweep = value; }
            }

            /// <summary>
            /// 電圧方向位相補正を表示するかどうか
            /// </summary>
            private bool voltSlopCorr;
            /// <summary>
            /// 電圧方向位相補正を表示するかどうかを取得/設定します。
            /// </summary>
            public bool VoltSlopCorr
            {
                // Starts false.
                get { return voltSlopCorr; }
                set { voltSlopCorr = value; }
            }

            /// <summary>
            /// CH1レンジを表示するかどうか
            /// </summary>
            private bool ch1Range;
            /// <summary>
            /// CH1レンジを表示するかどうかを取得/設定します。
            /// </summary>
            public bool Ch1Range
            {
                // Starts false; the two channel range flags are set separately.
                get { return ch1Range; }
                set { ch1Range = value; }
            }

            /// <summary>
            /// CH2レンジを表示するかどうか
            /// </summary>
            private bool ch2Range;
            /// <summary>
            /// CH2レンジを表示するかどうかを取得/設定します。
            /// </summary>
            public bool Ch2Range
            {
                // Starts false.
                get { return ch2Range; }
                set { ch2Range = value; }
            }

            /// <summary>
            /// バイアス出力コネクタを表示するかどうか
            /// </summary>
            private bool biasOutputConnector;
            /// <summary>
            /// バイアス出力コネクタを表示するかどうかを取得/設定します。
            /// </summary>
            public bool BiasOutputConnector
            {
                // Starts false, like the other trailing flags.
                get { return biasOutputConnector; }
                set { biasOutputConnector = value; }
            }
        }
    }
}
