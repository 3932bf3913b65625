/*
 * Event data pairing a status text with a float progress degree, both read-only after
 * construction.
 */
using System;

namespace GraphLib
{
    public class ProgressEventArgs : EventArgs
    {
        public readonly float degree;
        public readonly string status;

        public ProgressEventArgs(string status, float degree)
        {
            this.degree = degree;
            this.status = status;
        }
    }
}
