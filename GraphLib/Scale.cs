using System;
using System.Collections.Generic;
using System.Collections;

namespace GraphLib
{
    /// <summary>
    /// 目盛りにフォーマットするための情報を表します。
    /// </summary>
    public abstract class Scale : IEnumerable
    {
        /// <summary>
        /// 目盛りの位置。
        /// </summary>
        protected double[] points;

        /// <summary>
        /// 正規化用規格化のためのmax
        /// </summary>
        private double max;
        /// <summary>
        /// 正規化用規格化のためのmin
        /// </summary>
        private double min;

        /// <summary>
        /// 自動stepか
        /// </summary>
        protected bool useAutoStep;

        /// <summary>
        /// step
        /// </summary>
        protected double step;

        /// <summary>
        /// 目盛りにフォーマットするための情報を初期化します。
        /// </summary>
        public Scale()
        {
            // These defaults make normalize map 0..1 onto itself until setRange runs. They are
            // stored as given, not passed through getInnerValue.
            this.max = 1.0;
            this.min = 0.0;
            this.useAutoStep = true;
            this.step = 1.0;
        }

        /// <summary>
        /// 指定した数値で、グラフの縦または横の方向から見た大きさを求めます。
        /// 現在の最大値を1、最小値を0としたときの値を求めます。
        /// </summary>
        /// <param name="value">値</param>
        /// <returns>値</returns>
        public double normalize(double value)
        {
            // max and min are held in inner units, so only value is converted. Example, for a
            // scale whose getInnerValue returns its input, with range 0..10: value 4 gives 0.4.
            return (this.getInnerValue(value) - this.min) / (this.max - this.min);
        }

        /// <summary>
        /// 正規化した値を逆に戻します。
        /// 最大値<code>max</code>を1、最小値<code>min</code>を0としたときの値を求めます。
        /// </summary>
        /// <param name="value">normalizeで正規化した時のvalue</param>
        public double normalizeInverse(double value)
        {
            // This is the inverse of normalize: 0 maps back to min and 1 to max, and the result
            // then leaves inner units through inverseInnerValue.
            return this.inverseInnerValue(value * (this.max - this.min) + this.min);
        }


        /// <summary>
        /// 代入可能な範囲ならばtrueを返します。
        /// </summary>
        /// <param name="max">最大値</param>
        /// <param name="min">最小値</param>
        /// <returns>代入可能ならばtrue</returns>
        public bool isAcceptableRange(double max, double min)
        {
            // Equal bounds are accepted because setRange widens them.
            if (max < min)
                return false;
            double tmpMax = this.getInnerValue(max);
            double tmpMin = this.getInnerValue(min);
            return !double.IsNaN(tmpMax) && !double.IsNaN(tmpMin);
        }

        /// <summary>
        /// 正規化に使う数値を設定します。これは最大値・最小値は必ず設定する必要があります。
        /// 最大値 = 最小値のときは最大値 +- 最大値 * 0.01、
        /// max = min = 0のときは最大値1、最小値-1に設定されます。
        /// これに従って、stepやunit、setLimitを使った場合の、自動計算の処理を行います。
        /// isAcceptableRangeで代入可能な範囲かを判定できます。
        /// </summary>
        /// <param name="max">最大値</param>
        /// <param name="min">最小値</param>
        public virtual void setRange(double max, double min)
        {
            // Equal bounds would make normalize divide by zero, so the range is widened. A value
            // of 5 becomes 4.95..5.05, and -5 becomes -5.05..-4.95 thanks to Math.Abs. Zero
            // becomes -1..1.
            if (max == min)
            {
                if (max != 0)
                {
                    double d = Math.Abs(max * 0.01);
                    max += d;
                    min -= d;
                }
                else
                {
                    max = 1.0;
                    min = -1.0;
                }
            }
            // The bounds are stored, and passed on to onRangeChanged, in inner units.
            this.max = this.getInnerValue(max);
            this.min = this.getInnerValue(min);
            this.onRangeChanged(this.max, this.min);
        }

        /// <summary>
        /// 目盛りのうち、1つがどのくらいの大きさかを表すstepの値。
        /// </summary>
        public double Step
        {
            set { this.step = value; }
            get { return this.step; }
        }

        /// <summary>
        /// 目盛りのうち、1つがどのくらいの大きさかを表す値を自動で計算するかどうか、を取得/設定します。
        /// </summary>
        public bool UseAutoStep
        {
            get { return this.useAutoStep; }
            set { this.useAutoStep = value; }
        }

        /// <summary>
        /// 表示する測定データの単位を表します。
        /// </summary>
        public virtual string Unit
        {
            get { return "";  }
        }

        /// <summary>
        /// 指定した値をスケール演算した値を返します。
        /// </summary>
        /// <param name="value">値</param>
        /// <returns>スケール演算した値</returns>
        public abstract double getValue(double value);

        /// <summary>
        /// 指定した値を正規化せずにこのインスタンスの内部表現に変換した値を返します。
        /// </summary>
        /// <param name="value">値</param>
        /// <returns>変換した値</returns>
        public abstract double getInnerValue(double value);

        /// <summary>
        /// 指定した値を正規化せずにこのインスタンスの内部表現から外部表現に変換した値を返します。
        /// </summary>
        /// <param name="value">値</param>
        /// <returns>変換した値</returns>
        public abstract double inverseInnerValue(double value);

        /// <summary>
        /// 要素を反復処理する列挙子を返します。
        /// </summary>
        /// <returns>列挙子</returns>
        public IEnumerator GetEnumerator()
        {
            // points is never assigned in this class, so a subclass must fill it before
            // enumeration.
            return this.points.GetEnumerator();
        }

        /// <summary>
        /// 比較します。
        /// </summary>
        /// <param name="obj">比較対象</param>
        /// <returns>等しければtrue</returns>
        public override bool Equals(object obj)
        {
            // There is no ToString override here, so Object.ToString returns the type name. Scales
            // of the same type are therefore equal regardless of range or step.
            return obj != null && this.ToString().Equals(obj.ToString());
        }

        /// <summary>
        /// 当オブジェクトのハッシュコードを返します。
        /// </summary>
        /// <returns>当オブジェクトのハッシュコード</returns>
        public override int GetHashCode()
        {
            return this.ToString().GetHashCode();
        }
        /// <summary>
        /// 引数で与えられた最大値と最小値で自動計算しなければならないとき、引数で与えられた最大値と最小値をもとにstepのデフォルト値を計算します。<br/>
        /// 形式はscale毎に異なるため、このメソッドをオーバーライドして処理を記述しています。<br/>
        /// 処理をしていなければdouble.NaNを返します。
        /// </summary>
        /// <param name="max">最大値</param>
        /// <param name="min">最小値</param>
        /// <returns>引数で与えられた最大値と最小値から算出したstep。NaNかもしれない。</returns>
        public virtual double calcDefaultStep(double max, double min)
        {
            // Callers must check for NaN, which means the subclass supplies no default step.
            return double.NaN;
        }

        public virtual double DefaultMin
        {
            get { return 0.0; }
        }
        public virtual double DefaultMax
        {
            get { return 1.0; }
        }

        /// <summary>
        /// 最小値・最大値が変更されたイベントです。<br/>
        /// stepをシリーズ毎に自動で決める処理はこの部分に記述してください。
        /// </summary>
        /// <param name="max">新しい最大値</param>
        /// <param name="min">新しい最小値</param>
        public abstract void onRangeChanged(double max, double min);
    }
}
