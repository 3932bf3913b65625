/*
 * Moves a DataCursor toward a pointer position during a drag by walking its index to the nearby
 * sampled point closest to that position. dragStart fixes the cursor, channel, series and step
 * size, moveTo runs for each new position, and dragEnd detaches the cursor so later moves do
 * nothing.
 */
using System;
using System.Drawing;

namespace GraphLib
{
    class DataCursorDragger
    {
        private DataCursor dataCursor;
        public int channel;
        public int series;
        public int delta;

        public DataCursorDragger()
        {
            this.dataCursor = null;
        }

        public void dragStart(DataCursor dataCursor, int channel, int series)
        {
            this.dataCursor = dataCursor;
            this.channel = channel;
            this.series = series;
            // The step is one fiftieth of the point count with a minimum of 1: 120 points give 2,
            // and 30 points give 1.
            this.delta = dataCursor.Count / 50;
            if (this.delta == 0) this.delta = 1;
        }

        public void moveTo(PointF location)
        {
            if (dataCursor == null) return;
            float d0 = Utility.distance(location, dataCursor.getCurrentPoint(channel, series));
            float d1 = Utility.distance(location, dataCursor.getNextPoint(channel, series, delta));
            float d2 = Utility.distance(location, dataCursor.getPrevPoint(channel, series, delta));

            // Each pass steps toward the closer neighbour and reuses the distances already known,
            // stopping at a local minimum; a tie with the current point also stops the walk.
            while (true)
            {
                float d = Math.Min(d0, Math.Min(d1, d2));
                if (d == d0) return;
                else if (d == d2)
                {
                    dataCursor.prev(delta);
                    d1 = d0;
                    d0 = d2;
                    d2 = Utility.distance(location, dataCursor.getPrevPoint(channel, series, delta));
                }
                else
                {
                    dataCursor.next(delta);
                    d2 = d0;
                    d0 = d1;
                    d1 = Utility.distance(location, dataCursor.getNextPoint(channel, series, delta));
                }
            }
        }

        public void dragEnd()
        {
            dataCursor = null;
        }
    }
}
