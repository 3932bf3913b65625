/*
 * Maps measured values onto a drawing axis and back, and carries the axis's drawing style.
 * AxisSetting is a plain bundle of colours, widths, fonts, range flags, margins and a scale
 * format, which Axis reads through its read-only properties. Axis hands normalisation, raw-value
 * lookup, data min/max and acceptance checks to a DataOperator built from the same data type and
 * scale, so the two stay paired. Assigning Data recomputes and checks the range and pushes it into
 * the shared Scale, so the range properties reflect the data only after Data is set. Length must
 * be set before screen positions are turned back into values.
 */
using System;
using System.Drawing;

namespace GraphLib
{
    /// <summary>
    /// 軸名設定
    /// </summary>
    public struct AxisSetting
    {
        /// <summary>
        /// デフォルトの軸ラベルを使用するか
        /// </summary>
        public bool useDefaultCaption;

        /// <summary>
        /// 軸の太さ
        /// </summary>
        public int plotWidth;

        /// <summary>
        /// 軸の色
        /// </summary>
        public Color plotColor;

        /// <summary>
        /// グリッド線の太さ
        /// </summary>
        public int gridWidth;

        /// <summary>
        /// グリッド線の色
        /// </summary>
        public Color gridColor;

        /// <summary>
        /// 補助線を表示するか
        /// </summary>
        public bool gridVisible;

        /// <summary>
        /// 上限値にデータ最大値を使うか
        /// </summary>
        public bool useDataMaxForRange;

        /// <summary>
        /// 下限値にデータ最小値を使うか
        /// </summary>
        public bool useDataMinForRange;

        /// <summary>
        /// グラフ上限に与えるマージン（上端からの割合）
        /// </summary>
        public float marginHigh;

        /// <summary>
        /// グラフ下限に与えるマージン（下端からの割合）
        /// </summary>
        public float marginLow;

        /// <summary>
        /// 軸名などに使うフォント
        /// </summary>
        public FontSetting captionFont;

        /// <summary>
        /// 目盛りに使うフォント
        /// </summary>
        public FontSetting scaleFont;

        /// <summary>
        /// 目盛りの表示形式
        /// </summary>
        public string format;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="useDefaultCaption">デフォルトの軸ラベルを使用するか</param>
        /// <param name="plotWidth">軸の太さ</param>
        /// <param name="plotColor">軸の色</param>
        /// <param name="gridWidth">グリッド線の太さ</param>
        /// <param name="gridColor">グリッド線の色</param>
        /// <param name="gridVisible">補助線を表示するか</param>
        /// <param name="useDataMaxForRange">上限値にデータ最大値を使うか</param>
        /// <param name="useDataMinForRange">下限値にデータ最小値を使うか</param>
        /// <param name="marginHigh">グラフ上限に与えるマージン（上端からの割合）</param>
        /// <param name="marginLow">グラフ下限に与えるマージン（下端からの割合）</param>
        /// <param name="captionFont">軸名などに使うフォント</param>
        /// <param name="scaleFont">目盛りに使うフォント</param>
        /// <param name="format">目盛りの表示形式</param>
        public AxisSetting(
            bool useDefaultCaption,
            int plotWidth,
            Color plotColor,
            int gridWidth,
            Color gridColor,
            bool gridVisible,
            bool useDataMaxForRange,
            bool useDataMinForRange,
            float marginHigh,
            float marginLow,
            FontSetting captionFont,
            FontSetting scaleFont,
            string format
        )
        {
            // Each of the thirteen parameters goes to the field of the same name, so every field
            // of the struct is assigned; the assignment order differs from the parameter list but
            // has no effect.
            this.useDefaultCaption = useDefaultCaption;
            this.plotWidth = plotWidth;
            this.plotColor = plotColor;
            this.gridWidth = gridWidth;
            this.gridColor = gridColor;
            this.gridVisible = gridVisible;
            this.captionFont = captionFont;
            this.scaleFont = scaleFont;
            this.marginLow = marginLow;
            this.marginHigh = marginHigh;
            this.useDataMaxForRange = useDataMaxForRange;
            this.useDataMinForRange = useDataMinForRange;
            this.format = format;
        }
    }

