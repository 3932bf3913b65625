/*
 * Shows a list of measured data entries, lets the user set the analysis mode of a selected
 * raw-data entry with four radio buttons, and deletes every row of a dataset with the delete
 * button. The constructor adds one row per input, tags each radio button with an AnalysisMode
 * instance and wires the selection and mode handlers. Selecting a row recolors the rows and checks
 * the button whose tag equals the mode stored on that row. Checking a button writes its mode back
 * onto the row. A deletion raises DataChanged, and the owner can then read the remaining entries
 * through Data.
 */
namespace GraphLib {
    using System;
    using System.Windows.Forms;
    using System.ComponentModel;
    using System.Drawing;
    using System.Collections;
	using System.Runtime.CompilerServices;
	using System.IO;

    /// <summary>
    /// Summary description for DataSettingPanel.
    /// </summary>
    public class DataSettingPanel : System.Windows.Forms.UserControl {
        /// <summary>
        /// Raised only from the delete button handler, after rows are removed.
        /// </summary>
        public event EventHandler DataChanged;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox analysisModeGroup;
        private System.Windows.Forms.RadioButton radioButtonCh2;
        private System.Windows.Forms.RadioButton radioButtonCh1;
        private System.Windows.Forms.RadioButton radioButtonCh2Ch1;
        private System.Windows.Forms.RadioButton radioButtonCh1Ch2;
        private System.Windows.Forms.Button deleteButton;
        private DataSettingListView dataList;
        private System.Windows.Forms.ColumnHeader columnFilename;
        private System.Windows.Forms.ColumnHeader columnAnalysisMode;
        private System.Windows.Forms.ColumnHeader columnDataCount;
        private System.Windows.Forms.ColumnHeader columnNo;
        private System.Windows.Forms.ColumnHeader columnPlot;
        private System.Windows.Forms.ColumnHeader columnColor1;
        private System.Windows.Forms.ColumnHeader columnWidth1;
        private System.Windows.Forms.ColumnHeader columnColor2;
        private System.Windows.Forms.ColumnHeader columnWidth2;

