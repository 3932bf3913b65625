using System;

namespace GraphLib
{
    /// <summary>
    /// デシベル目盛りを表します。
    /// </summary>
    public class ScaleDecibel : ScaleLinear
    {
        /// <summary>
        /// 指定した値をスケール演算した値を返します。
        /// </summary>
        /// <param name="value">値</param>
        /// <returns>スケール演算した値</returns>
        public override double getValue(double value)
        {
            // Converts an amplitude ratio to decibels, e.g. 10 gives 20 dB and 0.1 gives -20 dB; 0
            // gives negative infinity and negative input gives NaN.
            return 20 * Math.Log10(value);
        }

        /// <summary>
        /// 指定した値を正規化せずにこのインスタンスの内部表現に変換した値を返します。
        /// </summary>
        /// <param name="value">値</param>
        /// <returns>変換した値</returns>
        public override double getInnerValue(double value)
        {
            return value;
        }

        /// <summary>
        /// 指定した値を正規化せずにこのインスタンスの内部表現から外部表現に変換した値を返します。
        /// </summary>
        /// <param name="value">値</param>
        /// <returns>変換した値</returns>
        public override double inverseInnerValue(double value)
        {
            return value;
        }

        /// <summary>
        /// 正規化に使う数値を設定します。最小値が負の無限大のときは、表現できる最小のデシベル値に置き換えます。
        /// </summary>
        /// <param name="max">最大値</param>
        /// <param name="min">最小値</param>
        public override void setRange(double max, double min)
        {
            // A zero amplitude arrives as negative infinity; the smallest positive double gives
            // about -6466 dB, which keeps the range finite.
            if (double.IsNegativeInfinity(min))
                min = 20 * Math.Log10(double.Epsilon);
            base.setRange(max, min);
        }

        /// <summary>
        /// 表示する測定データの単位を表します。
        /// </summary>
        public override string Unit
        {
            get { return "dB"; }
        }
    }
}
