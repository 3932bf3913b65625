/*
 * Groups one horizontal axis and up to two vertical axes into a set that is handled as one unit.
 * The constructor stores the three axes and builds two ordered lists, skipping nulls: every axis,
 * and the vertical axes only. Checking data and assigning data both run over the full list.
 * Equality compares that list position by position. The subclasses fix particular combinations of
 * DataType and Scale for the frequency, gain and phase plots and the real/imaginary plots, and
 * give each a display name and a comma-separated header.
 */
using System;
using System.Collections.Generic;

namespace GraphLib
{
    /// <summary>
    /// 1つの軸セットを扱います。ここで指定した軸はグラフ上に描画されます。
    /// </summary>
    public class AxisSet
    {
        /// <summary>
        /// 当セットに含まれる軸を格納しています。
        /// </summary>
        protected List<Axis> axes = null;

        /// <summary>
        /// 当セットに含まれる垂直軸を格納しています。
        /// </summary>
        protected List<Axis> verticalAxes = null;

        /// <summary>
        /// 当セットに含まれる水平軸。
        /// </summary>
        protected Axis horizontal = null;
        /// <summary>
        /// 当セットに含まれる1つ目の垂直軸。
        /// </summary>
        protected Axis vertical1 = null;
        /// <summary>
        /// 当セットに含まれる2つ目の垂直軸。
        /// </summary>
        protected Axis vertical2 = null;

        /// <summary>
        /// 当軸セットに含まれる軸を取得します。
        /// </summary>
        public List<Axis> Axes
        {
            // Returns the set's own list, not a copy, so a caller that changes it also changes
            // what isAcceptable, Data and Equals iterate over.
            get { return this.axes; }
        }
        /// <summary>
        /// 当軸セットに含まれる垂直軸を取得します。
        /// </summary>
        public List<Axis> VerticalAxes
        {
            // Holds vertical1 then vertical2, minus any null, so a two-axis set such as the
            // Nichols chart gives a list of one.
            get { return this.verticalAxes; }
        }

        /// <summary>
        /// 当軸セットに含まれる水平軸を取得します。
        /// </summary>
        public Axis Horizontal
        {
            // Never null for the preset subclasses, which always pass a horizontal axis, but the
            // base constructor accepts null here.
            get { return this.horizontal; }
        }

        /// <summary>
        /// 当軸セットに含まれる垂直軸のうち、1つ目を取得します。
        /// </summary>
        public Axis Vertical1
        {
            get { return this.vertical1; }
        }

        /// <summary>
        /// 当軸セットに含まれる垂直軸のうち、2つ目を取得します。
        /// </summary>
        public Axis Vertical2
        {
            // Null for the two-axis presets (Nichols, Nyquist, Cole-Cole), which pass null as the
            // third argument.
            get { return this.vertical2; }
        }
        /// <summary>
        /// 各軸を指定して、インスタンスを初期化します。
        /// </summary>
        /// <param name="horizontal">水平軸</param>
        /// <param name="vertical1">1つ目の垂直軸</param>
        /// <param name="vertical2">2つ目の垂直軸</param>
        public AxisSet(Axis horizontal, Axis vertical1, Axis vertical2)
        {
            // The fields keep nulls as given, while the lists below leave them out, so Horizontal
            // or Vertical2 can return null even though Axes never contains null.
            this.horizontal = horizontal;
            this.vertical1 = vertical1;
            this.vertical2 = vertical2;

            // The order in which axes are added (horizontal, vertical1, vertical2) is the order
            // Equals compares in and the order the headerString labels follow in the subclasses.
            this.axes = new List<Axis>();
            this.verticalAxes = new List<Axis>();
            // A null axis is skipped, so (h, v1, null) and (h, null, v2) both give a list of two,
            // and Equals would then compare v1 against v2.
            if (horizontal != null)
                this.axes.Add(horizontal);
            if (vertical1 != null)
            {
                this.axes.Add(vertical1);
                this.verticalAxes.Add(vertical1);
            }
            if (vertical2 != null)
            {
                this.axes.Add(vertical2);
                this.verticalAxes.Add(vertical2);
            }
        }

        /// <summary>
        /// ヘッダー情報を文字列にして返します。
        /// </summary>
        public virtual string headerString
        {
            // The base set has no header and returns an empty string, while every shown subclass
            // returns one label per axis, separated by commas.
            get { return ""; }
        }

