/*
 * Turns one measurement into line plots for up to two vertical axes. The constructor builds, for
 * each vertical axis of an AxisSet, an array of unit coordinates from the axes' scaleData, with y
 * taken as 1 minus the scaled value. draw scales those into a pixel rectangle on every call and
 * keeps the result in a reusable buffer. The nearest-point lookups search that buffer, so they
 * reflect the most recent draw. The measurement can also be written as CSV rows built from the
 * axes' displayed values.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Collections.Generic;


namespace GraphLib
{
    public class DataPlot
    {
        /// <summary>
        /// 計測データ
        /// </summary>
        private MeasuredData measuredData;

        /// <summary>
        /// 数値データ（Chごと，水平／垂直軸ごと）
        /// </summary>
        private PointF[][] points;

        /// <summary>
        /// 変換データ（Chごと，水平／垂直軸ごと）
        /// </summary>
        private PointF[][] transformed;

        /// <summary>
        /// 座標系
        /// </summary>
        private AxisSet axisSet;

        /// <summary>
        /// ファイル名
        /// </summary>
        private string name;

        /// <summary>
        /// データの数
        /// </summary>
        private int count;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="measuredData"></param>
        /// <param name="axisSet"></param>
        public DataPlot(MeasuredData measuredData, AxisSet axisSet)
        {
            // The axis set is dereferenced by isAcceptable below, so a plot always holds a
            // non-null axis set. Its count is fixed here from the measurement's content.
            this.measuredData = measuredData;
            this.axisSet = axisSet;
            count = measuredData.Content.Count;
            // Two slots, one per vertical axis position. Slot i of points holds the unit-space
            // series for VerticalAxes[i], or null when that axis is null. Slot i of transformed is
            // the matching pixel buffer, allocated once with count entries and overwritten by each
            // draw.
            points = new PointF[2][];
            transformed = new PointF[2][];

            // An empty measurement and one the axis set rejects both raise the same
            // DataPlotException. Every constructed plot therefore has at least one point.
            if (!axisSet.isAcceptable(measuredData) || count == 0)
            {
                throw new DataPlotException();
            }
            for (int i = 0; i < axisSet.VerticalAxes.Count; i++)
            {
                points[i] = makePoints(axisSet.VerticalAxes[i]);
                // A null axis yields null points, and no pixel buffer is allocated for that slot.
                if (points[i] != null)
                {
                    transformed[i] = new PointF[count];
                }

            }
            // An empty Filename is shown as "(device)". Otherwise only the last path component is
            // kept, e.g. C:\data\run1.csv gives run1.csv.
            if (measuredData.Filename != "")
            {
                FileInfo info = new FileInfo(measuredData.Filename);
                name = info.Name;
            }
            else
            {
                name = "(device)";
            }
        }

        /// <summary>
        /// 目盛りに基づいて変換された値点を描画する。
        /// </summary>
        /// <param name="g"></param>
        /// <param name="pen"></param>
        /// <param name="ch"></param>
        /// <param name="index"></param>
        /// <param name="rect"></param>
        public void draw(Graphics g, Pen pen, int ch, int index, RectangleF rect)
        {
            // An absent series draws nothing and leaves its buffer untouched.
            if (points[index] != null)
            {
                Matrix transformMatrix = new Matrix();
                Axis axisVertical = index == 0 ? axisSet.Vertical1 : axisSet.Vertical2;
                float millimeterToPixelInWidth = Utility.pixelToMillimeter(g, 1);
                // The left and top edges move in by the low horizontal margin and the high
                // vertical margin. Width and height each lose both margins of their axis, after
                // division by the factor Utility.pixelToMillimeter returns for one pixel.
                float x = rect.X + axisSet.Horizontal.MarginLow / millimeterToPixelInWidth;
                float y = rect.Y + axisVertical.MarginHigh / millimeterToPixelInWidth;
                float width = rect.Width - (axisSet.Horizontal.MarginLow + axisSet.Horizontal.MarginHigh) / millimeterToPixelInWidth;
                float height = rect.Height - (axisVertical.MarginLow + axisVertical.MarginHigh) / millimeterToPixelInWidth;
                // Matrix calls prepend, so each point is scaled first and then translated. With
                // x=10, y=20, width=200 and height=100, a unit point (0.5, 0.25) lands at (110,
                // 45).
                transformMatrix.Translate(x, y);
                transformMatrix.Scale(width, height);
                // Copying first keeps points in unit space, so a later draw into a different
                // rectangle starts from the original values.
                points[index].CopyTo(transformed[index], 0);
                transformMatrix.TransformPoints(transformed[index]);
                // DrawLines needs at least two points, so a one-sample measurement is not drawn.
                if (transformed[index].Length > 1)
                {
                    g.DrawLines(pen, transformed[index]);
                }
                transformMatrix.Dispose();
            }
        }

        /// <summary>
        /// Returns whichever series' nearest pixel point is closer to point. On equal distances the
        /// second series wins, because the comparison is strictly less-than. With no series at all
        /// it returns (NaN, NaN).
        /// </summary>
        public PointF getNearestPoint(PointF point)
        {
            if (points[0] != null && points[1] != null)
            {
                PointF p0 = getNearestPoint(point, 0);
                PointF p1 = getNearestPoint(point, 1);
                float dis0 = Utility.distance(p0, point);
                float dis1 = Utility.distance(p1, point);

                if (dis0 < dis1)
                {
                    return p0;
                }
                else
                {
                    return p1;
                }
            }
            else if (points[0] == null && points[1] == null)
            {
                return new PointF(float.NaN, float.NaN);
            }
            else if (points[0] != null)
            {
                return getNearestPoint(point, 0);
            }
            else
            {
                return getNearestPoint(point, 1);
            }
        }

        /// <summary>
        /// Scans the pixel buffer linearly and keeps the first of several equally close points.
        /// Before any draw every entry is (0,0). The slot must hold a series, since foreach over a
        /// null buffer throws.
        /// </summary>
        public PointF getNearestPoint(PointF point, int index)
        {
            float min = float.MaxValue;
            PointF candidate = new PointF(float.NaN, float.NaN);
            Axis axisVertical = index == 0 ? axisSet.Vertical1 : axisSet.Vertical2;
            foreach (PointF p in transformed[index])
            {
                float dis = Utility.distance(p, point);
                if (dis < min)
                {
                    candidate = p;
                    min = dis;
                }
            }
            return candidate;
        }

        public MeasuredData MeasuredData
        {
            get { return measuredData; }
        }

        /// <summary>
        /// 画面上の座標系に変換されたデータ列（指定のCH）を取得する。
        /// </summary>
        /// <param name="ch"></param>
        /// <returns></returns>
        public PointF[] TransformedPoints(int ch, int index)
        {
            // Returns the internal buffer itself, not a copy, so its contents change on the next
            // draw of this series.
            return transformed[index];
        }

        /// <summary>
        /// ファイル名
        /// </summary>
        public string Name
        {
            get { return name; }
        }
        
        /// <summary>
        /// 指定したストリームにCSVファイルを書き込む。
        /// </summary>
        /// <param name="stream"></param>
        public void writeToStream(Stream stream)
        {
            // Passes the plot's own axis set, which is never null, so this overload always writes
            // the header line.
            writeToStream(stream, axisSet);
        }

        /// <summary>
        /// 指定したストリームにCSVファイルを書き込む。
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="axes"></param>
        public void writeToStream(Stream stream, AxisSet axes)
        {
            StreamWriter writer = new StreamWriter(stream);
            // A null axes argument falls back to the plot's axes and writes no header. Any
            // explicit set writes its headerString first.
            if (axes == null)
            {
                axes = axisSet;
            }
            else
            {
                writer.WriteLine(axes.headerString);
            }
            List<string> items = new List<string>(3);

            // When no column is itself a Frequency axis, each row starts with the sample's
            // frequency. For example, two non-frequency axes give rows of three comma-separated
            // fields, frequency first.
            bool hasFrequency = false;
            foreach (Axis axisVertical in axes.Axes)
            {
                if (axisVertical.DataType.Equals("Frequency"))
                {
                    hasFrequency = true;
                    break;
                }
            }
            for (int i = 0; i < measuredData.Content.Count; i++)
            {
                items.Clear();
                Data data = measuredData.Content[i];
                if (!hasFrequency)
                {
                    items.Add(Utility.toStringForCSV(data.Frequency));
                }
                foreach (Axis axisVertical in axes.Axes)
                {
                    items.Add(Utility.toStringForCSV(axisVertical.getDisplayedValue(measuredData.Content[i])));
                }
                writer.WriteLine(String.Join(",", items.ToArray()));
            }
            // Closing the StreamWriter also closes the caller's stream.
            writer.Close();
        }

        public AxisSet AxisSet
        {
            get { return axisSet; }
        }

        public int Count
        {
            get { return count; }
        }

        /// <summary>
        /// Returns null for a null axis. Otherwise it returns one unit-space point per sample, in
        /// content order.
        /// </summary>
        public PointF[] makePoints(Axis axisVertical)
        {
            if (axisVertical == null)
            {
                return null;
            }

            PointF[] localPoints = new PointF[measuredData.Content.Count];
            for (int i = 0; i < localPoints.Length; i++)
            {
                Data data = measuredData.Content[i];
                // Each coordinate is bounded to ±10000, so values far outside an axis range still
                // give limited positions after scaling. Using 1 minus the vertical value puts
                // larger values nearer the top edge once draw applies its transform.
                float x = (float)Utility.limit(axisSet.Horizontal.scaleData(data), 10000, -10000);
                float y = (float)Utility.limit(1 - axisVertical.scaleData(data), 10000, -10000);
                localPoints[i] = new PointF(x, y);
            }
            return localPoints;
        }

    }

    /// <summary>
    /// Thrown by the DataPlot constructor for an empty measurement or for one its axis set does not
    /// accept.
    /// </summary>
    public class DataPlotException : Exception
    {
        public DataPlotException()
            : base("Some of plots of data cannot be displayed in the current setting.")
        {

        }
    }
}
