/*
 * A named List whose items are jagged PointF arrays, with nothing added.
 */
using System.Collections.Generic;
using System.Drawing;

namespace GraphLib
{
    public class DataPlotPointCollection : List<PointF[][]>
    {
    }
}
