/*
 * Links a DataType to a Scale to pull plot values out of measured points. It also finds the value
 * range across several measurement sets, skipping disabled traces and any set that has a value the
 * scale cannot represent. getValue extracts the value and passes it through scale.getValue;
 * normalize then maps it to 0..1 using the range the Scale was given. The AnalysisMode subclasses
 * turn one raw two-channel reading into a frequency, gain and phase point, using either one
 * channel or the ratio of the two. AnalysisMode instances compare by their ToString name.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace GraphLib
{
    /// <summary>
    /// 測定データに対する演算を表します。
    /// </summary>
    public class DataOperator
    {
        /// <summary>
        /// 測定データから取り出す値の種類を表します。
        /// </summary>
        private DataType dataType;

        /// <summary>
        /// 軸のスケールを表します。
        /// </summary>
        private Scale scale;

        /// <summary>
        /// 指定した値の種類、軸のスケールで初期化します。
        /// </summary>
        /// <param name="dataType">測定データから取り出す値の種類</param>
        /// <param name="scale">軸のスケール</param>
        public DataOperator(DataType dataType, Scale scale)
        {
            // Both references are kept as given, so a Scale whose range is changed elsewhere
            // changes the results of normalize here.
            this.dataType = dataType;
            this.scale = scale;
        }

        /// <summary>
        /// 指定した測定データから値（軸のスケールに関して正規化したもの）を取り出します。
        /// </summary>
        /// <param name="data">値</param>
        /// <returns>指定した値から、演算結果として算出された値。</returns>
        public double getValue(Data data)
        {
            // Extracts the value through the DataType, then applies the scale's display transform:
            // ScaleDecibel turns a gain of 100 into 40, while the linear and log scales return the
            // value unchanged.
            return scale.getValue(this.dataType.getValue(data));
        }

        /// <summary>
        /// 指定した測定データから値を取り出します。
        /// </summary>
        /// <param name="data">測定データ</param>
        /// <returns>スケールの内部表現を経由した値</returns>
        private double getInnerValue(Data data)
        {
            // Used only by isAcceptable, to find values the scale cannot represent. With ScaleLog
            // a frequency of -5 gives Math.Log10(-5) = NaN and is rejected, while 0 gives negative
            // infinity, which is not NaN and passes.
            return this.scale.getValue(this.scale.getInnerValue(this.dataType.getValue(data)));
        }

        /// <summary>
        /// データの集合から最大値を取得します。
        /// </summary>
        /// <param name="collection">測定データの集合</param>
        /// <returns>当オブジェクトの演算を適用した数値のうち、最大値</returns>
        public double getMax(IEnumerable collection)
        {
            // Starting from double.MinValue means an empty collection returns double.MinValue. A
            // NaN value never compares greater, so it never becomes the maximum.
            double max = double.MinValue;
            double value;
            // The foreach casts each element to Data, so a collection holding any other type
            // throws InvalidCastException.
            foreach(Data data in collection)
            {
                value = this.getValue(data);
                if(value > max)
                    max = value;
            }
            return max;
        }

        /// <summary>
        /// データの集合から最小値を取得します。
        /// </summary>
        /// <param name="collection">測定データの集合</param>
        /// <returns>当オブジェクトの演算を適用した数値のうち、最小値</returns>
        public double getMin(IEnumerable collection)
        {
            // Mirror of getMax: an empty collection returns double.MaxValue, and NaN values are
            // never picked.
            double min = double.MaxValue;
            double value;
            foreach (Data data in collection)
            {
                value = this.getValue(data);
                if (value < min)
                    min = value;
            }
            return min;
        }

        /// <summary>
        /// 指定した値を正規化します。ここで言う正規化とは、現在表示されている軸の最大値を1、最小値を0としたときの値であり、通常の正規化とは異なっていることに注意してください。
        /// 例：最大値=3.0、最小値=0.3、data.Frequency = 1.23としたとき、normalize(data) = (1.23-0.3)/(3.0-0.3) = 0.4074…
        /// </summary>
        /// <param name="data">値</param>
        /// <returns>正規化した値。当オブジェクトが使う軸のスケールに対応したスケールで表されています。</returns>
        public double normalize(Data data)
        {
            // Scale.normalize applies getInnerValue to the scaled value and divides by the stored
            // inner range. For ScaleLog with a range of 1 to 1000 (inner 0 to 3), a frequency of
            // 10 gives (1 - 0) / 3 ≈ 0.333.
            return this.scale.normalize(this.getValue(data));
        }

        /// <summary>
        /// 指定した測定データがすべて許容の値を含んでいるかどうかを調べます。
        /// </summary>
        /// <param name="measuredData">測定データ</param>
        /// <returns>指定した測定データがすべて許容の値を含んでいればture、さもなくばfalse。</returns>
        public bool isAcceptable(MeasuredData measuredData)
        {
            double value;
            // Every point is checked, and the first NaN rejects the whole measurement set, not
            // just that point.
            foreach (Data data in measuredData.Content)
            {
                value = this.getInnerValue(data);
                // Only NaN is rejected here; infinite values, such as a ratio after dividing by
                // zero voltage, are accepted.
                if (double.IsNaN(value))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// 指定した測定データすべてから、許容の値を含んでいるものだけを対象にして最小値を取り出します。
        /// </summary>
        /// <param name="measuredData">測定データ</param>
        /// <returns>指定した測定データすべてから、許容の値を含んでいるものだけを対象にして抽出した最小値</returns>
        public double getMin(MeasuredData[] measuredData)
        {
            double min = double.MaxValue;
            double value;
            foreach (MeasuredData data in measuredData)
            {
                // The scan in isAcceptable runs before the Enable flag is read, so even disabled
                // traces are fully scanned; a set counts only if both conditions hold.
                if(this.isAcceptable(data) && data.TraceSetting.Enable)
                {
                    // Passes the set's Content, so the per-collection overload is used; an
                    // accepted but empty set returns double.MaxValue and leaves min unchanged.
                    value = this.getMin(data.Content);
                    if (value < min)
                        min = value;
                }
            }
            // If min is still the sentinel, no enabled and acceptable set gave a value, so NaN is
            // returned to signal that there is nothing to plot.
            if (min == double.MaxValue)
                min = double.NaN;
            return min;
        }

        /// <summary>
        /// 指定した測定データすべてから、許容の値を含んでいるものだけを対象にして最大値を取り出します。
        /// </summary>
        /// <param name="measuredData">測定データ</param>
        /// <returns>指定した測定データすべてから、許容の値を含んでいるものだけを対象にして抽出した最大値</returns>
        public double getMax(MeasuredData[] measuredData)
        {
            double max = double.MinValue;
            double value;
            foreach (MeasuredData data in measuredData)
            {
                if (this.isAcceptable(data) && data.TraceSetting.Enable)
                {
                    value = this.getMax(data.Content);
                    if (value > max)
                        max = value;
                }
            }
            // Same sentinel rule as getMin: no usable set leaves double.MinValue, which becomes
            // NaN.
            if (max == double.MinValue)
                max = double.NaN;
            return max;
        }
    }

    /// <summary>
    /// 解析方法を表す値です。
    /// Ch1/Ch2解析、Ch2/Ch1解析、Ch2のみ解析、Ch1のみ解析があります。
    /// </summary>
    public abstract class AnalysisMode
    {
        /// <summary>
        /// この演算結果の値（ゲイン）を求めます。
        /// </summary>
        /// <param name="data">解析する生データ</param>
        /// <returns>解析したゲインの値</returns>
        public abstract double getR(MeasuredDataContent.RawData data);

        /// <summary>
        /// この演算結果の値（位相）を求めます。
        /// </summary>
        /// <param name="data">解析する生データ</param>
        /// <returns>解析した位相の値</returns>
        public abstract double getTheta(MeasuredDataContent.RawData data);

        /// <summary>
        /// 表す文字列を返します。
        /// </summary>
        /// <returns>表す文字列</returns>
        public abstract override string ToString();

        /// <summary>
        /// 周波数の演算結果を取得します。
        /// </summary>
        /// <param name="data">解析する生データ</param>
        /// <returns>周波数</returns>
        public double getF(MeasuredDataContent.RawData data)
        {
            // Frequency is passed through unchanged for every mode; only gain and phase depend on
            // the subclass.
            return data.Frequency;
        }

        /// <summary>
        /// 指定したRawDataをOperatedDataに変換して返します。
        /// </summary>
        /// <param name="data">解析する生データ</param>
        /// <returns>演算済みデータ</returns>
        public MeasuredDataContent.OperatedData operate(MeasuredDataContent.RawData data)
        {
            // Builds a new point from the subclass's gain and phase, so the result depends on
            // which AnalysisMode subclass runs.
            return new MeasuredDataContent.OperatedData(this.getF(data), this.getR(data), this.getTheta(data));
        }

        /// <summary>
        /// 比較します。
        /// </summary>
        /// <param name="obj">比較対象</param>
        /// <returns>等しければtrue</returns>
        public override bool Equals(object obj)
        {
            // Equality depends only on the ToString text, so any two instances of the same mode
            // are equal, and so is any object whose ToString returns the same name.
            return obj != null && this.ToString().Equals(obj.ToString());
        }

        /// <summary>
        /// 当オブジェクトのハッシュコードを返します。
        /// </summary>
        /// <returns>当オブジェクトのハッシュコード</returns>
        public override int GetHashCode()
        {
            // Hashes the same name that Equals compares, so equal modes always share a hash code.
            return this.ToString().GetHashCode();
        }
    }

    /// <summary>
    /// Ch1のみ解析を表します。
    /// </summary>
    class AnalysisCh1 : AnalysisMode
    {
        /// <summary>
        /// この演算結果の値（ゲイン）を求めます。
        /// </summary>
        /// <param name="data">解析する生データ</param>
        /// <returns>解析したゲインの値</returns>
        public override double getR(MeasuredDataContent.RawData data)
        {
            // Single-channel mode: the gain is simply the Ch1 voltage.
            return data.Ch1Voltage;
        }

        /// <summary>
        /// この演算結果の値（位相）を求めます。
        /// </summary>
        /// <param name="data">解析する生データ</param>
        /// <returns>解析した位相の値</returns>
        public override double getTheta(MeasuredDataContent.RawData data)
        {
            // The raw reading holds a single phase value, and this mode reports it as is.
            return data.Ch1Phase;
        }

        /// <summary>
        /// 表す文字列を返します。
        /// </summary>
        /// <returns>表す文字列</returns>
        public override string ToString()
        {
            return "Ch1";
        }
    }

    /// <summary>
    /// Ch2のみ解析を表します。
    /// </summary>
    class AnalysisCh2 : AnalysisMode
    {
        /// <summary>
        /// この演算結果の値（ゲイン）を求めます。
        /// </summary>
        /// <param name="data">解析する生データ</param>
        /// <returns>解析したゲインの値</returns>
        public override double getR(MeasuredDataContent.RawData data)
        {
            // Single-channel mode using the Ch2 voltage as the gain.
            return data.Ch2Voltage;
        }

        /// <summary>
        /// この演算結果の値（位相）を求めます。
        /// </summary>
        /// <param name="data">解析する生データ</param>
        /// <returns>解析した位相の値</returns>
        public override double getTheta(MeasuredDataContent.RawData data)
        {
            // There is no separate Ch2 phase in RawData; this mode reports the negated Ch1Phase.
            return -data.Ch1Phase;
        }

        /// <summary>
        /// 表す文字列を返します。
        /// </summary>
        /// <returns>表す文字列</returns>
        public override string ToString()
        {
            return "Ch2";
        }
    }

    /// <summary>
    /// Ch1/Ch2解析を表します。
    /// </summary>
    class AnalysisCh1ByCh2 : AnalysisMode
    {
        /// <summary>
        /// この演算結果の値（ゲイン）を求めます。
        /// </summary>
        /// <param name="data">解析する生データ</param>
        /// <returns>解析したゲインの値</returns>
        public override double getR(MeasuredDataContent.RawData data)
        {
            // Ratio of the channels, for example 2.0 / 0.5 = 4.0. A Ch2 voltage of zero gives
            // infinity, or NaN when both are zero, and only NaN is later rejected by isAcceptable.
            return data.Ch1Voltage / data.Ch2Voltage;
        }

        /// <summary>
        /// この演算結果の値（位相）を求めます。
        /// </summary>
        /// <param name="data">解析する生データ</param>
        /// <returns>解析した位相の値</returns>
        public override double getTheta(MeasuredDataContent.RawData data)
        {
            // Phase is passed through unchanged, the same as in the Ch1 mode.
            return data.Ch1Phase;
        }

        /// <summary>
        /// 表す文字列を返します。
        /// </summary>
        /// <returns>表す文字列</returns>
        public override string ToString()
        {
            return "Ch1/Ch2";
        }
    }

    /// <summary>
    /// Ch2/Ch1解析を表します。
    /// </summary>
    class AnalysisCh2ByCh1 : AnalysisMode
    {
        /// <summary>
        /// この演算結果の値（ゲイン）を求めます。
        /// </summary>
        /// <param name="data">解析する生データ</param>
        /// <returns>解析したゲインの値</returns>
        public override double getR(MeasuredDataContent.RawData data)
        {
            // Reciprocal of the Ch1/Ch2 mode, for example 0.5 / 2.0 = 0.25.
            return data.Ch2Voltage / data.Ch1Voltage;
        }


        /// <summary>
        /// この演算結果の値（位相）を求めます。
        /// </summary>
        /// <param name="data">解析する生データ</param>
        /// <returns>解析した位相の値</returns>
        public override double getTheta(MeasuredDataContent.RawData data)
        {
            // Negating the phase along with inverting the ratio gives the reciprocal of the
            // complex ratio: 1/(r·e^{iθ}) = (1/r)·e^{-iθ}.
            return -data.Ch1Phase;
        }

        /// <summary>
        /// 表す文字列を返します。
        /// </summary>
        /// <returns>表す文字列</returns>
        public override string ToString()
        {
            return "Ch2/Ch1";
        }
    }
}
