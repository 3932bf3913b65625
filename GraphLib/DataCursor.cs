/*
 * Keeps a cursor that snaps to the sampled points of a DataPlot, stepping through them by index
 * and marking them on the graph. draw records the plot rectangle, and X, Y1, Y2 and GetLocation
 * turn point coordinates into fractions of that rectangle, so draw must run before they give
 * meaningful values. next and prev move the index with wraparound, while the get*Point methods let
 * a caller look one step ahead or back without moving the index.
 */
using System;
using System.Drawing;

namespace GraphLib
{
    public class DataCursor : Cursor 
    {
        private DataPlot dataPlot;
        private int index;
        /// <summary>
        /// Point count is read from the plot once, at construction, and is 0 when there is no plot;
        /// next and prev wrap against this value.
        /// </summary>
        private int count;
        /// <summary>
        /// Rectangle from the most recent draw; the fraction readouts divide by its position and
        /// size.
        /// </summary>
        private RectangleF rect;
        private FontSetting fontSetting;
        private int ch;
        private int series;

        public int Index
        {
            get { return this.index; }
        }

        public DataCursor(DataPlot dataPlot, FontSetting fontSetting, int ch, int series)
        {
            this.dataPlot = dataPlot;
            this.fontSetting = fontSetting;
            if (dataPlot != null)
                this.count = dataPlot.Count;
            else
                this.count = 0;
            this.index = 0;
            this.ch = ch;
            this.series = series;
        }

        #region Cursor メンバ

        public void draw(Graphics g, RectangleF rect) 
        {
            if (dataPlot == null) return;
            this.rect = rect;
            // Marks series 0 and 1 of channel 0 at the current index, and only series 0 gets the
            // frequency label.
            for (int ser = 0; ser < 2; ser++)
            {
                PointF[] points = dataPlot.TransformedPoints(0, ser);
                // A series without transformed points is skipped, so a plot with no second series
                // gets one dot.
                if (points == null) continue;
                PointF location = points[index];
                g.FillEllipse(Brushes.Black, location.X - 3, location.Y - 3, 6, 6);
                if (ser == 0)
                {
                    using (Brush brush = new SolidBrush(fontSetting.Color))
                    {
                        // The label reads the measured data at the same index, so the point arrays
                        // and the content must stay aligned.
                        string text = Utility.formatValueWithPrefix("0.#####", dataPlot.MeasuredData.Content[index].Frequency) + "Hz";
                        g.DrawString(text, fontSetting.Font, brush, location.X + 10, location.Y + 10);
                    }
                }
            }
        }

        /// <summary>
        /// Past the end the index goes to the first point rather than wrapping by remainder: with
        /// count 100, index 98 and delta 5 it becomes 0, not 3.
        /// </summary>
        public void next(int delta)
        {
            index += delta;
            if (index >= count) index = 0;
        }

        /// <summary>
        /// Before the start the index goes to the last point: index 2 with delta 5 becomes count -
        /// 1.
        /// </summary>
        public void prev(int delta)
        {
            index -= delta;
            if (index < 0) index = count - 1;
        }

        /// <summary>
        /// Coordinates are truncated to whole pixels through Point before being returned as a
        /// PointF.
        /// </summary>
        public PointF getCurrentPoint(int ch, int series)
        {
            return new Point((int)dataPlot.TransformedPoints(ch, series)[index].X, (int)dataPlot.TransformedPoints(ch, series)[index].Y);
        }

        /// <summary>
        /// Uses the same wrap rule as next but leaves the index unchanged.
        /// </summary>
        public PointF getNextPoint(int ch, int series, int delta)
        {
            int next = index + delta;
            if (next >= count) next = 0;
            return new Point((int)dataPlot.TransformedPoints(ch, series)[next].X, (int)dataPlot.TransformedPoints(ch, series)[next].Y);
        }

        public PointF getPrevPoint(int ch, int series, int delta)
        {
            int prev = index - delta;
            if (prev < 0) prev = count - 1;
            return new Point((int)dataPlot.TransformedPoints(ch, series)[prev].X, (int)dataPlot.TransformedPoints(ch, series)[prev].Y);
        }

        /// <summary>
        /// Fractions of the drawn rectangle; for series 1, y is NaN when the axis set has no second
        /// vertical axis.
        /// </summary>
        public PointF GetLocation(int ch, int ser)
        {
            PointF[] points = dataPlot.TransformedPoints(ch, ser);
            float x = (points[index].X - rect.X) / rect.Width;
            float y;
            if (ser == 0)
            {
                y = (points[index].Y - rect.Y) / rect.Height;
            }
            else
            {
                if (dataPlot.AxisSet.Vertical2 != null)
                    y = (points[index].Y - rect.Y) / rect.Height;
                else
                    y = float.NaN;
            }
            return new PointF(x, y);
        }

        public float X
        {
            get { return (dataPlot.TransformedPoints(ch, series)[index].X - rect.X) / rect.Width; }
        }

        public float Y1
        {
            get { return (dataPlot.TransformedPoints(ch, series)[index].Y - rect.Y) / rect.Height; }
        }

        /// <summary>
        /// Reads channel 0, series 1 rather than the ch and series given to the constructor, and is
        /// NaN without a second vertical axis.
        /// </summary>
        public float Y2
        {
            get
            {
                if( dataPlot.AxisSet.Vertical2 != null )
                    return (dataPlot.TransformedPoints(0, 1)[index].Y - rect.Y) / rect.Height;
                return float.NaN;
            }
        }

        public DataPlot DataPlot
        {
            get { return this.dataPlot; }
        }

        public int Count
        {
            get { return this.count; }
        }

        #endregion
    }
}