        public DataSettingPanel(MeasuredData[] measuredData) {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            foreach(MeasuredData data in measuredData) {
                dataList.Items.Add(new MeasuredDataListViewItem(dataList, data, 0));
            }
            dataList.SelectedIndexChanged += new EventHandler(dataList_SelectedIndexChanged);
            radioButtonCh1  .CheckedChanged += new EventHandler(analysisModeChanged);
            radioButtonCh2  .CheckedChanged += new EventHandler(analysisModeChanged);
            radioButtonCh1Ch2 .CheckedChanged += new EventHandler(analysisModeChanged);
            radioButtonCh2Ch1 .CheckedChanged += new EventHandler(analysisModeChanged);
            // The selection handler finds the button for a row by calling Equals between these
            // tags and the row's stored mode, so it relies on how AnalysisMode defines Equals.
            radioButtonCh1  .Tag = new AnalysisCh1();
            radioButtonCh1Ch2 .Tag = new AnalysisCh1ByCh2();
            radioButtonCh2  .Tag = new AnalysisCh2();
            radioButtonCh2Ch1 .Tag = new AnalysisCh2ByCh1();
            this.dataList.SelectedIndices.Add(0);

            // The button is enabled only when there are at least two datasets, so deleting can
            // never empty the panel.
            if(CountMeasuredData() >= 2) {
                deleteButton.Enabled = true;
            }
            //highlight selected data
            foreach(MeasuredDataListViewItem item in dataList.Items) {
                // Rows whose trace shows the data cursor start out highlighted.
                if(item.Data.TraceSetting.ShowDataCursor) {
                    item.BackColor = Color.AliceBlue;
                }
            }
            dataList.UpdateControl();
        }
        /// <summary>
        /// Counts runs of adjacent rows that hold the same MeasuredData reference. For example,
        /// rows A, A, B count as 2, but rows A, B, A count as 3.
        /// </summary>
        private int CountMeasuredData() {
            MeasuredData lastData = null;
            int count = 0;
            foreach(MeasuredDataListViewItem item in dataList.Items) {
                if(lastData != item.Data) {
                    ++count;
                    lastData = item.Data;
                }
            }
            return count;
        }
        private void analysisModeChanged(Object sender, EventArgs e) {
            // CheckedChanged fires both on the button being cleared and on the one being set, so
            // only the newly checked button is handled.
            if(((RadioButton)sender).Checked) {
                // Nothing is stored when zero or several rows are selected.
                if(SelectedItem != null) {
                    AnalysisMode mode = (AnalysisMode)((RadioButton)sender).Tag;
                    // The mode object goes on the first subitem's tag, which the selection handler
                    // reads back. Its name goes in the Analysis mode column.
                    SelectedItem.SubItems[0].Tag = mode;
                    SelectedItem.SubItems[1].Text = mode.ToString();
                }
            }
        }
        private void dataList_SelectedIndexChanged(Object sender, EventArgs e) {
            //highlight selected item
            foreach(MeasuredDataListViewItem item in dataList.Items) {
                item.BackColor = Color.White;
            }
            foreach(MeasuredDataListViewItem item in dataList.SelectedItems) {
                item.BackColor = Color.AliceBlue;
            }
            //change analysis mode button
            if(SelectedItem != null) {
                MeasuredDataListViewItem item = SelectedItem;
                MeasuredData data = (MeasuredData)item.Tag;
                // Only raw data can change analysis mode. For other data the group is disabled and
                // every button is cleared, so no stale mode is shown.
                if(data.Content.IsRawData) {
                    analysisModeGroup.Enabled = true;
                    object tag = SelectedItem.SubItems[0].Tag;
                    foreach(RadioButton button in analysisModeGroup.Controls) {
                        if(button.Tag.Equals(tag)) {
                            button.Checked = true;
                        }
                    }
                } else {
                    analysisModeGroup.Enabled = false;
                    foreach(RadioButton button in analysisModeGroup.Controls) {
                        button.Checked = false;
                    }
                }
            }
        }
        /// <summary>
        /// Measured data which contained in this panel.
        /// If user pushed delete button, it's not contained.
        /// </summary>
        public MeasuredData[] Data {
            get {
                ArrayList dataList = new ArrayList();
                foreach(MeasuredDataListViewItem item in this.dataList.Items) {
                    // Rows with empty text are left out of the result.
                    if(item.Text != "") {
                        dataList.Add(item.Data);
                    }
                }
                return (MeasuredData[])dataList.ToArray(typeof(MeasuredData));
            }
        }
        /// <summary>
        /// そのペインに属している測定データにメニューの選択状態を
        /// 反映させる。
        /// </summary>
        public void applyOperationMode() {
            // The list's own settings are applied before those of each row.
            dataList.Apply();
            foreach(MeasuredDataListViewItem item in dataList.Items) {
                item.apply();
            }
        }
        private void deleteButton_Click(object sender, System.EventArgs e) {
            if(SelectedItem != null) {
                MeasuredData data = SelectedItem.Data;
                foreach(MeasuredDataListViewItem item in this.dataList.Items) {
                    if(item.Data == data) {
                        // The index is taken before Remove, because the row can no longer be found
                        // in the list afterward.
                        int index = dataList.Items.IndexOf(item);
                        //list updated
                        item.Remove();
                        dataList.RemoveControl(index);
                    }
                }
            }
            // Recounting after removal disables the button once only one dataset is left.
            if(CountMeasuredData() < 2) {
                deleteButton.Enabled = false;
            }
            // The event is raised even when no single row was selected and nothing was removed.
            if(DataChanged != null) {
                DataChanged(this, new EventArgs());
            }
            dataList.UpdateControl();
        }
        /// <summary>
        /// Get selected Item.
        /// </summary>
        private MeasuredDataListViewItem SelectedItem {
            get {
                // Any selection other than exactly one row yields null, so the handlers ignore
                // multi-selection.
                if(dataList.SelectedItems.Count == 1) {
                    return (MeasuredDataListViewItem)dataList.SelectedItems[0];
                }
                return null;
            }
        }

