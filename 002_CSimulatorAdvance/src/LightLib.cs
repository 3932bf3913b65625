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
            radioButtonCh1  .Tag = new AnalysisCh1();
            radioButtonCh1Ch2 .Tag = new AnalysisCh1ByCh2();
            radioButtonCh2  .Tag = new AnalysisCh2();
            radioButtonCh2Ch1 .Tag = new AnalysisCh2ByCh1();
            this.dataList.SelectedIndices.Add(0);

            if(CountMeasuredData() >= 2) {
                deleteButton.Enabled = true;
            }
            //highlight selected data
            foreach(MeasuredDataListViewItem item in dataList.Items) {
                if(item.Data.TraceSetting.ShowDataCursor) {
                    item.BackColor = Color.AliceBlue;
                }
            }
            dataList.UpdateControl();
        }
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
            if(((RadioButton)sender).Checked) {
                if(SelectedItem != null) {
                    AnalysisMode mode = (AnalysisMode)((RadioButton)sender).Tag;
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
                        int index = dataList.Items.IndexOf(item);
                        //list updated
                        item.Remove();
                        dataList.RemoveControl(index);
                    }
                }
            }
            if(CountMeasuredData() < 2) {
                deleteButton.Enabled = false;
            }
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
        public MeasuredDataListViewItem(ListView listView, MeasuredData data, int traceIndex) {
            this.listView = listView;
            this.traceIndex = traceIndex;
            this.Tag = data;
            String analysisModeString = (data.Content.IsRawData) ? data.Content.Analysis.ToString() : "";
            if(traceIndex == 0) {
                if(!data.Filename.Equals("")) {
                    FileInfo file = new FileInfo(data.Filename);
                    this.Text = file.Name;
                } else {
                    this.Text = "(device)";
                }
            }

            SubItems[0].Tag = data.Content.Analysis;
            SubItems.Add(analysisModeString);
            SubItems.Add(data.Content.Count.ToString());
            SubItems.Add((traceIndex + 1).ToString());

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
        private ListView listView;
        private int traceIndex;
    }
    ///
    /// This is the form to allow users to select a graph form to be added to.
    public class TargetSelectForm : System.Windows.Forms.Form {
        private System.ComponentModel.IContainer components;
        ///
        /// Initialize a new instance.
        /// A list of target candidates is given.
        ///  candidates - Target candidates. 
        public TargetSelectForm(Form[] gforms) {
            InitializeComponent();
            targetList.Items.Add("(New graph)");
            foreach(Form form in gforms) {
                GraphForm f = (GraphForm)form;
                targetList.Items.Add(f);
                if(f.IsActive) {
                    targetList.SelectedItem = f;
                }
            }
            showSetting = false;
        }
        private System.Windows.Forms.ListBox targetList;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button showSettingButton;

		#region Component Designer generated code
		private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TargetSelectForm));
            this.targetList = new System.Windows.Forms.ListBox();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.showSettingButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // targetList
            // 
            this.targetList.ItemHeight = 12;
            this.targetList.Location = new System.Drawing.Point(12, 12);
            this.targetList.Name = "targetList";
            this.targetList.Size = new System.Drawing.Size(145, 100);
            this.targetList.TabIndex = 0;
            this.targetList.SelectedIndexChanged += new System.EventHandler(this.targetList_SelectedIndexChanged);
            // 
            // okButton
            // 
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(163, 30);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(78, 23);
            this.okButton.TabIndex = 1;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(163, 87);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(78, 25);
            this.cancelButton.TabIndex = 2;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // showSettingButton
            // 
            this.showSettingButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.showSettingButton.Location = new System.Drawing.Point(163, 59);
            this.showSettingButton.Name = "showSettingButton";
            this.showSettingButton.Size = new System.Drawing.Size(78, 22);
            this.showSettingButton.TabIndex = 3;
            this.showSettingButton.Text = "Setting";
            this.showSettingButton.UseVisualStyleBackColor = true;
            this.showSettingButton.Click += new System.EventHandler(this.showSettingButton_Click);
            // 
            // TargetSelectForm
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(245, 124);
            this.Controls.Add(this.showSettingButton);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.targetList);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TargetSelectForm";
            this.Text = "Target select";
            this.ResumeLayout(false);

		}
		#endregion
        private void targetList_SelectedIndexChanged(object sender, EventArgs e) {
            if(targetList.SelectedIndex == 0) {
                okButton.Click += new EventHandler(showSettingButton_Click);
            } else {
                okButton.Click -= new EventHandler(showSettingButton_Click);
            }
        }
        private void showSettingButton_Click(object sender, EventArgs e) {
            showSetting = true;
            Close();
        }

        ///
        /// Selected target, or null otherwise.
        public GraphForm Target {
            get {
                if(targetList.SelectedItem is GraphForm) {
                    return (GraphForm)targetList.SelectedItem;
                }
                return null;
            }
        }
        ///
        /// If show setting button pressed TRUE, otherwise FALSE.
        public bool ShowSetting {
            get {
                return showSetting;
            }
        }

        private bool showSetting;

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
    }
}
