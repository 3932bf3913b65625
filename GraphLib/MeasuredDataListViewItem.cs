/*
 * Shows one trace of a MeasuredData as a ListView row. The constructor fills the subitems in a
 * fixed order: name, analysis mode, point count, trace number, then a colour swatch and a width
 * for each of the two trace lines. The string indexer finds a column's index by key and uses the
 * subitem at that same index, so the owning ListView's columns must be in the same order as these
 * subitems. apply() copies the analysis mode kept in the first subitem's Tag back into the data.
 */
namespace GraphLib {
    using System;
    using System.Windows.Forms;
    using System.IO;
    ///
    /// List item which has subitems.
    /// Every time when item.Text is changed, we gotta update control color and it's so annoying, so 
    /// we implemente subitem handling mechanism.
    /// You can access following items:
    ///  "analysisMode" : TR-5851 machine parameter
    ///  "filename" : filename
    ///  "visible" : visible or not
    ///  "color" : trace color
    ///  "width" : trace width
    ///  "order" : order
    public class MeasuredDataListViewItem 
		: ListViewItem {
        /// <summary>
        /// Only trace 0 gets a name in the first column, so further traces of the same data show an
        /// empty name cell. An empty Filename is shown as "(device)".
        /// </summary>
        public MeasuredDataListViewItem(ListView listView, MeasuredData data, int traceIndex) {
            this.listView = listView;
            this.traceIndex = traceIndex;
            this.Tag = data;
            // The mode text is shown only for raw data; other content gets an empty cell, though
            // its Analysis is still stored in the first Tag.
            String analysisModeString = (data.Content.IsRawData) ? data.Content.Analysis.ToString() : "";
            if(traceIndex == 0) {
                if(!data.Filename.Equals("")) {
                    FileInfo file = new FileInfo(data.Filename);
                    this.Text = file.Name;
                } else {
                    this.Text = "(device)";
                }
            }

            // The first subitem's Tag holds the analysis mode object, which apply() later reads
            // back and casts to AnalysisMode.
            SubItems[0].Tag = data.Content.Analysis;
            SubItems.Add(analysisModeString);
            SubItems.Add(data.Content.Count.ToString());
            // Trace numbers are shown 1-based, so traceIndex 0 appears as "1".
            SubItems.Add((traceIndex + 1).ToString());

            // Fore and back colours are the same, so the cell reads as a solid block of the trace
            // colour.
            ListViewSubItem item1 = new ListViewSubItem();
            item1.BackColor = data.TraceSetting.Color1;
            item1.ForeColor = data.TraceSetting.Color1;
            SubItems.Add(item1);
            SubItems.Add(data.TraceSetting.Width1.ToString());

            ListViewSubItem item2 = new ListViewSubItem();
            item2.BackColor = data.TraceSetting.Color2;
            item2.ForeColor = data.TraceSetting.Color2;
            SubItems.Add(item2);
            SubItems.Add(data.TraceSetting.Width2.ToString());
        }
        /// <summary>
        /// Throws ArgumentException when no column has this key; the getter returns the stored Tag
        /// object, not the displayed text.
        /// </summary>
        public Object this[String key] {
            get {
                int index = listView.Columns.IndexOfKey(key);
                if(index == -1) {
                    throw new ArgumentException("Column"+key+"does not exist", "key");
                }
                return SubItems[index].Tag;
            }
            set {
                int index = listView.Columns.IndexOfKey(key);
                if(index == -1) {
                    throw new ArgumentException("Column " + key + " does not exist.", "key");
                }
                SubItems[index].Tag = value;
                // A null value gives an empty cell instead of calling ToString on it.
                if(value != null) {
                    SubItems[index].Text = value.ToString();
                } else {
                    SubItems[index].Text = "";
                }
            }
        }
        ///
        /// Apply contained data to data-properties.
        public void apply() {
            // A mode set through the indexer reaches the data only when this runs.
            MeasuredData data = (MeasuredData)this.Tag;
            data.Content.Analysis = (AnalysisMode)SubItems[0].Tag;
        }
        ///
        /// Contained measured data.
        public MeasuredData Data {
            get { 
                return (MeasuredData)this.Tag;
            }
        }
        public int TraceIndex {
            get {
                return traceIndex;
            }
            set {
                traceIndex = value;
            }
        }
        /// <summary>
        /// The owning ListView, used only to turn column keys into subitem indices.
        /// </summary>
        private ListView listView;
        private int traceIndex;
    }
}
