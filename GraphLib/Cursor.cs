/*
 * Contract shared by graph cursors for drawing into the plot rectangle and reporting a position,
 * plus the choice of cursor mode.
 */
using System.Drawing;

namespace GraphLib
{
    public interface Cursor
    {
        void draw(Graphics g, RectangleF rect);
        float X { get;}
        float Y1 { get;}
        float Y2 { get;}
    }

    public enum CursorMode
    {
        None, Hair, Data
    }
}
