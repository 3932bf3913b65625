/*
 * Crosshair cursor that stores its position as fractions of the plot rectangle and draws a
 * full-height line and a full-width line through that point. A NaN coordinate hides the cursor,
 * and a new cursor starts hidden.
 */
using System.Drawing;

namespace GraphLib
{
    public class HairLineCursor : Cursor 
    {
        private PointF point;

        public HairLineCursor() : base()
        {
            this.point = new PointF(float.NaN, float.NaN);
        }

        #region Cursor メンバ

        public void draw(Graphics g, RectangleF rect)
        {
            if (!float.IsNaN(this.point.X) && !float.IsNaN(this.point.Y))
            {
                // Fractions map to pixels: with rect.X 10, width 200 and point.X 0.25, the
                // vertical line falls at x 60.
                PointF location = new PointF(rect.X + rect.Width * this.point.X, rect.Y + rect.Height * this.point.Y);
                using (Pen pen = new Pen(Color.Black, Utility.pixelToMillimeter(g, 1)))
                {
                    g.DrawLine(pen, location.X, rect.Top, location.X, rect.Bottom);
                    g.DrawLine(pen, rect.Left, location.Y, rect.Right, location.Y);
                }
            }
        }

        public PointF Position
        {
            get { return this.point; }
            set { this.point = value; }
        }

        public float X
        {
            get { return this.point.X; }
        }

        public float Y1
        {
            get { return this.point.Y; }
        }

        /// <summary>
        /// Returns the same value as Y1 because a hairline has one vertical position.
        /// </summary>
        public float Y2
        {
            get { return this.point.Y; }
        }

        #endregion
    }
}