    /// <summary>
    /// 軸クラス
    /// </summary>
    public class Axis
    {
        /// <summary>
        /// In getValueFromLocation only Horizon keeps its direction; Vertical1 and Vertical2 are
        /// both flipped there. The two-argument constructor defaults to Horizon.
        /// </summary>
        public enum AxisType
        {
            /// <summary>
            /// 縦軸1（左軸）
            /// </summary>
            Vertical1,
            /// <summary>
            /// 縦軸2（右軸）
            /// </summary>
            Vertical2,
            /// <summary>
            /// 横軸
            /// </summary>
            Horizon
        }

        /// <summary>
        /// 軸が表示方向。
        /// </summary>
        private AxisType axisType;

        /// <summary>
        /// 軸に対応するデータの種類
        /// </summary>
        private DataType dataType;

        /// <summary>
        /// 測定データ
        /// </summary>
        protected MeasuredData[] measuredData;

        /// <summary>
        /// 設定された軸名
        /// </summary>
        private String caption;

        /// <summary>
        /// 目盛り
        /// </summary>
        private Scale scale;

        /// <summary>
        /// 自動しない場合の最大値
        /// </summary>
        private double maxRange;

        /// <summary>
        /// 自動しない場合の最小値
        /// </summary>
        private double minRange;

        /// <summary>
        /// 描画領域の大きさ
        /// </summary>
        private float length;

        /// <summary>
        /// その他の描画設定
        /// </summary>
        private AxisSetting setting;
        /// <summary>
        /// Built from the same dataType and scale given to each constructor. scaleData,
        /// getDisplayedValue, getDefaultMinRange, getDefaultMaxRange and isAcceptable all go
        /// through it, so it has to be rebuilt if either of those members is ever reassigned.
        /// </summary>
        private DataOperator dataOperator;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="dataType"></param>
        /// <param name="scale"></param>
        public Axis(DataType dataType, Scale scale)
        {
            // This short form leaves measuredData null, caption empty, and maxRange, minRange and
            // length at 0. The setting is a default struct, so useDefaultCaption is false and
            // Caption yields the empty string, both range flags are false and format is null.
            this.dataOperator = new DataOperator(dataType, scale);
            this.axisType = AxisType.Horizon;
            this.dataType = dataType;
            this.measuredData = null;
            this.caption = "";
            this.scale = scale;
            this.setting = new AxisSetting();
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="axisType">軸が表示方向。</param>
        /// <param name="dataType">軸に対応するデータの種類</param>
        /// <param name="measuredData">測定データ</param>
        /// <param name="caption">設定された軸名</param>
        /// <param name="scale">目盛り</param>
        /// <param name="maxRange">自動しない場合の最大値</param>
        /// <param name="minRange">自動しない場合の最小値</param>
        /// <param name="setting">その他の描画設定</param>
        public Axis(AxisType axisType, DataType dataType, MeasuredData[] measuredData, String caption, Scale scale, double maxRange, double minRange, AxisSetting setting)
        {
            this.axisType = axisType;
            this.dataType = dataType;
            this.measuredData = measuredData;
            this.caption = caption;
            this.scale = scale;
            this.setting = setting;
            // The bounds are stored exactly as given; they are not checked or swapped until Data
            // is assigned.
            this.maxRange = maxRange;
            this.minRange = minRange;

            this.dataOperator = new DataOperator(dataType, scale);
        }


        /// <summary>
        /// 同じ軸かどうか
        ///   同じデータタイプ、同じ軸名なら同じものとする
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            // Two axes are equal when their data types and scales are equal by their own Equals.
            // Caption, axis type and settings are not compared, and the is test already rejects
            // null.
            if (!(obj is Axis) || obj == null) return false;

            return this.dataType.Equals(((Axis)obj).dataType) && this.scale.Equals(((Axis)obj).scale);
        }


