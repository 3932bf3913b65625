/*
 * A modal dialog that edits which measured data a graph shows, the settings of its horizontal and
 * two vertical axes, and the graph's title, color, size, unit gain and show flags. The constructor
 * places a data panel and three axis panels in the tab pages. It seeds the axes either from a
 * template (new graph) or from the given axis set (open graph), and fills the graph page from the
 * given or a default GraphSetting. Results are assigned only in okButton_Click, so after Cancel
 * AxisSet and Data are null and GraphSetting is whatever was passed in.
 */
namespace Graph
{
    using System;
    using System.Collections;
    using System.Drawing;
    using System.Reflection;
    using System.Windows.Forms;
    using GraphLib;

    /// <summary>
    /// グラフ設定フォームクラス
    /// </summary>
    public class GraphSettingForm : Form, GraphSettingFormInterface
    {
        /// <summary>
        /// 新規グラフの設定フォーム
        /// </summary>
        /// <param name="data">測定データ</param>
        public GraphSettingForm(MeasuredData data)
            : this(new MeasuredData[] { data }, null,
                   data.DisplaySetting != null ? data.DisplaySetting : new AxisSetFGdBP())
        {
        }

        /// <summary>
        /// 開いているグラフの設定フォーム
        /// </summary>
        /// <param name="data">測定データ</param>
        /// <param name="setting">グラフ設定。新規グラフではnull</param>
        /// <param name="axisSet">軸設定</param>
        public GraphSettingForm(MeasuredData[] data, GraphSetting setting, AxisSet axisSet)
        {
            this.InitializeComponent();
            // The field keeps the caller's value, null for a new graph, before the null branch
            // below replaces only the local parameter; okButton_Click relies on that null to
            // decide whether to keep the old fonts.
            this.graphSetting = setting;

            this.dataSettingPanel = new DataSettingPanel(data);
            this.dataSettingPanel.DataChanged += new EventHandler(dataSettingPanel_DataChanged);
            this.dataPage.Controls.Add(this.dataSettingPanel);
            this.horizonPanel = new AxisSettingPanel(Axis.AxisType.Horizon, data);
            this.horizonPage.Controls.Add(this.horizonPanel);
            this.vertical1Panel = new AxisSettingPanel(Axis.AxisType.Vertical1, data);
            this.vertical1Page.Controls.Add(this.vertical1Panel);
            this.vertical2Panel = new AxisSettingPanel(Axis.AxisType.Vertical2, data);
            this.vertical2Page.Controls.Add(this.vertical2Panel);

            this.templateSelect.Items.AddRange(new object[] {
                new AxisSetFGP(), new AxisSetFGdBP(), new AxisSetFAB(),
                new AxisSetPGdB(), new AxisSetAB(), new AxisSetAminusB()});
            // When IndexOf finds no item equal to axisSet it returns -1, which leaves the combo
            // with no selection. This runs before the handler is attached below, so the initial
            // selection does not reapply a template.
            this.templateSelect.SelectedIndex = this.templateSelect.Items.IndexOf(axisSet);
            if (setting == null)
            {
                // A new graph takes its axes from the template, and the graph page is filled from
                // a default: white, 180 x 110, the form's font and color for the title, and
                // default show flags.
                applyTemplate(axisSet);
                setting = new GraphSetting("", Color.White, 180, 110, null, null, null,
                    new FontSetting(this.Font, this.ForeColor), null, new GraphSetting.ShowSetting(), false);
            }
            else
            {
                // An open graph keeps its current axes as they are instead of resetting them to
                // the template.
                this.horizonPanel.Axis = axisSet.Horizontal;
                this.vertical1Panel.Axis = axisSet.Vertical1;
                this.vertical2Panel.Axis = axisSet.Vertical2;
            }
            // Attached only after the initial selection, so only user changes overwrite the axis
            // panels.
            this.templateSelect.SelectedIndexChanged += new EventHandler(templateSelect_SelectedIndexChanged);

            this.titleText.Text = setting.Title;
            this.titleFont = setting.TitleFont;
            this.colorButton.BackColor = setting.Color;
            this.widthValue.Value = setting.Width;
            this.heightValue.Value = setting.Height;
            this.unitGainCheckBox.Checked = setting.IsUnitGain;
            // Adds one check item per public property of ShowSetting, named after the property and
            // checked by its value. The cast requires every such property to be bool, and
            // okButton_Click finds the items again by these names.
            foreach (PropertyInfo item in typeof(GraphSetting.ShowSetting).GetProperties())
            {
                this.showSettingList.Items.Add(item.Name, (bool)item.GetValue(setting.getShowSetting(), null));
            }
        }

