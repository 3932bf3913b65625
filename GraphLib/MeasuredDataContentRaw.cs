/*
 * Keeps the raw two-channel readings sorted by frequency and rebuilds the Data points from them
 * each time the analysis mode is set, starting with Ch1/Ch2.
 */
using System;

namespace GraphLib
{
    /// <summary>
    /// 生データを表します。
    /// </summary>
    public class MeasuredDataContentRaw : MeasuredDataContent
    {
        /// <summary>
        /// 生解析済みの測定データを初期化します。
        /// </summary>
        /// <param name="rawData">生解析済みの測定データ</param>
        public MeasuredDataContentRaw(RawData[] rawData)
            : base(true, null)
        {
            this.rawData = rawData;
            // Sorts the caller's array in place, so derived points come out in ascending
            // frequency.
            Array.Sort<RawData>(this.rawData);
            // Goes through the override below, which builds data; before this line data is null.
            this.Analysis = new AnalysisCh1ByCh2();
        }

        /// <summary>
        /// 生解析済みの測定データです。
        /// </summary>
        private RawData[] rawData;

        /// <summary>
        /// 解析方法
        /// </summary>
        public override AnalysisMode Analysis
        {
            set
            {
                base.Analysis = value;
                // Every assignment replaces the array with newly computed points, so switching
                // modes recomputes them all.
                this.data = new Data[this.rawData.Length];
                for (int i = 0; i < this.data.Length; i++)
                {
                    this.data[i] = this.Analysis.operate(this.rawData[i]);
                }
            }
        }
    }
}