        /// <summary>
        /// ハッシュコードを取得する
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // Built from the same two members Equals compares, so equal axes give equal hash
            // codes.
            return dataType.GetHashCode() + scale.GetHashCode();
        }

        /// <summary>
        /// 目盛りの設定に従い、データを0～1の数値に変換する
        /// </summary>
        /// <param name="data">正規化するデータ</param>
        /// <returns>描画領域の大きさを1とした割合</returns> 
        public double scaleData(Data data)
        {
            // Goes straight to the DataOperator; margins, axis type and Length play no part here,
            // unlike in getValueFromLocation.
            return dataOperator.normalize(data);
        }

        /// <summary>
        /// 正規化前のデータを取得する
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public double getDisplayedValue(Data data)
        {
            return dataOperator.getValue(data);
        }

        /// <summary>
        /// 数値を目盛の表示形式にフォーマットする
        /// </summary>
        /// <param name="value">フォーマットする値</param>
        /// <returns>フォーマットされた値</returns>
        public string formatValue(double value)
        {
            // Uses the format string from this axis's settings; with the short constructor that
            // string is null.
            return Utility.formatValueWithPrefix(this.setting.format, value);
        }

        /// <summary>
        /// 目盛下限デフォルト値を求める
        /// </summary>
        /// <returns></returns>
        public double getDefaultMinRange()
        {
            // The DataOperator takes the minimum over measuredData; a NaN result is replaced by
            // the scale's DefaultMin, so callers get the scale default instead of NaN.
            double defaultMinRange = dataOperator.getMin(measuredData);
            if (Double.IsNaN(defaultMinRange)) defaultMinRange = scale.DefaultMin;

            return defaultMinRange;
        }

        /// <summary>
        /// 目盛上限デフォルト値を求める
        /// </summary>
        /// <returns></returns>
        public double getDefaultMaxRange()
        {
            // Mirror of getDefaultMinRange: a NaN maximum from the data falls back to the scale's
            // DefaultMax.
            double defaultMaxRange = dataOperator.getMax(measuredData);
            if (Double.IsNaN(defaultMaxRange)) defaultMaxRange = scale.DefaultMax;

            return defaultMaxRange;
        }

        /// <summary>
        /// この軸に描画できるかどうか
        /// </summary>
        /// <param name="measuredData"></param>
        /// <returns></returns>
        public bool isAcceptable(MeasuredData measuredData)
        {
            // Checks a single measured data set, not the whole array, through the same
            // DataOperator.
            return this.dataOperator.isAcceptable(measuredData);
        }

        /// <summary>
        /// 端を0、遠い方の端を1とした割合から目盛を計算する
        /// </summary>
        /// <param name="location">割合</param>
        /// <returns>対応する値</returns>
        public double getValueFromLocation(float location)
        {
            // The margins are divided by Length to become fractions of the axis, and the location
            // is then rescaled into the span between them. Example: marginLow 10, marginHigh 20
            // and Length 200 give 0.05 and 0.1, so location 0.5 becomes (0.5 - 0.05) / 0.85 ≈
            // 0.529. While Length is still 0, float division gives infinity or NaN instead of
            // throwing.
            float lowerMargin = setting.marginLow / this.length;
            float upperMargin = setting.marginHigh / this.length;
            double ret = (location - lowerMargin) / (1 - lowerMargin - upperMargin);
            // Vertical axes flip the fraction, so the 0.529 above becomes about 0.471 before the
            // scale turns it into a value.
            if (axisType != AxisType.Horizon) ret = 1- ret;
            // The Scale converts the 0–1 fraction back to a data value; locations inside a margin
            // give fractions below 0 or above 1.
            return scale.normalizeInverse(ret);
        }