        /// <summary>
        /// 設定した軸
        /// </summary>
        public AxisSet AxisSet
        {
            get { return this.axisSet; }
        }

        /// <summary>
        /// 設定した測定データ
        /// </summary>
        public MeasuredData[] Data
        {
            get { return this.data; }
        }

        /// <summary>
        /// 設定したグラフ設定
        /// </summary>
        public GraphSetting GraphSetting
        {
            get { return this.graphSetting; }
        }

        /// <summary>
        /// テンプレートの軸を各軸の設定に反映します。
        /// </summary>
        /// <param name="template">軸セットのテンプレート</param>
        private void applyTemplate(AxisSet template)
        {
            this.horizonPanel.applyTemplate(template.Horizontal);
            this.vertical1Panel.applyTemplate(template.Vertical1);
            this.vertical2Panel.applyTemplate(template.Vertical2);
        }

        /// <summary>
        /// テンプレートの変更イベント
        /// </summary>
        private void templateSelect_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedItem is null when the combo has no selection, as happens when the initial
            // axis set matched no template.
            if (this.templateSelect.SelectedItem != null)
            {
                applyTemplate((AxisSet)this.templateSelect.SelectedItem);
            }
        }

        /// <summary>
        /// 測定データの削除イベント。残りの測定データを各軸に渡します。
        /// </summary>
        private void dataSettingPanel_DataChanged(object sender, EventArgs e)
        {
            // All three axis panels receive the same remaining array, so their choices only offer
            // data still in the graph.
            MeasuredData[] data = this.dataSettingPanel.Data;
            this.horizonPanel.Data = data;
            this.vertical1Panel.Data = data;
            this.vertical2Panel.Data = data;
        }

        /// <summary>
        /// タイトルのフォントの変更ボタンの押下イベント
        /// </summary>
        private void titleFontButton_Click(object sender, EventArgs e)
        {
            // Utility.FontSelectDialog returns the chosen values under the keys "font" and
            // "color".
            Hashtable ret = Utility.FontSelectDialog(this.titleFont.Font, this.titleFont.Color);
            // Only the form's copy changes; it reaches the graph setting on OK.
            this.titleFont = new FontSetting((Font)ret["font"], (Color)ret["color"]);
        }

        /// <summary>
        /// グラフの色の変更ボタンの押下イベント
        /// </summary>
        private void colorButton_Click(object sender, EventArgs e)
        {
            // The button's back color doubles as the stored graph color and is read back on OK.
            this.colorButton.BackColor = Utility.ColorSelectDialog(this.colorButton.BackColor);
        }

