/*
 * A log scale whose inner form is log10 of the value, so Scale stores the range as exponents.
 * Ticks are placed at 1-2-5, then 1-3, then plain decades, whichever first stays within 20 points.
 */
using System;
using System.Collections.Generic;

namespace GraphLib
{
    /// <summary>
    /// 対数目盛を表します。
    /// </summary>
    public class ScaleLog : Scale
    {
        /// <summary>
        /// 指定した値をスケール演算した値を返します。
        /// </summary>
        /// <param name="value">値</param>
        /// <returns>スケール演算した値</returns>
        public override double getValue(double value)
        {
            return value;
        }

        /// <summary>
        /// 指定した値を正規化せずにこのインスタンスの内部表現に変換した値を返します。
        /// </summary>
        /// <param name="value">値</param>
        /// <returns>変換した値</returns>
        public override double getInnerValue(double value)
        {
            // Zero gives negative infinity and negative values give NaN; isAcceptableRange and
            // DataOperator.isAcceptable rely on the NaN.
            return Math.Log10(value);
        }

        /// <summary>
        /// 指定した値を正規化せずにこのインスタンスの内部表現から外部表現に変換した値を返します。
        /// </summary>
        /// <param name="value">値</param>
        /// <returns>変換した値</returns>
        public override double inverseInnerValue(double value)
        {
            return Math.Pow(10, value);
        }

        /// <summary>
        /// min、maxが0以下に指定された際に対数が求まらなくなるのを防ぎます。
        /// </summary>
        /// <param name="max">最大値</param>
        /// <param name="min">最小値</param>
        public override void setRange(double max, double min)
        {
            // Replaces values of zero or less with the smallest positive double so that log10
            // stays finite.
            if (min <= 0)
                min = double.Epsilon;
            if (max <= 0)
                max = double.Epsilon;
            base.setRange(max, min);
        }

        /// <summary>
        /// 正規化に使う数値の設定を行ったときに呼び出される処理です。
        /// </summary>
        /// <param name="max">最大値</param>
        /// <param name="min">最小値</param>
        public override void onRangeChanged(double max, double min)
        {
            // The received values are exponents. For a range of 1 to 1000 they are 0 and 3, so
            // count is 4 decades starting at 1.
            int count = (int)(Math.Floor(max) - Math.Floor(min)) + 1;
            min = Math.Pow(10, Math.Floor(min));
            List<double> steps = new List<double>();
            for (int i = 0; i < count; i++)
            {
                double decade = min * Math.Pow(10, i);
                steps.Add(decade);
                steps.Add(decade * 2);
                steps.Add(decade * 5);

                // Only the last decade adds its upper bound, so a range of 1 to 1000 gives 13
                // ticks, ending at 10000.
                if (i == count - 1)
                {
                    steps.Add(decade * 10);
                }
            }
            // Seven decades give 7·3+1 = 22 points, which is too many, so the 1-3 pattern gives 15
            // points.
            if (steps.Count > 20)
            {
                steps.Clear();
                for (int i = 0; i < count; i++)
                {
                    double decade = min * Math.Pow(10, i);
                    steps.Add(decade);
                    steps.Add(decade * 3);

                    if (i == count - 1)
                    {
                        steps.Add(decade * 10);
                    }
                }

                // Ten decades still give 21 points with the 1-3 pattern, so only the decades
                // remain: 11 points.
                if (steps.Count > 20)
                {
                    steps.Clear();
                    for (int i = 0; i < count; i++)
                    {
                        double decade = min * Math.Pow(10, i);
                        steps.Add(decade);

                        if (i == count - 1)
                        {
                            steps.Add(decade * 10);
                        }
                    }
                }
            }
            this.points = steps.ToArray();
        }

        /// <summary>
        /// A default range of 1 to 10 replaces the base class's 0 to 1, because log10(0) cannot be
        /// represented.
        /// </summary>
        public override double DefaultMin
        {
            get { return 1.0; }
        }
        public override double DefaultMax
        {
            get { return 10.0; }
        }
    }
}