        /// <summary>
        /// このオブジェクトを表す文字列を返します。
        /// </summary>
        /// <returns>このオブジェクトを表す語句</returns>
        public override string ToString()
        {
            // Falls back to object.ToString, which gives the type name, while the subclasses
            // return a readable chart name.
            return base.ToString();
        }

        /// <summary>
        /// オブジェクトを比較します。
        /// </summary>
        /// <param name="obj">比較対象</param>
        /// <returns>比較対象が同一ならtrue。</returns>
        public override bool Equals(object obj)
        {
            // The is check is false for null and for other types, so both of those go straight to
            // returning false.
            if (obj is AxisSet)
            {
                AxisSet set = (AxisSet)obj;
                // Sets with different numbers of non-null axes are never equal, for example a
                // three-axis Bode set against a two-axis Nyquist set.
                if (this.axes.Count == set.axes.Count)
                {
                    for (int i = 0; i < this.axes.Count; i++)
                    {
                        // Each pair is compared with Axis.Equals, so the result depends on how
                        // Axis defines equality.
                        if (!this.axes[i].Equals(set.axes[i]))
                            return false;
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 当オブジェクトのハッシュコードを返します。
        /// </summary>
        /// <returns>当オブジェクトのハッシュコード</returns>
        public override int GetHashCode()
        {
            // Adds the three hash codes, with null counting as 0; because addition ignores order,
            // swapping vertical1 and vertical2 gives the same hash even though Equals compares
            // positions.
            return (this.horizontal != null ? this.horizontal.GetHashCode() : 0)
                + (this.vertical1 != null ? this.vertical1.GetHashCode() : 0)
                + (this.vertical2 != null ? this.vertical2.GetHashCode() : 0);
        }

        /// <summary>
        /// 指定した測定データが許容の値を含んでいるかどうかを調べます。
        /// </summary>
        /// <param name="measuredData">測定データ</param>
        /// <returns>すべての軸において、許容の値を含んでいればtrue、どれか1つにでも含まなければfalse</returns>
        public bool isAcceptable(MeasuredData measuredData)
        {
            // Stops at the first axis that rejects the data; a set with no axes accepts
            // everything.
            foreach (Axis axis in this.axes)
            {
                if (!axis.isAcceptable(measuredData))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// 各軸が使うデータの配列を設定します。
        /// </summary>
        public MeasuredData[] Data 
        {
            set
            {
                // The same array reference is handed to every axis in order, so all axes of the
                // set work on one shared array.
                foreach (Axis axis in this.axes)
                {
                    axis.Data = value;
                }
            }
        }
    }

    /// <summary>
    /// 対数軸を周波数として、周波数-ゲインと周波数-位相のグラフを表します。
    /// </summary>
    public class AxisSetFGP : AxisSet
    {
        /// <summary>
        /// 周波数、ゲイン、位相のデフォルト設定でインスタンスを初期化します。
        /// </summary>
        public AxisSetFGP()
            : base(new Axis(new DataTypeFrequency(), new ScaleLog()),
            new Axis(new DataTypeGain(), new ScaleLinear()),
            new Axis(new DataTypePhase(), new ScaleLinear()))
        { }

        /// <summary>
        /// このオブジェクトを表す文字列を返します。
        /// </summary>
        /// <returns>このオブジェクトを表す文字列</returns>
        public override string ToString()
        {
            // Horizontal frequency on a ScaleLog, gain on a linear scale and phase on a linear
            // scale.
            return "Bode diagram (FGP)";
        }

        /// <summary>
        /// ヘッダー情報を文字列にして返します。
        /// </summary>
        public override string headerString
        {
            // One label per axis in constructor order: frequency, gain, phase.
            get { return "F,G,P"; }
        }
    }

    /// <summary>
    /// 対数軸を周波数として、周波数-ゲインと周波数-位相のグラフを表します。
    /// </summary>
    public class AxisSetFGdBP : AxisSet
    {
        /// <summary>
        /// デフォルト設定の軸でインスタンスを初期化します。
        /// </summary>
        public AxisSetFGdBP()
            : base(new Axis(new DataTypeFrequency(), new ScaleLog()),
            new Axis(new DataTypeGain(), new ScaleDecibel()),
            new Axis(new DataTypePhase(), new ScaleLinear()))
        { }

        /// <summary>
        /// このオブジェクトを表す文字列を返します。
        /// </summary>
        /// <returns>このオブジェクトを表す文字列</returns>
        public override string ToString()
        {
            // Differs from the FGP set only in putting gain on a ScaleDecibel, whose getValue
            // returns 20·log10(gain), so a gain of 10 plots as 20.
            return "Bode diagram (FGdBP)";
        }

        /// <summary>
        /// ヘッダー情報を文字列で返します。
        /// </summary>
        public override string headerString
        {
            get { return "F,GdB,P"; }
        }
    }

    /// <summary>
    /// 対数軸を周波数として、周波数-実部と周波数-虚部のグラフを表します。
    /// </summary>
    public class AxisSetFAB : AxisSet
    {
        /// <summary>
        /// デフォルト設定の軸でインスタンスを初期化します。
        /// </summary>
        public AxisSetFAB()
            : base(new Axis(new DataTypeFrequency(), new ScaleLog()),
            new Axis(new DataTypeGainRealPart(), new ScaleLinear()),
            new Axis(new DataTypeGainImaginaryPart(), new ScaleLinear()))
        { }

        /// <summary>
        /// このオブジェクトを表す文字列を返します。
        /// </summary>
        /// <returns>このオブジェクトを表す文字列</returns>
        public override string ToString()
        {
            // Both vertical axes come from one gain and phase pair: Gain·cos(phase) and
            // Gain·sin(phase), with the phase converted to radians.
            return "Bode diagram (FAB)";
        }

        /// <summary>
        /// ヘッダー情報を文字列で返します。
        /// </summary>
        public override string headerString
        {
            get { return "F,A,B"; }
        }
    }

    /// <summary>
    /// 位相-ゲインのグラフを表します。
    /// </summary>
    public class AxisSetPGdB : AxisSet
    {
        /// <summary>
        /// デフォルト設定の軸でインスタンスを初期化します。
        /// </summary>
        public AxisSetPGdB()
            : base(new Axis(new DataTypePhase(), new ScaleLinear()),
            new Axis(new DataTypeGain(), new ScaleDecibel()),
            null)
        {}

        /// <summary>
        /// このオブジェクトを表す文字列を返します。
        /// </summary>
        /// <returns>このオブジェクトを表す文字列</returns>
        public override string ToString()
        {
            // Phase is the horizontal axis and decibel gain the only vertical axis, so
            // VerticalAxes has one entry.
            return "Nichols Chart";
        }

        /// <summary>
        /// ヘッダー情報を文字列で返します。
        /// </summary>
        public override string headerString
        {
            // Two labels for the two non-null axes, phase then gain.
            get { return "P,Gdb"; }
        }
    }

    /// <summary>
    /// 実部-虚部のグラフを表します。
    /// </summary>
    public class AxisSetAB : AxisSet
    {
        /// <summary>
        /// デフォルト設定の軸でインスタンスを初期化します。
        /// </summary>
        public AxisSetAB()
            : base(new Axis(new DataTypeGainRealPart(), new ScaleLinear()),
            new Axis(new DataTypeGainImaginaryPart(), new ScaleLinear()),
            null)
        { }

        /// <summary>
        /// このオブジェクトを表す文字列を返します。
        /// </summary>
        /// <returns>このオブジェクトを表す文字列</returns>
        public override string ToString()
        {
            // Plots Gain·cos(phase) against Gain·sin(phase) on two linear axes, with no frequency
            // axis.
            return "Nyquist diagram";
        }

        /// <summary>
        /// ヘッダー情報を文字列で返します。
        /// </summary>
        public override string headerString
        {
            get { return "A,B"; }
        }
    }

    /// <summary>
    /// 実部-（虚部を反転したもの）を表します。
    /// </summary>
    public class AxisSetAminusB : AxisSet
    {
        /// <summary>
        /// デフォルト設定の軸でインスタンスを初期化します。
        /// </summary>
        public AxisSetAminusB()
            : base(new Axis(new DataTypeGainRealPart(), new ScaleLinear()),
            new Axis(new DataTypeGainImaginaryPartNegative(), new ScaleLinear()),
            null)
        { }

        /// <summary>
        /// このオブジェクトを表す文字列を返します。
        /// </summary>
        /// <returns>このオブジェクトを表す文字列</returns>
        public override string ToString()
        {
            // The vertical axis uses the negated imaginary part, -Gain·sin(phase), so a point with
            // gain 1 and phase -90 degrees plots at (0, 1) rather than (0, -1).
            return "Cole-Cole plot";
        }

        /// <summary>
        /// ヘッダー情報を文字列で返します。
        /// </summary>
        public override string headerString
        {
            // Labels match the two axes; the minus sign marks the negated imaginary part.
            get { return "A,-B"; }
        }
    }
}
