/*
 * A scale with no transform: values and their inner form are the same. When the range is set, it
 * picks a tick step and lays out evenly spaced tick points that cover the range.
 */
using System;

namespace GraphLib
{
    /// <summary>
    /// リニアスケールを表します。
    /// </summary>
    public class ScaleLinear : Scale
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
        /// 正規化に使う数値の設定を行ったときに呼び出される処理です。
        /// </summary>
        /// <param name="max">最大値</param>
        /// <param name="min">最小値</param>
        public override void onRangeChanged(double max, double min)
        {
            // A step of zero or less would break the divisions below, so it is recomputed even
            // when automatic stepping is off.
            if (this.useAutoStep || this.step <= 0)
            {
                this.step = this.calcDefaultStep(max, min);
            }
            // Rounds the range out to whole steps. With max 95, min 0, step 10, and if truncate
            // returns 9 and 0, newMax is 100 and newMin is 0.
            double newMax = (Utility.truncate(max / this.step) + 1.0) * this.step;
            double newMin = Utility.truncate(min / this.step) * this.step;
            double d = (newMax - newMin);
            // Continuing that example, d = 100 and count = 10, giving 11 points: 0, 10, …, 100.
            int count = (int)(d / this.step);
            this.points = new double[count + 1];
            for (int i = 0; i < count + 1; i++)
            {
                this.points[i] = newMin + this.step * i;
            }
        }

        /// <summary>
        /// 引数で与えられた最大値と最小値で自動計算しなければならないとき、引数で与えられた最大値と最小値をもとにstepのデフォルト値を計算します。
        /// </summary>
        /// <param name="max">最大値</param>
        /// <param name="min">最小値</param>
        /// <returns>引数で与えられた最大値と最小値から算出したstep。NaNかもしれない。</returns>
        public override double calcDefaultStep(double max, double min)
        {
            double range = max - min;
            // If Utility.truncate(log10(190)) returns 2, magnitude is 100 and step is 1·100/10 =
            // 10.
            double magnitude = Math.Pow(10, Utility.truncate(Math.Log10(range)));
            double step = (int)(range / magnitude) * magnitude / 10;
            int count = (int)(range / step);

            // In the example above, 190/10 gives 19 ticks, which is more than 15, so the step
            // doubles to 20.
            if (count > 15)
                step *= 2;
            return step;
        }
    }
}