        #region Component Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing ) {
            if( disposing ) {
                if(components != null) {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
		/// <summary>
		/// Builds the layout. CH1/CH2 starts checked, delete starts disabled, and the list view
		/// receives the components container.
		/// </summary>
		private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.analysisModeGroup = new System.Windows.Forms.GroupBox();
            this.radioButtonCh2 = new System.Windows.Forms.RadioButton();
            this.radioButtonCh1 = new System.Windows.Forms.RadioButton();
            this.radioButtonCh2Ch1 = new System.Windows.Forms.RadioButton();
            this.radioButtonCh1Ch2 = new System.Windows.Forms.RadioButton();
            this.deleteButton = new System.Windows.Forms.Button();
            this.dataList = new GraphLib.DataSettingListView(components);
            this.columnFilename = new System.Windows.Forms.ColumnHeader();
            this.columnAnalysisMode = new System.Windows.Forms.ColumnHeader();
            this.columnDataCount = new System.Windows.Forms.ColumnHeader();
            this.columnNo = new System.Windows.Forms.ColumnHeader();
            this.columnPlot = new System.Windows.Forms.ColumnHeader();
            this.columnColor1 = new System.Windows.Forms.ColumnHeader();
            this.columnWidth1 = new System.Windows.Forms.ColumnHeader();
            this.columnColor2 = new System.Windows.Forms.ColumnHeader();
            this.columnWidth2 = new System.Windows.Forms.ColumnHeader();
            this.analysisModeGroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // analysisModeGroup
            // 
            this.analysisModeGroup.Controls.Add(this.radioButtonCh2);
            this.analysisModeGroup.Controls.Add(this.radioButtonCh1);
            this.analysisModeGroup.Controls.Add(this.radioButtonCh2Ch1);
            this.analysisModeGroup.Controls.Add(this.radioButtonCh1Ch2);
            this.analysisModeGroup.Location = new System.Drawing.Point(13, 234);
            this.analysisModeGroup.Name = "analysisModeGroup";
            this.analysisModeGroup.Size = new System.Drawing.Size(240, 86);
            this.analysisModeGroup.TabIndex = 2;
            this.analysisModeGroup.TabStop = false;
            this.analysisModeGroup.Text = "Analysis mode";
            // 
            // radioButtonCh2
            // 
            this.radioButtonCh2.Location = new System.Drawing.Point(136, 46);
            this.radioButtonCh2.Name = "radioButtonCh2";
            this.radioButtonCh2.Size = new System.Drawing.Size(96, 24);
            this.radioButtonCh2.TabIndex = 6;
            this.radioButtonCh2.Text = "CH2";
            // 
            // radioButtonCh1
            // 
            this.radioButtonCh1.Location = new System.Drawing.Point(24, 46);
            this.radioButtonCh1.Name = "radioButtonCh1";
            this.radioButtonCh1.Size = new System.Drawing.Size(96, 24);
            this.radioButtonCh1.TabIndex = 5;
            this.radioButtonCh1.Text = "CH1";
            // 
            // radioButtonCh2Ch1
            // 
            this.radioButtonCh2Ch1.Location = new System.Drawing.Point(136, 16);
            this.radioButtonCh2Ch1.Name = "radioButtonCh2Ch1";
            this.radioButtonCh2Ch1.Size = new System.Drawing.Size(80, 24);
            this.radioButtonCh2Ch1.TabIndex = 4;
            this.radioButtonCh2Ch1.Text = "CH2/CH1";
            // 
            // radioButtonCh1Ch2
            // 
            this.radioButtonCh1Ch2.Checked = true;
            this.radioButtonCh1Ch2.Location = new System.Drawing.Point(24, 16);
            this.radioButtonCh1Ch2.Name = "radioButtonCh1Ch2";
            this.radioButtonCh1Ch2.Size = new System.Drawing.Size(96, 24);
            this.radioButtonCh1Ch2.TabIndex = 3;
            this.radioButtonCh1Ch2.TabStop = true;
            this.radioButtonCh1Ch2.Text = "CH1/CH2";
            // 
            // deleteButton
            // 
            this.deleteButton.Enabled = false;
            this.deleteButton.Location = new System.Drawing.Point(272, 247);
            this.deleteButton.Name = "deleteButton";
            this.deleteButton.Size = new System.Drawing.Size(67, 27);
            this.deleteButton.TabIndex = 7;
            this.deleteButton.Text = "Delete";
            this.deleteButton.UseVisualStyleBackColor = true;
            this.deleteButton.Click += new System.EventHandler(this.deleteButton_Click);
            // 
            // dataList
            // 
            this.dataList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnFilename,
            this.columnAnalysisMode,
            this.columnDataCount,
            this.columnNo,
            this.columnPlot,
            this.columnColor1,
            this.columnWidth1,
            this.columnColor2,
            this.columnWidth2});
            this.dataList.Location = new System.Drawing.Point(12, 3);
            this.dataList.Name = "dataList";
            this.dataList.Size = new System.Drawing.Size(435, 225);
            this.dataList.TabIndex = 1;
            this.dataList.UseCompatibleStateImageBehavior = false;
            this.dataList.View = System.Windows.Forms.View.Details;
            // 
            // columnFilename
            // 
            this.columnFilename.Text = "File name";
            this.columnFilename.Width = 73;
            // 
            // columnAnalysisMode
            // 
            this.columnAnalysisMode.Text = "Analysis mode";
            this.columnAnalysisMode.Width = 89;
            // 
            // columnDataCount
            // 
            this.columnDataCount.Text = "Data count";
            this.columnDataCount.Width = 69;
            // 
            // columnNo
            // 
            this.columnNo.Text = "No";
            this.columnNo.Width = 28;
            // 
            // columnPlot
            // 
            this.columnPlot.Text = "Plot";
            this.columnPlot.Width = 34;
            // 
            // columnColor1
            // 
            this.columnColor1.Text = "C1";
            this.columnColor1.Width = 31;
            // 
            // columnWidth1
            // 
            this.columnWidth1.Text = "W1";
            this.columnWidth1.Width = 31;
            // 
            // columnColor2
            // 
            this.columnColor2.Text = "C2";
            this.columnColor2.Width = 31;
            // 
            // columnWidth2
            // 
            this.columnWidth2.Text = "W2";
            this.columnWidth2.Width = 30;
            // 
            // DataSettingPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dataList);
            this.Controls.Add(this.deleteButton);
            this.Controls.Add(this.analysisModeGroup);
            this.Name = "DataSettingPanel";
            this.Size = new System.Drawing.Size(491, 450);
            this.analysisModeGroup.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion
	}
}
