using System;

namespace GraphLib
{
    /// <summary>
    /// 測定データから取り出す値の種類を表します。
    /// </summary>
    public abstract class DataType
    {
        /// <summary>
        /// 当オブジェクトが表す値の文字列表記を返します。
        /// </summary>
        /// <returns>文字列表記</returns>
        public abstract override string ToString();

        /// <summary>
        /// 値の単位を返します。
        /// </summary>
        public abstract string Unit
        { get; }

        /// <summary>
        /// 比較します。
        /// </summary>
        /// <param name="obj">比較対象</param>
        /// <returns>等しければtrue</returns>
        public override bool Equals(object obj)
        {
            // Types are equal when their ToString values match. DataTypeGainRealPart ("Re")
            // therefore differs from its base DataTypeGain ("R") despite inheritance.
            return obj != null && this.ToString().Equals(obj.ToString());
        }

        /// <summary>
        /// 当オブジェクトのハッシュコードを返します。
        /// </summary>
        /// <returns>当オブジェクトのハッシュコード</returns>
        public override int GetHashCode()
        {
            // The hash uses the same string as Equals, which keeps the two consistent.
            return this.ToString().GetHashCode();
        }

        /// <summary>
        /// 指定した測定データから、それぞれの値の種類に対応した数値を取り出します。
        /// </summary>
        /// <param name="data">数値を取り出す測定データ</param>
        /// <returns>測定データから取り出した数値</returns>
        public abstract double getValue(Data data);

    }

    /// <summary>
    /// 周波数を表します。
    /// </summary>
    public class DataTypeFrequency : DataType
    {
        /// <summary>
        /// 当オブジェクトが表す値の文字列表記を返します。
        /// </summary>
        /// <returns>文字列表記</returns>
        public override string ToString()
        {
            return "Frequency";
        }

        /// <summary>
        /// 値の単位を返します。
        /// </summary>
        public override string Unit
        {
            get { return "Hz"; }
        }

        /// <summary>
        /// 指定した測定データから、それぞれの値の種類に対応した数値を取り出します。
        /// </summary>
        /// <param name="data">数値を取り出す測定データ</param>
        /// <returns>測定データから取り出した数値</returns>
        public override double getValue(Data data)
        {
            return data.Frequency;
        }
    }

    /// <summary>
    /// ゲインを表します。
    /// </summary>
    public class DataTypeGain : DataType
    {
        /// <summary>
        /// 当オブジェクトが表す値の文字列表記を返します。
        /// </summary>
        /// <returns>文字列表記</returns>
        public override string ToString()
        {
            return "R";
        }

        /// <summary>
        /// 値の単位を返します。
        /// </summary>
        public override string Unit
        {
            // Gain has no unit here, and the gain-part subclasses inherit this empty unit.
            get { return ""; }
        }

        /// <summary>
        /// 指定した測定データから、それぞれの値の種類に対応した数値を取り出します。
        /// </summary>
        /// <param name="data">数値を取り出す測定データ</param>
        /// <returns>測定データから取り出した数値</returns>
        public override double getValue(Data data)
        {
            return data.Gain;
        }
    }

    /// <summary>
    /// ゲインの実数部を表します。
    /// </summary>
    public class DataTypeGainRealPart : DataTypeGain
    {
        /// <summary>
        /// 当オブジェクトが表す値の文字列表記を返します。
        /// </summary>
        /// <returns>文字列表記</returns>
        public override string ToString()
        {
            return "Re";
        }

        /// <summary>
        /// 指定した測定データから、それぞれの値の種類に対応した数値を取り出します。
        /// </summary>
        /// <param name="data">数値を取り出す測定データ</param>
        /// <returns>測定データから取り出した数値</returns>
        public override double getValue(Data data)
        {
            // Phase goes through Utility.toRadian because Math.Cos expects radians. Example with
            // Gain 2 and Phase 60, taken as degrees (the unit DataTypePhase reports): 2 × cos 60°
            // = 1.0.
            return data.Gain * Math.Cos(Utility.toRadian(data.Phase));
        }
    }

    /// <summary>
    /// ゲインの実数部をマイナスにしたものを表します。
    /// </summary>
    public class DataTypeGainRealPartNegative : DataTypeGain
    {
        /// <summary>
        /// 当オブジェクトが表す値の文字列表記を返します。
        /// </summary>
        /// <returns>文字列表記</returns>
        public override string ToString()
        {
            return "-Re";
        }

        /// <summary>
        /// 指定した測定データから、それぞれの値の種類に対応した数値を取り出します。
        /// </summary>
        /// <param name="data">数値を取り出す測定データ</param>
        /// <returns>測定データから取り出した数値</returns>
        public override double getValue(Data data)
        {
            // This is the sign-flipped counterpart of DataTypeGainRealPart: Gain 2 and Phase 60
            // give -1.0.
            return -data.Gain * Math.Cos(Utility.toRadian(data.Phase));
        }
    }

    /// <summary>
    /// ゲインの虚数部を表します。
    /// </summary>
    public class DataTypeGainImaginaryPart : DataTypeGain
    {
        /// <summary>
        /// 当オブジェクトが表す値の文字列表記を返します。
        /// </summary>
        /// <returns>文字列表記</returns>
        public override string ToString()
        {
            return "Im";
        }

        /// <summary>
        /// 指定した測定データから、それぞれの値の種類に対応した数値を取り出します。
        /// </summary>
        /// <param name="data">数値を取り出す測定データ</param>
        /// <returns>測定データから取り出した数値</returns>
        public override double getValue(Data data)
        {
            // Example: Gain 2 and Phase 30 give 2 × sin 30° = 1.0.
            return data.Gain * Math.Sin(Utility.toRadian(data.Phase));
        }
    }

    /// <summary>
    /// ゲインの虚数部をマイナスにしたものを表します。
    /// </summary>
    public class DataTypeGainImaginaryPartNegative : DataTypeGain
    {
        /// <summary>
        /// 当オブジェクトが表す値の文字列表記を返します。
        /// </summary>
        /// <returns>文字列表記</returns>
        public override string ToString()
        {
            return "-Im";
        }

        /// <summary>
        /// 指定した測定データから、それぞれの値の種類に対応した数値を取り出します。
        /// </summary>
        /// <param name="data">数値を取り出す測定データ</param>
        /// <returns>測定データから取り出した数値</returns>
        public override double getValue(Data data)
        {
            // This is the sign-flipped counterpart of DataTypeGainImaginaryPart. AxisSetAminusB
            // uses it for its -B axis.
            return -data.Gain * Math.Sin(Utility.toRadian(data.Phase));
        }
    }

    /// <summary>
    /// 位相を表します。
    /// </summary>
    public class DataTypePhase : DataType
    {
        /// <summary>
        /// 当オブジェクトが表す値の文字列表記を返します。
        /// </summary>
        /// <returns>文字列表記</returns>
        public override string ToString()
        {
            return "Phase";
        }

        /// <summary>
        /// 値の単位を返します。
        /// </summary>
        public override string Unit
        {
            get { return "deg"; }
        }

        /// <summary>
        /// 指定した測定データから、それぞれの値の種類に対応した数値を取り出します。
        /// </summary>
        /// <param name="data">数値を取り出す測定データ</param>
        /// <returns>測定データから取り出した数値</returns>
        public override double getValue(Data data)
        {
            return data.Phase;
        }
    }
}