        /// <summary>
        /// 測定データの解析モードに従い、この軸の単位を求める
        /// </summary>
        /// <param name="measuredData">測定データ</param>
        /// <param name="isUnitGain">ゲインの単位を使うか</param>
        /// <returns>単位</returns>
        public string getUnit(MeasuredData measuredData, bool isUnitGain)
        {
            // measuredData must not be null because its Content.Analysis is read. The scale's unit
            // string is placed in front of the gain or impedance unit for this axis's data type.
            return scale.Unit + (isUnitGain ? getUnitGain(measuredData.Content.Analysis, dataType) : getUnitImpedance(measuredData.Content.Analysis, dataType));
        }

        public AxisType Type
        {
            get { return axisType; }
        }

        /// <summary>
        /// 軸のデータタイプ
        /// </summary>
        public DataType DataType
        {
            get { return dataType; }
        }

        /// <summary>
        /// 軸に描画する測定データ
        /// </summary>
        public MeasuredData[] Data
        {
            get { return measuredData; }

            set
            {
                // Every assignment reruns the range logic below in a fixed order: data bounds,
                // swap, acceptance check, then pushing the result into the shared Scale.
                measuredData = value;

                // When a flag is set, that bound comes from the data, or from the scale default if
                // the data gives NaN. Otherwise the bound from the constructor or from the last
                // assignment is kept.
                if (setting.useDataMaxForRange) maxRange = getDefaultMaxRange();
                if (setting.useDataMinForRange) minRange = getDefaultMinRange();

                // 最大最小が逆転していたら入れ替える
                if (maxRange <= minRange) Utility.swap(ref maxRange, ref minRange);

                // 適正範囲でなければデフォルト値に従う
                if (scale.isAcceptableRange(maxRange, minRange))
                {
                    // Example: a stored max of 1 and min of 10 are swapped first, so setRange
                    // receives 10 and 1 if the scale accepts that pair.
                    scale.setRange(maxRange, minRange);
                }
                else
                {
                    // When the scale rejects the pair, both stored bounds are overwritten with the
                    // scale's defaults, so MaxRange and MinRange show what was actually applied.
                    maxRange = scale.DefaultMax;
                    minRange = scale.DefaultMin;
                    scale.setRange(maxRange, minRange);
                }
            }
        }

        /// <summary>
        /// 軸ラベル
        /// </summary>
        public string Caption
        {
            get
            {
                // When the settings flag is on, the data type's ToString text replaces the stored
                // caption.
                if (this.UseDefaultCaption)
                    return dataType.ToString();
                else
                    return caption;
            }
        }

        /// <summary>
        /// デフォルトの軸ラベルを使用するか
        /// </summary>
        public bool UseDefaultCaption
        {
            get { return setting.useDefaultCaption; }
        }

        /// <summary>
        /// 軸の太さ
        /// </summary>
        public int PlotWidth
        {
            get { return setting.plotWidth; }
        }

        /// <summary>
        /// 軸の色
        /// </summary>
        public Color PlotColor 
        {
            get { return setting.plotColor; }
        }

        /// <summary>
        /// グリッド線の太さ
        /// </summary>
        public int GridWidth 
        {
            get { return setting.gridWidth; }
        }

        /// <summary>
        /// グリッド線の色
        /// </summary>
        public Color GridColor 
        {
            get { return setting.gridColor; }
        }

        /// <summary>
        /// 自動しない場合の最大値
        /// </summary>
        public double MaxRange
        {
            // Holds the bound as it stood after the last Data assignment. That can be a data
            // bound, a swapped value or the scale default instead of the constructor argument.
            get { return this.maxRange; }
        }

        /// <summary>
        /// 上限値にデータ最大値を使うか
        /// </summary>
        public bool UseDataMaxForRange
        {
            get { return setting.useDataMaxForRange; }
        }

        /// <summary>
        /// 自動しない場合の最小値
        /// </summary>
        public double MinRange
        {
            get { return this.minRange; }
        }

        /// <summary>
        /// 下限値にデータ最小値を使うか
        /// </summary>
        public bool UseDataMinForRange
        {
            get { return setting.useDataMinForRange; }
        }

