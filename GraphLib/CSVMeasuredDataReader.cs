/*
 * Reads CSV measurement text one line at a time and splits each line on every comma; quoted fields
 * are not handled.
 */
using System;
using System.IO;

namespace GraphLib
{
    /// <summary>
    /// CSV形式の測定データを読み取ります。
    /// </summary>
    public class CSVMeasuredDataReader : StreamReader
    {
        public CSVMeasuredDataReader(Stream input)
            : base(input)
        {
        }

        /// <summary>
        /// 読み取った内容を","で区切った配列にして返します。
        /// </summary>
        /// <returns>1行を","で区切った文字列の配列</returns>
        public string[] ReadStringsFromLine()
        {
            // At the end of the stream ReadLine returns null and Split then throws, so callers
            // must check for the end of the stream before calling this.
            return this.ReadLine().Split(',');
        }
    }
}
