/*
 * List of measured contents whose data count comes from its first entry.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace GraphLib
{
    public class MeasuredDataContentCollection : List<MeasuredDataContent>
    {
        public MeasuredDataContentCollection() 
            : base() { }

        public int GetDataCount() 
        {
            // Any exception, such as indexing an empty list, makes the count 0.
            try
            {
                return this[0].Count;
            }
            catch (Exception)
            {
                return 0;
            }
        }
    }
}