        /// <summary>
        /// 描画領域の大きさを設定・取得する
        /// </summary>
        public float Length
        {
            get { return this.length; }
            // Only getValueFromLocation reads this value; it stays 0 until a caller sets it.
            set { this.length = value; }
        }
        /// <summary>
        /// グラフ上限に与えるマージン（上端からの割合）
        /// </summary>
        public float MarginHigh
        {
            get { return setting.marginHigh; }
        }

        /// <summary>
        /// グラフ下限に与えるマージン（下端からの割合）
        /// </summary>
        public float MarginLow
        {
            get { return setting.marginLow; }
        }

        /// <summary>
        /// 軸名などに使うフォント
        /// </summary>
        public FontSetting CaptionFont
        {
            get { return setting.captionFont; }
        }

        /// <summary>
        /// この軸の尺度オブジェクト
        /// </summary>
        public Scale Scale
        {
            get { return this.scale; }
        }

        /// <summary>
        /// 目盛りに使うフォント
        /// </summary>
        public FontSetting ScaleFont
        {
            get { return setting.scaleFont; }
        }

        /// <summary>
        /// 目盛りの表示形式
        /// </summary>
        public string ScaleFormat
        {
            get { return setting.format; }
        }

        /// <summary>
        /// 補助線を表示するか
        /// </summary>
        public bool GridVisible
        {
            get { return setting.gridVisible; }
        }

        /// <summary>
        /// 指定データの単位を求める
        /// </summary>
        /// <param name="isUnitGain">ゲインの単位を使うか</param>
        /// <param name="analysis">解析モード</param>
        /// <param name="dataType">データの種類</param>
        /// <param name="scale">目盛り</param>
        public static string getUnit(bool isUnitGain, AnalysisMode analysis, DataType dataType, Scale scale)
        {
            // Builds the unit the same way as the instance getUnit, but takes the analysis mode
            // directly, so it needs neither an Axis nor a MeasuredData.
            return scale.Unit + (isUnitGain ? getUnitGain(analysis, dataType) : getUnitImpedance(analysis, dataType));
        }

        /// <summary>
        /// 指定データの単位を求める
        /// </summary>
        /// <param name="analysisMode">解析モード</param>
        /// <param name="dataType">データの種類</param>
        private static string getUnitGain(AnalysisMode analysisMode, DataType dataType)
        {
            // For gain data the unit depends on the analysis mode's text: a single channel is in V
            // and either channel ratio has no unit. A null mode or an unlisted text gives the
            // empty string, and other data types use their own Unit.
            string str = "";
            if (dataType is DataTypeGain)
            {
                if (analysisMode != null)
                    switch (analysisMode.ToString())
                    {
                        case "Ch1":
                            str = "V";
                            break;
                        case "Ch2":
                            str = "V";
                            break;
                        case "Ch1/Ch2":
                            str = "";
                            break;
                        case "Ch2/Ch1":
                            str = "";
                            break;
                        default:
                            break;
                    }
                else
                    str = "";
            }
            else
                str = dataType.Unit;

            return str;
        }

        /// <summary>
        /// 指定データの単位を求める
        /// </summary>
        /// <param name="analysisMode">解析モード</param>
        /// <param name="dataType">データの種類</param>
        private static string getUnitImpedance(AnalysisMode analysisMode, DataType dataType)
        {
            // Impedance reading of the same modes: Ch1 in V, Ch2 in A, Ch1/Ch2 in Ω and Ch2/Ch1 in
            // S. Unlike getUnitGain, a null mode gives Ω, while an unlisted text still gives the
            // empty string.
            string str = "";

            if (dataType is DataTypeGain)
            {
                if (analysisMode != null)
                    switch (analysisMode.ToString())
                    {
                        case "Ch1":
                            str = "V";
                            break;
                        case "Ch2":
                            str = "A";
                            break;
                        case "Ch1/Ch2":
                            str = "Ω";
                            break;
                        case "Ch2/Ch1":
                            str = "S";
                            break;
                        default:
                            break;
                    }
                else
                    str = "Ω";
            }
            else
                str = dataType.Unit;

            return str;


        }


    }
}
