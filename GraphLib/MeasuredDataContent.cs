/*
 * Holds the points of one measurement as an array of Data, sorted when given to the constructor,
 * and exposes count, an indexer and enumeration over that array. It also stores an AnalysisMode;
 * in this base class the mode is only stored and does not change the data, while a subclass can
 * rebuild the array when the mode is set. The nested RawData keeps one raw two-channel reading:
 * frequency, both voltages, one phase and coherence. OperatedData keeps a finished point:
 * frequency, gain and phase. Each defines CompareTo by frequency, so sorting puts points in
 * ascending frequency.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace GraphLib
{
    /// <summary>
    /// 測定データの実態部を表します。
    /// </summary>
    public class MeasuredDataContent : IEnumerable
    {
        /// <summary>
        /// 使用する解析方法名のプロパティです。
        /// </summary>
        private AnalysisMode analysis;

        /// <summary>
        /// 実態の値
        /// </summary>
        protected Data[] data;

        /// <summary>
        /// 生データかどうか
        /// </summary>
        private bool isRawData;

        /// <summary>
        /// 解析方法を取得/設定します。
        /// </summary>
        public virtual AnalysisMode Analysis
        {
            get { return this.analysis; }
            set
            {
                // Only stores the mode; a subclass overrides this setter to recompute the data,
                // and its override calls this one first.
                this.analysis = value;
            }
        }

        /// <summary>
        /// 要素数を取得します。
        /// </summary>
        public int Count
        {
            // Reads the array length directly, so it throws while data is still null, which is
            // possible when the constructor was given null.
            get { return this.data.Length; }
        }

        /// <summary>
        /// 指定したインデックスの要素を取得します。
        /// </summary>
        /// <param name="index">インデックス</param>
        /// <returns>要素</returns>
        public Data this[int index]
        {
            get { return this.data[index]; }
            // Writes into the array without re-sorting, so assigning a point with a different
            // frequency can break the ascending order.
            set { this.data[index] = value; }
        }

        /// <summary>
        /// 生データを使用しているかどうかを取得します。
        /// </summary>
        public bool IsRawData
        {
            get { return this.isRawData; }
        }

        /// <summary>
        /// すでに演算されたデータから構成される測定データを初期化します。
        /// </summary>
        /// <param name="isRawData">生データかどうか</param>
        /// <param name="data">測定データ内容</param>
        public MeasuredDataContent(bool isRawData, Data[] data)
        {
            this.isRawData = isRawData;
            this.data = data;
            // A null array is accepted and left unsorted, so the raw subclass can fill data later.
            if (data != null)
            {
                // Sorts the array passed by the caller in place, not a copy, so the caller's array
                // is reordered too.
                Array.Sort(this.data);
            }
        }

        /// <summary>
        /// 要素を反復処理する列挙子を返します。
        /// </summary>
        /// <returns>列挙子</returns>
        public IEnumerator GetEnumerator()
        {
            // Enumerates the underlying array, so it throws if data is still null.
            return this.data.GetEnumerator();
        }

        /// <summary>
        /// 生解析済みのデータを表します。
        /// </summary>
        public class RawData : IComparable<RawData>
        {
            /// <summary>
            /// 周波数を取得します。
            /// </summary>
            private double frequency;
            /// <summary>
            /// 周波数を取得します。
            /// </summary>
            public double Frequency
            {
                get { return this.frequency; }
            }

            /// <summary>
            /// ch1の電圧を取得します。
            /// </summary>
            private double ch1Voltage;
            /// <summary>
            /// ch1の電圧を取得します。
            /// </summary>
            public double Ch1Voltage
            {
                get { return this.ch1Voltage; }
            }

            /// <summary>
            /// ch1の位相を取得します。
            /// </summary>
            private double ch1Phase;
            /// <summary>
            /// ch1の位相を取得します。
            /// </summary>
            public double Ch1Phase
            {
                get { return this.ch1Phase; }
            }

            /// <summary>
            /// ch2の電圧を取得します。
            /// </summary>
            private double ch2Voltage;
            /// <summary>
            /// ch2の電圧を取得します。
            /// </summary>
            public double Ch2Voltage
            {
                get { return this.ch2Voltage; }
            }

            /// <summary>
            /// コヒーレンスを取得します。
            /// </summary>
            private double coherence;
            /// <summary>
            /// コヒーレンスを取得します。
            /// </summary>
            public double Coherence
            {
                get { return this.coherence; }
            }
            
            /// <summary>
            /// 生解析済みのデータそのもので初期化します。
            /// </summary>
            /// <param name="frequency">周波数</param>
            /// <param name="ch1Voltage">ch1の電圧</param>
            /// <param name="ch1Phase">ch1の位相</param>
            /// <param name="ch2Voltage">ch2の電圧</param>
            /// <param name="coherence">コヒーレンス</param>
            public RawData(double frequency, double ch1Voltage, double ch1Phase, double ch2Voltage, double coherence)
            {
                // Values are stored unchecked; zero voltages are not rejected here, and they later
                // matter to the ratio analysis modes.
                this.frequency = frequency;
                this.ch1Voltage = ch1Voltage;
                this.ch1Phase = ch1Phase;
                this.ch2Voltage = ch2Voltage;
                this.coherence = coherence;
            }
            public int CompareTo(RawData other)
            {
                // double.CompareTo orders NaN before every number, so a NaN frequency sorts first;
                // a null other throws.
                return this.frequency.CompareTo(other.frequency);
            }
        }

        /// <summary>
        /// 演算済みのデータを表します。
        /// </summary>
        public class OperatedData : Data, IComparable<Data>
        {
            /// <summary>
            /// 周波数を取得します。
            /// </summary>
            private double frequency;
            /// <summary>
            /// 周波数を取得します。
            /// </summary>
            public double Frequency
            {
                get { return this.frequency; }
            }

            /// <summary>
            /// ゲインを取得します。
            /// </summary>
            private double gain;
            /// <summary>
            /// ゲインを取得します。
            /// </summary>
            public double Gain
            {
                get { return this.gain; }
            }

            /// <summary>
            /// 位相を取得します。
            /// </summary>
            private double phase;
            /// <summary>
            /// 位相を取得します。
            /// </summary>
            public double Phase
            {
                get { return this.phase; }
            }

            /// <summary>
            /// 演算済みのデータで初期化します。
            /// </summary>
            /// <param name="frequency">周波数</param>
            /// <param name="gain">ゲイン</param>
            /// <param name="phase">位相</param>
            public OperatedData(double frequency, double gain, double phase)
            {
                // Gain and phase arrive already computed by an AnalysisMode; this constructor only
                // stores them.
                this.frequency = frequency;
                this.gain = gain;
                this.phase = phase;
            }
            public int CompareTo(Data other)
            {
                // Compares against any Data through its Frequency, so points of different Data
                // types sort together by frequency.
                return this.frequency.CompareTo(other.Frequency);
            }
        }
    }
}
