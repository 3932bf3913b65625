namespace GraphLib
{
    /// <summary>
    /// 演算済みのデータを表します。
    /// </summary>
    public class MeasuredDataContentOperated : MeasuredDataContent
    {

        /// <summary>
        /// 演算済みのデータを初期化します。
        /// </summary>
        /// <param name="data">演算済みのデータ</param>
        public MeasuredDataContentOperated(OperatedData[] data)
            : base(false, data)
        {}
    }
}