        /// <summary>
        /// OKボタンの押下イベント
        /// </summary>
        private void okButton_Click(object sender, EventArgs e)
        {
            // Must run before Data is read, so the data taken below reflects the operation mode
            // chosen in the panel.
            this.dataSettingPanel.applyOperationMode();
            this.data = this.dataSettingPanel.Data;
            this.axisSet = new AxisSet(this.horizonPanel.Axis, this.vertical1Panel.Axis, this.vertical2Panel.Axis);

            GraphSetting.ShowSetting showSetting = new GraphSetting.ShowSetting();
            foreach (PropertyInfo item in typeof(GraphSetting.ShowSetting).GetProperties())
            {
                // Looks up each check item by property name, mirroring how the constructor added
                // them, and writes its checked state into the new ShowSetting.
                item.SetValue(showSetting, this.showSettingList.GetItemChecked(this.showSettingList.Items.IndexOf(item.Name)), null);
            }
            // Fallback for a new graph: the file name, data title, date and other fonts all use
            // the form's font and fore color, while an open graph keeps its old ones.
            FontSetting font = new FontSetting(this.Font, this.ForeColor);
            GraphSetting old = this.graphSetting;
            // Width and height come from spin boxes limited to 10 through 1000, so the int casts
            // never lose range.
            this.graphSetting = new GraphSetting(this.titleText.Text, this.colorButton.BackColor,
                (int)this.widthValue.Value, (int)this.heightValue.Value,
                old != null ? old.FileNameFont : font, old != null ? old.DataTitleFont : font,
                old != null ? old.DateFont : font, this.titleFont,
                old != null ? old.OtherFont : font, showSetting, this.unitGainCheckBox.Checked);

            // Tells the caller to read AxisSet, Data and GraphSetting; Cancel closes through the
            // designer's DialogResult without assigning them.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。コードを変更しないで、
        /// メソッドの内容をコード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.templateSelect = new System.Windows.Forms.ComboBox();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.dataPage = new System.Windows.Forms.TabPage();
            this.horizonPage = new System.Windows.Forms.TabPage();
            this.vertical1Page = new System.Windows.Forms.TabPage();
            this.vertical2Page = new System.Windows.Forms.TabPage();
            this.graphPage = new System.Windows.Forms.TabPage();
            this.label2 = new System.Windows.Forms.Label();
            this.titleText = new System.Windows.Forms.TextBox();
            this.titleFontButton = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.colorButton = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.widthValue = new System.Windows.Forms.NumericUpDown();
            this.label5 = new System.Windows.Forms.Label();
            this.heightValue = new System.Windows.Forms.NumericUpDown();
            this.unitGainCheckBox = new System.Windows.Forms.CheckBox();
            this.label6 = new System.Windows.Forms.Label();
            this.showSettingList = new System.Windows.Forms.CheckedListBox();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.tabControl.SuspendLayout();
            this.graphPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.widthValue)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.heightValue)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(56, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "Template:";
            // 
            // templateSelect
            // 
            this.templateSelect.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.templateSelect.Location = new System.Drawing.Point(74, 12);
            this.templateSelect.Name = "templateSelect";
            this.templateSelect.Size = new System.Drawing.Size(200, 20);
            this.templateSelect.TabIndex = 1;
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.dataPage);
            this.tabControl.Controls.Add(this.horizonPage);
            this.tabControl.Controls.Add(this.vertical1Page);
            this.tabControl.Controls.Add(this.vertical2Page);
            this.tabControl.Controls.Add(this.graphPage);
            this.tabControl.Location = new System.Drawing.Point(12, 40);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(510, 540);
            this.tabControl.TabIndex = 2;
            // 
            // dataPage
            // 
            this.dataPage.Name = "dataPage";
            this.dataPage.TabIndex = 0;
            this.dataPage.Text = "Data";
            // 
            // horizonPage
            // 
            this.horizonPage.Name = "horizonPage";
            this.horizonPage.TabIndex = 1;
            this.horizonPage.Text = "Horizontal axis";
            // 
            // vertical1Page
            // 
            this.vertical1Page.Name = "vertical1Page";
            this.vertical1Page.TabIndex = 2;
            this.vertical1Page.Text = "Vertical axis 1";
            // 
            // vertical2Page
            // 
            this.vertical2Page.Name = "vertical2Page";
            this.vertical2Page.TabIndex = 3;
            this.vertical2Page.Text = "Vertical axis 2";
            // 
            // graphPage
            // 
            this.graphPage.Controls.Add(this.label2);
            this.graphPage.Controls.Add(this.titleText);
            this.graphPage.Controls.Add(this.titleFontButton);
            this.graphPage.Controls.Add(this.label3);
            this.graphPage.Controls.Add(this.colorButton);
            this.graphPage.Controls.Add(this.label4);
            this.graphPage.Controls.Add(this.widthValue);
            this.graphPage.Controls.Add(this.label5);
            this.graphPage.Controls.Add(this.heightValue);
            this.graphPage.Controls.Add(this.unitGainCheckBox);
            this.graphPage.Controls.Add(this.label6);
            this.graphPage.Controls.Add(this.showSettingList);
            this.graphPage.Name = "graphPage";
            this.graphPage.TabIndex = 4;
            this.graphPage.Text = "Graph";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(16, 19);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(31, 12);
            this.label2.TabIndex = 0;
            this.label2.Text = "Title:";
            // 
            // titleText
            // 
            this.titleText.Location = new System.Drawing.Point(110, 16);
            this.titleText.Name = "titleText";
            this.titleText.Size = new System.Drawing.Size(260, 19);
            this.titleText.TabIndex = 1;
            // 
            // titleFontButton
            // 
            this.titleFontButton.Location = new System.Drawing.Point(380, 14);
            this.titleFontButton.Name = "titleFontButton";
            this.titleFontButton.Size = new System.Drawing.Size(58, 23);
            this.titleFontButton.TabIndex = 2;
            this.titleFontButton.Text = "Font";
            this.titleFontButton.Click += new System.EventHandler(this.titleFontButton_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(16, 51);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(35, 12);
            this.label3.TabIndex = 3;
            this.label3.Text = "Color:";
            // 
            // colorButton
            // 
            this.colorButton.Location = new System.Drawing.Point(110, 46);
            this.colorButton.Name = "colorButton";
            this.colorButton.Size = new System.Drawing.Size(58, 23);
            this.colorButton.TabIndex = 4;
            this.colorButton.Click += new System.EventHandler(this.colorButton_Click);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(16, 83);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(68, 12);
            this.label4.TabIndex = 5;
            this.label4.Text = "Width [mm]:";
            // 
            // widthValue
            // 
            this.widthValue.Location = new System.Drawing.Point(110, 80);
            this.widthValue.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            this.widthValue.Minimum = new decimal(new int[] { 10, 0, 0, 0 });
            this.widthValue.Name = "widthValue";
            this.widthValue.Size = new System.Drawing.Size(58, 19);
            this.widthValue.TabIndex = 6;
            this.widthValue.Value = new decimal(new int[] { 10, 0, 0, 0 });
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(190, 83);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(72, 12);
            this.label5.TabIndex = 7;
            this.label5.Text = "Height [mm]:";
            // 
            // heightValue
            // 
            this.heightValue.Location = new System.Drawing.Point(270, 80);
            this.heightValue.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            this.heightValue.Minimum = new decimal(new int[] { 10, 0, 0, 0 });
            this.heightValue.Name = "heightValue";
            this.heightValue.Size = new System.Drawing.Size(58, 19);
            this.heightValue.TabIndex = 8;
            this.heightValue.Value = new decimal(new int[] { 10, 0, 0, 0 });
            // 
            // unitGainCheckBox
            // 
            this.unitGainCheckBox.AutoSize = true;
            this.unitGainCheckBox.Location = new System.Drawing.Point(18, 112);
            this.unitGainCheckBox.Name = "unitGainCheckBox";
            this.unitGainCheckBox.Size = new System.Drawing.Size(72, 16);
            this.unitGainCheckBox.TabIndex = 9;
            this.unitGainCheckBox.Text = "Unit gain";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(16, 142);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(34, 12);
            this.label6.TabIndex = 10;
            this.label6.Text = "Show:";
            // 
            // showSettingList
            // 
            this.showSettingList.CheckOnClick = true;
            this.showSettingList.Location = new System.Drawing.Point(110, 142);
            this.showSettingList.Name = "showSettingList";
            this.showSettingList.Size = new System.Drawing.Size(260, 340);
            this.showSettingList.TabIndex = 11;
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(366, 590);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 3;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(447, 590);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 4;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // GraphSettingForm
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(534, 625);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.templateSelect);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GraphSettingForm";
            this.Text = "Graph setting";
            this.tabControl.ResumeLayout(false);
            this.graphPage.ResumeLayout(false);
            this.graphPage.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.widthValue)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.heightValue)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private Label label1;
        private ComboBox templateSelect;
        private TabControl tabControl;
        private TabPage dataPage;
        private TabPage horizonPage;
        private TabPage vertical1Page;
        private TabPage vertical2Page;
        private TabPage graphPage;
        private Label label2;
        private TextBox titleText;
        private Button titleFontButton;
        private Label label3;
        private Button colorButton;
        private Label label4;
        private NumericUpDown widthValue;
        private Label label5;
        private NumericUpDown heightValue;
        private CheckBox unitGainCheckBox;
        private Label label6;
        private CheckedListBox showSettingList;
        private Button okButton;
        private Button cancelButton;

        private DataSettingPanel dataSettingPanel;
        private AxisSettingPanel horizonPanel;
        private AxisSettingPanel vertical1Panel;
        private AxisSettingPanel vertical2Panel;
        /// <summary>
        /// Working copy of the title font, replaced by each font dialog and stored only on OK.
        /// </summary>
        private FontSetting titleFont;
        /// <summary>
        /// Null until OK is pressed.
        /// </summary>
        private MeasuredData[] data;
        private AxisSet axisSet;
        private GraphSetting graphSetting;
    }
}
