using System.Collections.Generic;

namespace GraphLib
{
    /// <summary>
    /// TraceSettingのリストです。
    /// </summary>
    public class TraceSettingCollection : List<TraceSetting>
    {

    }
}
