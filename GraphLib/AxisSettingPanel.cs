/*
 * A WinForms user control that edits one axis of a graph. The constructor fills the data-type list
 * allowed for the axis kind, tags each scale radio button with a Scale object and sets per-axis
 * defaults. Choosing a data type or scale, or replacing the data, runs updateMaxMin, which refills
 * the max, min and step boxes whose automatic checkbox is ticked. The Axis setter copies a stored
 * axis into the controls and then calls applyTemplate to reselect its data type and scale. The
 * Axis getter reads everything back into a new Axis, using defaults wherever a text box fails to
 * parse.
 */
namespace GraphLib {
	using System;
	using System.Drawing;
	using System.Collections;
	using System.ComponentModel;
	using System.Text;
	using System.Windows.Forms;

	/// <summary>
	/// Summary description for AxisSettingPanel.
	/// </summary>
	public class AxisSettingPanel : System.Windows.Forms.UserControl {
		private System.Windows.Forms.GroupBox groupBox13;
		private System.Windows.Forms.CheckBox useAutoStep;
		private System.Windows.Forms.CheckBox useDataMin;
		private System.Windows.Forms.CheckBox useDataMax;
		private System.Windows.Forms.TextBox stepValue;
		private System.Windows.Forms.TextBox minValue;
		private System.Windows.Forms.TextBox maxValue;
		private System.Windows.Forms.Label stepLabel;
		private System.Windows.Forms.Label label22;
		private System.Windows.Forms.Label label23;
		private System.Windows.Forms.Button scaleFontButton;
		private System.Windows.Forms.GroupBox groupBox11;
		private System.Windows.Forms.TextBox scaleFontText;
		private System.Windows.Forms.Button captionFontButton;
		private System.Windows.Forms.TextBox captionFontText;
		private System.Windows.Forms.Label label17;
		private System.Windows.Forms.Label label18;
		private System.Windows.Forms.Label label24;
		private System.Windows.Forms.RadioButton scaleDecibelButton;
		private System.Windows.Forms.RadioButton scaleLogButton;
		private System.Windows.Forms.RadioButton scaleLinearButton;
		private System.Windows.Forms.GroupBox scaleGroup;
		private System.Windows.Forms.ComboBox dataSelect;
		private System.Windows.Forms.CheckBox useDefaultCaptionCheckBox;
		private System.Windows.Forms.Label label27;
		private System.Windows.Forms.GroupBox groupBox12;
		private System.Windows.Forms.NumericUpDown marginRightBottom;
		private System.Windows.Forms.Label marginRightBottomLabel;
		private System.Windows.Forms.NumericUpDown marginTopLeft;
		private System.Windows.Forms.Label marginTopLeftLabel;
		private System.Windows.Forms.TextBox captionText;
		private System.Windows.Forms.GroupBox gridGroupBox;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.NumericUpDown gridLineWidth;
		private System.Windows.Forms.Button gridColorSelectButton;
		private System.Windows.Forms.CheckBox showGridCheckBox;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.TextBox formatText;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label formatExampleLabel;
		private System.Windows.Forms.Button plotColorSelectButton;
		private System.Windows.Forms.NumericUpDown plotLineWidth;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.GroupBox plotGroupBox;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		
		/// <summary>
		/// InitializeComponent must run first so the controls exist. Both fields are assigned
		/// before SelectedIndex is set at the end, because that assignment raises
		/// SelectedIndexChanged, which runs updateMaxMin and reads measuredData.
		/// </summary>
		public AxisSettingPanel(Axis.AxisType axisType, MeasuredData[] measuredData) {
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			//
			// members
			//
			this.axisType = axisType;
			this.measuredData = measuredData;

			//
			// data type select
			//
			switch(axisType) {
				// The item lists differ per axis kind. Vertical2 starts with the plain string
				// "None", which the DataType property maps to null, so the Axis getter returns
				// null for that choice.
				case GraphLib.Axis.AxisType.Horizon:
					dataSelect.Items.Add(new DataTypeFrequency());
					dataSelect.Items.Add(new DataTypeGainRealPart());
					dataSelect.Items.Add(new DataTypePhase());
					break;
				case GraphLib.Axis.AxisType.Vertical1:
					dataSelect.Items.Add(new DataTypeGain());
					dataSelect.Items.Add(new DataTypeGainRealPart());
					dataSelect.Items.Add(new DataTypeGainRealPartNegative());
					dataSelect.Items.Add(new DataTypeGainImaginaryPart());
					dataSelect.Items.Add(new DataTypeGainImaginaryPartNegative());
					dataSelect.Items.Add(new DataTypePhase());
					break;
				case GraphLib.Axis.AxisType.Vertical2:
					dataSelect.Items.Add("None");
					dataSelect.Items.Add(new DataTypeGainRealPart());
					dataSelect.Items.Add(new DataTypeGainImaginaryPart());
					dataSelect.Items.Add(new DataTypeGainImaginaryPartNegative());
					dataSelect.Items.Add(new DataTypePhase());
					break;
			}

			// The Scale property and applyTemplate find the checked scale through these Tags. The
			// Axis getter sets UseAutoStep and Step on this same tagged object each time it runs.
			scaleLinearButton.Tag = new ScaleLinear();
			scaleLogButton.Tag = new ScaleLog();
			scaleDecibelButton.Tag = new ScaleDecibel();

			// The grid group is stretched to span from the plot group's left edge to its own right
			// edge, then moved into the plot group's place. With the designer layout, plot left is
			// 138 and grid right is 272 + 128 = 400, so the width becomes 262.
			plotGroupBox.Visible = false;

			gridGroupBox.Width = gridGroupBox.Right - plotGroupBox.Left;
			gridGroupBox.Location = plotGroupBox.Location;

			// Each axis kind gets its own default plot and font colour. Only the horizontal axis
			// shows the grid by default.
			switch(this.axisType) {
				case Axis.AxisType.Horizon:
					plotColorSelectButton.BackColor = Color.Black;
					captionFontText.ForeColor = Color.Black;
					scaleFontText.ForeColor = Color.Black;
					showGridCheckBox.Checked = true;
					break;
				case Axis.AxisType.Vertical1:
					plotColorSelectButton.BackColor = Color.Red;
					captionFontText.ForeColor = Color.Red;
					scaleFontText.ForeColor = Color.Red;
					break;
				case Axis.AxisType.Vertical2:
					plotColorSelectButton.BackColor = Color.Blue;
					captionFontText.ForeColor = Color.Blue;
					scaleFontText.ForeColor = Color.Blue;
					break;
			}
			gridColorSelectButton.BackColor = Color.Silver;
			// The two margin boxes mean left/right on the horizontal axis and top/bottom on
			// vertical axes. The Axis getter and setter apply the same mapping.
			if(axisType == Axis.AxisType.Horizon) {
				marginTopLeftLabel.Text = "Left:";
				marginRightBottomLabel.Text = "Right:";
			} else {
				marginTopLeftLabel.Text = "Top:";
				marginRightBottomLabel.Text = "Bottom:";
			}

			// This raises TextChanged, so the example label is filled at once, for instance
			// 123.457 for 123.456789 with a period as the decimal separator.
			formatText.Text = "0.###";

			dataSelect.SelectedIndex = 0;
		}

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

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.groupBox13 = new System.Windows.Forms.GroupBox();
			this.useAutoStep = new System.Windows.Forms.CheckBox();
			this.useDataMin = new System.Windows.Forms.CheckBox();
			this.useDataMax = new System.Windows.Forms.CheckBox();
			this.stepValue = new System.Windows.Forms.TextBox();
			this.minValue = new System.Windows.Forms.TextBox();
			this.maxValue = new System.Windows.Forms.TextBox();
			this.stepLabel = new System.Windows.Forms.Label();
			this.label22 = new System.Windows.Forms.Label();
			this.label23 = new System.Windows.Forms.Label();
			this.scaleFontButton = new System.Windows.Forms.Button();
			this.groupBox11 = new System.Windows.Forms.GroupBox();
			this.scaleFontText = new System.Windows.Forms.TextBox();
			this.captionFontButton = new System.Windows.Forms.Button();
			this.captionFontText = new System.Windows.Forms.TextBox();
			this.label17 = new System.Windows.Forms.Label();
			this.label18 = new System.Windows.Forms.Label();
			this.label24 = new System.Windows.Forms.Label();
			this.scaleDecibelButton = new System.Windows.Forms.RadioButton();
			this.scaleLogButton = new System.Windows.Forms.RadioButton();
			this.scaleLinearButton = new System.Windows.Forms.RadioButton();
			this.scaleGroup = new System.Windows.Forms.GroupBox();
			this.dataSelect = new System.Windows.Forms.ComboBox();
			this.useDefaultCaptionCheckBox = new System.Windows.Forms.CheckBox();
			this.label27 = new System.Windows.Forms.Label();
			this.groupBox12 = new System.Windows.Forms.GroupBox();
			this.marginRightBottom = new System.Windows.Forms.NumericUpDown();
			this.marginRightBottomLabel = new System.Windows.Forms.Label();
			this.marginTopLeft = new System.Windows.Forms.NumericUpDown();
			this.marginTopLeftLabel = new System.Windows.Forms.Label();
			this.captionText = new System.Windows.Forms.TextBox();
			this.gridGroupBox = new System.Windows.Forms.GroupBox();
			this.showGridCheckBox = new System.Windows.Forms.CheckBox();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.gridLineWidth = new System.Windows.Forms.NumericUpDown();
			this.gridColorSelectButton = new System.Windows.Forms.Button();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.formatExampleLabel = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.formatText = new System.Windows.Forms.TextBox();
			this.plotColorSelectButton = new System.Windows.Forms.Button();
			this.plotLineWidth = new System.Windows.Forms.NumericUpDown();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.plotGroupBox = new System.Windows.Forms.GroupBox();
			this.groupBox13.SuspendLayout();
			this.groupBox11.SuspendLayout();
			this.scaleGroup.SuspendLayout();
			this.groupBox12.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.marginRightBottom)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.marginTopLeft)).BeginInit();
			this.gridGroupBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridLineWidth)).BeginInit();
			this.groupBox2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.plotLineWidth)).BeginInit();
			this.plotGroupBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox13
			// 
			this.groupBox13.Controls.Add(this.useAutoStep);
			this.groupBox13.Controls.Add(this.useDataMin);
			this.groupBox13.Controls.Add(this.useDataMax);
			this.groupBox13.Controls.Add(this.stepValue);
			this.groupBox13.Controls.Add(this.minValue);
			this.groupBox13.Controls.Add(this.maxValue);
			this.groupBox13.Controls.Add(this.stepLabel);
			this.groupBox13.Controls.Add(this.label22);
			this.groupBox13.Controls.Add(this.label23);
			this.groupBox13.Location = new System.Drawing.Point(16, 272);
			this.groupBox13.Name = "groupBox13";
			this.groupBox13.Size = new System.Drawing.Size(384, 120);
			this.groupBox13.TabIndex = 19;
			this.groupBox13.TabStop = false;
			this.groupBox13.Text = "Scale option";
			// 
			// useAutoStep
			// 
			this.useAutoStep.Checked = true;
			this.useAutoStep.CheckState = System.Windows.Forms.CheckState.Checked;
			this.useAutoStep.Location = new System.Drawing.Point(184, 80);
			this.useAutoStep.Name = "useAutoStep";
			this.useAutoStep.Size = new System.Drawing.Size(152, 32);
			this.useAutoStep.TabIndex = 25;
			this.useAutoStep.Text = "Auto";
			this.useAutoStep.CheckedChanged += new System.EventHandler(this.useAutoStep_CheckedChanged);
			// 
			// useDataMin
			// 
			this.useDataMin.Checked = true;
			this.useDataMin.CheckState = System.Windows.Forms.CheckState.Checked;
			this.useDataMin.Location = new System.Drawing.Point(184, 48);
			this.useDataMin.Name = "useDataMin";
			this.useDataMin.Size = new System.Drawing.Size(165, 32);
			this.useDataMin.TabIndex = 23;
			this.useDataMin.Text = "Use minimum value of data";
			this.useDataMin.CheckedChanged += new System.EventHandler(this.useDataMin_CheckedChanged);
			// 
			// useDataMax
			// 
			this.useDataMax.Checked = true;
			this.useDataMax.CheckState = System.Windows.Forms.CheckState.Checked;
			this.useDataMax.Location = new System.Drawing.Point(184, 16);
			this.useDataMax.Name = "useDataMax";
			this.useDataMax.Size = new System.Drawing.Size(179, 32);
			this.useDataMax.TabIndex = 21;
			this.useDataMax.Text = "Use maximum value of data";
			this.useDataMax.CheckedChanged += new System.EventHandler(this.useDataMax_CheckedChanged);
			// 
			// stepValue
			// 
			this.stepValue.Location = new System.Drawing.Point(64, 88);
			this.stepValue.Name = "stepValue";
			this.stepValue.ReadOnly = true;
			this.stepValue.Size = new System.Drawing.Size(100, 19);
			this.stepValue.TabIndex = 24;
			// 
			// minValue
			// 
			this.minValue.Location = new System.Drawing.Point(64, 56);
			this.minValue.Name = "minValue";
			this.minValue.ReadOnly = true;
			this.minValue.Size = new System.Drawing.Size(100, 19);
			this.minValue.TabIndex = 22;
			// 
			// maxValue
			// 
			this.maxValue.Location = new System.Drawing.Point(64, 24);
			this.maxValue.Name = "maxValue";
			this.maxValue.ReadOnly = true;
			this.maxValue.Size = new System.Drawing.Size(100, 19);
			this.maxValue.TabIndex = 20;
			// 
			// stepLabel
			// 
			this.stepLabel.Location = new System.Drawing.Point(24, 86);
			this.stepLabel.Name = "stepLabel";
			this.stepLabel.Size = new System.Drawing.Size(34, 19);
			this.stepLabel.TabIndex = 2;
			this.stepLabel.Text = "Step:";
			this.stepLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label22
			// 
			this.label22.Location = new System.Drawing.Point(31, 56);
			this.label22.Name = "label22";
			this.label22.Size = new System.Drawing.Size(27, 21);
			this.label22.TabIndex = 1;
			this.label22.Text = "Min:";
			this.label22.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// label23
			// 
			this.label23.Location = new System.Drawing.Point(26, 24);
			this.label23.Name = "label23";
			this.label23.Size = new System.Drawing.Size(32, 19);
			this.label23.TabIndex = 0;
			this.label23.Text = "Max:";
			this.label23.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// scaleFontButton
			// 
			this.scaleFontButton.Location = new System.Drawing.Point(301, 47);
			this.scaleFontButton.Name = "scaleFontButton";
			this.scaleFontButton.Size = new System.Drawing.Size(58, 23);
			this.scaleFontButton.TabIndex = 30;
			this.scaleFontButton.Text = "Change";
			this.scaleFontButton.Click += new System.EventHandler(this.scaleFontButton_Click);
			// 
			// groupBox11
			// 
			this.groupBox11.Controls.Add(this.scaleFontButton);
			this.groupBox11.Controls.Add(this.scaleFontText);
			this.groupBox11.Controls.Add(this.captionFontButton);
			this.groupBox11.Controls.Add(this.captionFontText);
			this.groupBox11.Controls.Add(this.label17);
			this.groupBox11.Controls.Add(this.label18);
			this.groupBox11.Location = new System.Drawing.Point(16, 398);
			this.groupBox11.Name = "groupBox11";
			this.groupBox11.Size = new System.Drawing.Size(384, 82);
			this.groupBox11.TabIndex = 26;
			this.groupBox11.TabStop = false;
			this.groupBox11.Text = "Font";
			// 
			// scaleFontText
			// 
			this.scaleFontText.ForeColor = System.Drawing.SystemColors.WindowText;
			this.scaleFontText.Location = new System.Drawing.Point(74, 47);
			this.scaleFontText.Multiline = true;
			this.scaleFontText.Name = "scaleFontText";
			this.scaleFontText.Size = new System.Drawing.Size(221, 23);
			this.scaleFontText.TabIndex = 29;
			this.scaleFontText.Text = "0123456789";
			// 
			// captionFontButton
			// 
			this.captionFontButton.Location = new System.Drawing.Point(300, 18);
			this.captionFontButton.Name = "captionFontButton";
			this.captionFontButton.Size = new System.Drawing.Size(58, 23);
			this.captionFontButton.TabIndex = 28;
			this.captionFontButton.Text = "Change";
			this.captionFontButton.Click += new System.EventHandler(this.captionFontButton_Click);
			// 
			// captionFontText
			// 
			this.captionFontText.ForeColor = System.Drawing.SystemColors.WindowText;
			this.captionFontText.Location = new System.Drawing.Point(74, 18);
			this.captionFontText.Multiline = true;
			this.captionFontText.Name = "captionFontText";
			this.captionFontText.Size = new System.Drawing.Size(220, 23);
			this.captionFontText.TabIndex = 27;
			this.captionFontText.Text = "abcd ABCD";
			// 
			// label17
			// 
			this.label17.Location = new System.Drawing.Point(20, 47);
			this.label17.Name = "label17";
			this.label17.Size = new System.Drawing.Size(48, 23);
			this.label17.TabIndex = 1;
			this.label17.Text = "Scale:";
			this.label17.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label18
			// 
			this.label18.Location = new System.Drawing.Point(13, 18);
			this.label18.Name = "label18";
			this.label18.Size = new System.Drawing.Size(56, 23);
			this.label18.TabIndex = 0;
			this.label18.Text = "Caption:";
			this.label18.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label24
			// 
			this.label24.Location = new System.Drawing.Point(24, 12);
			this.label24.Name = "label24";
			this.label24.Size = new System.Drawing.Size(100, 16);
			this.label24.TabIndex = 39;
			this.label24.Text = "Data:";
			// 
			// scaleDecibelButton
			// 
			this.scaleDecibelButton.Location = new System.Drawing.Point(15, 40);
			this.scaleDecibelButton.Name = "scaleDecibelButton";
			this.scaleDecibelButton.Size = new System.Drawing.Size(91, 24);
			this.scaleDecibelButton.TabIndex = 5;
			this.scaleDecibelButton.Text = "Linear (dB)";
			this.scaleDecibelButton.CheckedChanged += new System.EventHandler(this.scaleDecibelButton_CheckedChanged);
			// 
			// scaleLogButton
			// 
			this.scaleLogButton.Location = new System.Drawing.Point(15, 62);
			this.scaleLogButton.Name = "scaleLogButton";
			this.scaleLogButton.Size = new System.Drawing.Size(91, 24);
			this.scaleLogButton.TabIndex = 6;
			this.scaleLogButton.Text = "Log";
			this.scaleLogButton.CheckedChanged += new System.EventHandler(this.scaleLogButton_CheckedChanged);
			// 
			// scaleLinearButton
			// 
			this.scaleLinearButton.Checked = true;
			this.scaleLinearButton.Location = new System.Drawing.Point(15, 18);
			this.scaleLinearButton.Name = "scaleLinearButton";
			this.scaleLinearButton.Size = new System.Drawing.Size(77, 24);
			this.scaleLinearButton.TabIndex = 4;
			this.scaleLinearButton.TabStop = true;
			this.scaleLinearButton.Text = "Linear";
			this.scaleLinearButton.CheckedChanged += new System.EventHandler(this.scaleLinearButton_CheckedChanged);
			// 
			// scaleGroup
			// 
			this.scaleGroup.Controls.Add(this.scaleDecibelButton);
			this.scaleGroup.Controls.Add(this.scaleLogButton);
			this.scaleGroup.Controls.Add(this.scaleLinearButton);
			this.scaleGroup.Location = new System.Drawing.Point(16, 54);
			this.scaleGroup.Name = "scaleGroup";
			this.scaleGroup.Size = new System.Drawing.Size(116, 98);
			this.scaleGroup.TabIndex = 3;
			this.scaleGroup.TabStop = false;
			this.scaleGroup.Text = "Scale";
			// 
			// dataSelect
			// 
			this.dataSelect.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.dataSelect.Location = new System.Drawing.Point(24, 28);
			this.dataSelect.Name = "dataSelect";
			this.dataSelect.Size = new System.Drawing.Size(136, 20);
			this.dataSelect.TabIndex = 0;
			this.dataSelect.SelectedIndexChanged += new System.EventHandler(this.dataSelect_SelectedIndexChanged);
			// 
			// useDefaultCaptionCheckBox
			// 
			this.useDefaultCaptionCheckBox.AutoSize = true;
			this.useDefaultCaptionCheckBox.Checked = true;
			this.useDefaultCaptionCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
			this.useDefaultCaptionCheckBox.Location = new System.Drawing.Point(334, 28);
			this.useDefaultCaptionCheckBox.Name = "useDefaultCaptionCheckBox";
			this.useDefaultCaptionCheckBox.Size = new System.Drawing.Size(83, 16);
			this.useDefaultCaptionCheckBox.TabIndex = 2;
			this.useDefaultCaptionCheckBox.Text = "Use default";
			this.useDefaultCaptionCheckBox.UseVisualStyleBackColor = true;
			this.useDefaultCaptionCheckBox.CheckedChanged += new System.EventHandler(this.useDefaultCaption_CheckedChanged);
			// 
			// label27
			// 
			this.label27.Location = new System.Drawing.Point(180, 10);
			this.label27.Name = "label27";
			this.label27.Size = new System.Drawing.Size(72, 16);
			this.label27.TabIndex = 37;
			this.label27.Text = "Caption:";
			// 
			// groupBox12
			// 
			this.groupBox12.Controls.Add(this.marginRightBottom);
			this.groupBox12.Controls.Add(this.marginRightBottomLabel);
			this.groupBox12.Controls.Add(this.marginTopLeft);
			this.groupBox12.Controls.Add(this.marginTopLeftLabel);
			this.groupBox12.Location = new System.Drawing.Point(138, 204);
			this.groupBox12.Name = "groupBox12";
			this.groupBox12.Size = new System.Drawing.Size(262, 62);
			this.groupBox12.TabIndex = 16;
			this.groupBox12.TabStop = false;
			this.groupBox12.Text = "Margin [mm]";
			// 
			// marginRightBottom
			// 
			this.marginRightBottom.Location = new System.Drawing.Point(166, 26);
			this.marginRightBottom.Name = "marginRightBottom";
			this.marginRightBottom.Size = new System.Drawing.Size(56, 19);
			this.marginRightBottom.TabIndex = 18;
			this.marginRightBottom.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
			// 
			// marginRightBottomLabel
			// 
			this.marginRightBottomLabel.Location = new System.Drawing.Point(114, 26);
			this.marginRightBottomLabel.Name = "marginRightBottomLabel";
			this.marginRightBottomLabel.Size = new System.Drawing.Size(48, 19);
			this.marginRightBottomLabel.TabIndex = 2;
			this.marginRightBottomLabel.Text = "Right:";
			this.marginRightBottomLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// marginTopLeft
			// 
			this.marginTopLeft.Location = new System.Drawing.Point(52, 25);
			this.marginTopLeft.Name = "marginTopLeft";
			this.marginTopLeft.Size = new System.Drawing.Size(56, 19);
			this.marginTopLeft.TabIndex = 17;
			this.marginTopLeft.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
			// 
			// marginTopLeftLabel
			// 
			this.marginTopLeftLabel.Location = new System.Drawing.Point(10, 25);
			this.marginTopLeftLabel.Name = "marginTopLeftLabel";
			this.marginTopLeftLabel.Size = new System.Drawing.Size(36, 19);
			this.marginTopLeftLabel.TabIndex = 0;
			this.marginTopLeftLabel.Text = "Left:";
			this.marginTopLeftLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// captionText
			// 
			this.captionText.Location = new System.Drawing.Point(182, 29);
			this.captionText.Name = "captionText";
			this.captionText.ReadOnly = true;
			this.captionText.Size = new System.Drawing.Size(128, 19);
			this.captionText.TabIndex = 1;
			// 
			// gridGroupBox
			// 
			this.gridGroupBox.Controls.Add(this.showGridCheckBox);
			this.gridGroupBox.Controls.Add(this.label3);
			this.gridGroupBox.Controls.Add(this.label4);
			this.gridGroupBox.Controls.Add(this.gridLineWidth);
			this.gridGroupBox.Controls.Add(this.gridColorSelectButton);
			this.gridGroupBox.Location = new System.Drawing.Point(272, 54);
			this.gridGroupBox.Name = "gridGroupBox";
			this.gridGroupBox.Size = new System.Drawing.Size(128, 144);
			this.gridGroupBox.TabIndex = 10;
			this.gridGroupBox.TabStop = false;
			this.gridGroupBox.Text = "Grid";
			// 
			// showGridCheckBox
			// 
			this.showGridCheckBox.AutoSize = true;
			this.showGridCheckBox.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(161)));
			this.showGridCheckBox.Location = new System.Drawing.Point(8, 95);
			this.showGridCheckBox.Name = "showGridCheckBox";
			this.showGridCheckBox.Size = new System.Drawing.Size(74, 16);
			this.showGridCheckBox.TabIndex = 13;
			this.showGridCheckBox.Text = "Show grid";
			this.showGridCheckBox.UseVisualStyleBackColor = true;
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(6, 29);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(38, 12);
			this.label3.TabIndex = 33;
			this.label3.Text = "Color: ";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(6, 63);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(71, 12);
			this.label4.TabIndex = 32;
			this.label4.Text = "Width [pixel]:";
			// 
			// gridLineWidth
			// 
			this.gridLineWidth.Location = new System.Drawing.Point(83, 61);
			this.gridLineWidth.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
			this.gridLineWidth.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.gridLineWidth.Name = "gridLineWidth";
			this.gridLineWidth.Size = new System.Drawing.Size(39, 19);
			this.gridLineWidth.TabIndex = 12;
			this.gridLineWidth.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			// 
			// gridColorSelectButton
			// 
			this.gridColorSelectButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.gridColorSelectButton.Location = new System.Drawing.Point(50, 23);
			this.gridColorSelectButton.Name = "gridColorSelectButton";
			this.gridColorSelectButton.Size = new System.Drawing.Size(57, 24);
			this.gridColorSelectButton.TabIndex = 11;
			this.gridColorSelectButton.Click += new System.EventHandler(this.gridColorSelectButton_Click);
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.formatExampleLabel);
			this.groupBox2.Controls.Add(this.label5);
			this.groupBox2.Controls.Add(this.formatText);
			this.groupBox2.Location = new System.Drawing.Point(16, 158);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(116, 108);
			this.groupBox2.TabIndex = 14;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Format";
			// 
			// formatExampleLabel
			// 
			this.formatExampleLabel.AutoSize = true;
			this.formatExampleLabel.Location = new System.Drawing.Point(20, 79);
			this.formatExampleLabel.Name = "formatExampleLabel";
			this.formatExampleLabel.Size = new System.Drawing.Size(0, 12);
			this.formatExampleLabel.TabIndex = 2;
			this.formatExampleLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(13, 58);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(50, 12);
			this.label5.TabIndex = 1;
			this.label5.Text = "Example:";
			// 
			// formatText
			// 
			this.formatText.Location = new System.Drawing.Point(15, 27);
			this.formatText.Name = "formatText";
			this.formatText.Size = new System.Drawing.Size(91, 19);
			this.formatText.TabIndex = 15;
			this.formatText.TextChanged += new System.EventHandler(this.formatText_TextChanged);
			// 
			// plotColorSelectButton
			// 
			this.plotColorSelectButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.plotColorSelectButton.Location = new System.Drawing.Point(50, 23);
			this.plotColorSelectButton.Name = "plotColorSelectButton";
			this.plotColorSelectButton.Size = new System.Drawing.Size(57, 24);
			this.plotColorSelectButton.TabIndex = 8;
			this.plotColorSelectButton.Click += new System.EventHandler(this.plotColorSelectButton_Click);
			// 
			// plotLineWidth
			// 
			this.plotLineWidth.Location = new System.Drawing.Point(83, 61);
			this.plotLineWidth.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
			this.plotLineWidth.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.plotLineWidth.Name = "plotLineWidth";
			this.plotLineWidth.Size = new System.Drawing.Size(38, 19);
			this.plotLineWidth.TabIndex = 9;
			this.plotLineWidth.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(6, 63);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(71, 12);
			this.label1.TabIndex = 32;
			this.label1.Text = "Width [pixel]:";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(6, 29);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(38, 12);
			this.label2.TabIndex = 33;
			this.label2.Text = "Color: ";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// plotGroupBox
			// 
			this.plotGroupBox.Controls.Add(this.label2);
			this.plotGroupBox.Controls.Add(this.label1);
			this.plotGroupBox.Controls.Add(this.plotLineWidth);
			this.plotGroupBox.Controls.Add(this.plotColorSelectButton);
			this.plotGroupBox.Location = new System.Drawing.Point(138, 54);
			this.plotGroupBox.Name = "plotGroupBox";
			this.plotGroupBox.Size = new System.Drawing.Size(128, 144);
			this.plotGroupBox.TabIndex = 7;
			this.plotGroupBox.TabStop = false;
			this.plotGroupBox.Text = "Plot";
			// 
			// AxisSettingPanel
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoSize = true;
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.gridGroupBox);
			this.Controls.Add(this.groupBox13);
			this.Controls.Add(this.plotGroupBox);
			this.Controls.Add(this.groupBox11);
			this.Controls.Add(this.label24);
			this.Controls.Add(this.scaleGroup);
			this.Controls.Add(this.dataSelect);
			this.Controls.Add(this.useDefaultCaptionCheckBox);
			this.Controls.Add(this.label27);
			this.Controls.Add(this.groupBox12);
			this.Controls.Add(this.captionText);
			this.Name = "AxisSettingPanel";
			this.Size = new System.Drawing.Size(420, 495);
			this.groupBox13.ResumeLayout(false);
			this.groupBox13.PerformLayout();
			this.groupBox11.ResumeLayout(false);
			this.groupBox11.PerformLayout();
			this.scaleGroup.ResumeLayout(false);
			this.groupBox12.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.marginRightBottom)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.marginTopLeft)).EndInit();
			this.gridGroupBox.ResumeLayout(false);
			this.gridGroupBox.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridLineWidth)).EndInit();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.plotLineWidth)).EndInit();
			this.plotGroupBox.ResumeLayout(false);
			this.plotGroupBox.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		//
		// Properties
		//

		public Axis Axis {
			// Caption width is counted with characters below 256 as 1 and all others as 2. A
			// character is appended only while the running total stays at or below 30. For
			// example, 14 narrow plus 8 wide characters total exactly 30 and are kept, while a 9th
			// wide character brings the total to 32 and is dropped. Because the total only grows,
			// every character after that is dropped as well.
			get {
				DataType dataType = DataType;
				if(dataType == null) {
					return null;
				}
				Scale scale = Scale;
				bool useDefaultCaption = useDefaultCaptionCheckBox.Checked;
				StringBuilder captionSB = new StringBuilder();
				int n = 0;
				foreach(char ch in captionText.Text.ToCharArray()) {
					if(ch < 256) n++;
					else n += 2;
					if(n <= 30) captionSB.Append(ch);
				}
				int plotWidth = (int)plotLineWidth.Value;
				Color plotColor = plotColorSelectButton.BackColor;
				int gridWidth = (int)gridLineWidth.Value;
				Color gridColor = gridColorSelectButton.BackColor;
				bool useDataMaxForRange = useDataMax.Checked;
				double maxRange = 0;
				// If maxValue does not parse, for instance when it is empty because the data
				// maximum was NaN, the axis is told to use the data maximum and maxRange stays 0.
				// The min box below follows the same rule.
				try {
					maxRange = double.Parse(maxValue.Text);
				} catch {
					useDataMaxForRange = true;
				}
				bool useDataMinForRange = useDataMin.Checked;
				double minRange = 0;
				try {
					minRange = double.Parse(minValue.Text);
				} catch {
					useDataMinForRange = true;
				}

				// If the step text fails to parse, auto step is forced on, overriding the
				// checkbox.
				scale.UseAutoStep = useAutoStep.Checked;
				try {
					scale.Step = Utility.parseDouble(stepValue.Text);
				} catch {
					scale.UseAutoStep = true;
				}

				float marginLow = 0;
				float marginHigh = 0;
				// low is the left margin and high the right margin on the horizontal axis. On
				// vertical axes, low is the bottom margin and high the top.
				if(axisType == GraphLib.Axis.AxisType.Horizon) {
					marginHigh = (float)marginRightBottom.Value;
					marginLow = (float)marginTopLeft.Value;
				} else {
					marginHigh = (float)marginTopLeft.Value;
					marginLow = (float)marginRightBottom.Value;
				}
				string format = formatText.Text;
				// The format is tried on a sample number. A format that throws is replaced by the
				// default "0.###".
				try {
					(123.456789).ToString(format);
				} catch {
					format = "0.###";
				}
				// The preview text boxes hold the chosen font and colour, so they are the only
				// place these settings are kept.
				FontSetting captionFont = new FontSetting(captionFontText.Font, captionFontText.ForeColor);
				FontSetting scaleFont = new FontSetting(scaleFontText.Font, scaleFontText.ForeColor);
				AxisSetting axisSetting = new AxisSetting(useDefaultCaption, plotWidth, plotColor, gridWidth, gridColor, showGridCheckBox.Checked,
					useDataMaxForRange, useDataMinForRange, marginHigh, marginLow, captionFont, scaleFont, format);
				return new Axis(axisType, dataType, measuredData, captionSB.ToString(), scale, maxRange, minRange, axisSetting);
			}
			// A null axis leaves the controls unchanged; applyTemplate(null) then resets the data
			// type, scale and default caption. NumericUpDown.Value throws
			// ArgumentOutOfRangeException when the value lies outside Minimum and Maximum, which
			// for the width boxes is 1 to 10.
			set {
				Axis axis = value;
				if(axis != null) {
					captionText.Text = axis.Caption;
					useDefaultCaptionCheckBox.Checked = axis.UseDefaultCaption;
					plotLineWidth.Value = axis.PlotWidth;
					plotColorSelectButton.BackColor = axis.PlotColor;
					gridLineWidth.Value = axis.GridWidth;
					gridColorSelectButton.BackColor = axis.GridColor;
					showGridCheckBox.Checked = axis.GridVisible;
					// These texts are written before applyTemplate runs updateMaxMin. That method
					// overwrites only the boxes whose automatic checkbox is ticked, so manually
					// entered ranges survive.
					maxValue.Text = axis.MaxRange.ToString();
					minValue.Text = axis.MinRange.ToString();
					stepValue.Text = axis.Scale.Step.ToString();
					useDataMax.Checked = axis.UseDataMaxForRange;
					useDataMin.Checked = axis.UseDataMinForRange;
					useAutoStep.Checked = axis.Scale.UseAutoStep;
					if(axis.Type == GraphLib.Axis.AxisType.Horizon) {
						marginTopLeft.Value = (decimal)axis.MarginLow;
						marginRightBottom.Value = (decimal)axis.MarginHigh;
					} else {
						marginTopLeft.Value = (decimal)axis.MarginHigh;
						marginRightBottom.Value = (decimal)axis.MarginLow;
					}
					captionFontText.Font = axis.CaptionFont.Font;
					captionFontText.ForeColor = axis.CaptionFont.Color;
					scaleFontText.Font = axis.ScaleFont.Font;
					scaleFontText.ForeColor = axis.ScaleFont.Color;
				}
				applyTemplate(axis);
			}
		}
		/// <summary>
		/// A non-DataType item, such as Vertical2's "None" string, yields null.
		/// </summary>
		public DataType DataType {
			get {
				if(dataSelect.SelectedItem is DataType) {
					return (DataType)dataSelect.SelectedItem;
				} else {
					return null;
				}
			}
		}
		/// <summary>
		/// Every child of scaleGroup is cast to RadioButton. The result is null only if no button
		/// is checked.
		/// </summary>
		public Scale Scale {
			get {
				foreach(RadioButton button in scaleGroup.Controls) {
					if(button.Checked) {
						return (Scale)button.Tag;
					}
				}
				return null;
			}
		}
		/// <summary>
		/// Max and min come from DataOperator over measuredData in the selected scale. A NaN result
		/// is shown as an empty box, which the Axis getter then treats as a parse failure. Under a
		/// log scale the step box is cleared and its controls are disabled. With no data type, only
		/// the automatic boxes are cleared.
		/// </summary>
		public void updateMaxMin() {
			Scale scale = Scale;
			if(DataType != null) {
				DataOperator dataOperator = new DataOperator(DataType, scale);
				double max = dataOperator.getMax(measuredData);
				double min = dataOperator.getMin(measuredData);
				double defaultStep = Scale.calcDefaultStep(max, min);

				if(useDataMax.Checked) {
					maxValue.Text = (double.IsNaN(max) ? "" : max.ToString());
				}
				if(useDataMin.Checked) {
					minValue.Text = (double.IsNaN(min) ? "" : min.ToString());
				}
				if(!(scale is ScaleLog)) {
					if(useAutoStep.Checked) {
						stepValue.Text = (double.IsNaN(defaultStep) ? "" : defaultStep.ToString());
					}
				} else {
					stepValue.Text = "";
				}
			} else {
				if(useDataMax.Checked) {
					maxValue.Text = "";
				}
				if(useDataMin.Checked) {
					minValue.Text = "";
				}
				if(useAutoStep.Checked) {
					stepValue.Text = "";
				}
			}
			if(scale is ScaleLog) {
				stepLabel.Enabled = stepValue.Enabled = useAutoStep.Enabled = false;
			} else {
				stepLabel.Enabled = stepValue.Enabled = useAutoStep.Enabled = true;
			}
		}

		//
		// EventHandlers
		//
		private void dataSelect_SelectedIndexChanged(object sender, EventArgs e) {
			updateMaxMin();
		}
		/// <summary>
		/// CheckedChanged fires on the button being unchecked as well as the one being checked.
		/// This guard makes each scale switch recompute only once.
		/// </summary>
		private void scaleLinearButton_CheckedChanged(object sender, System.EventArgs e) {
			if(scaleLinearButton.Checked) {
				updateMaxMin();
			}
		}
		private void scaleDecibelButton_CheckedChanged(object sender, System.EventArgs e) {
			if(scaleDecibelButton.Checked) {
				updateMaxMin();
			}
		}
		private void scaleLogButton_CheckedChanged(object sender, System.EventArgs e) {
			if(scaleLogButton.Checked) {
				updateMaxMin();
			}
		}
		/// <summary>
		/// Replaces the data and refreshes the automatic range boxes straight away.
		/// </summary>
		public MeasuredData[] Data {
			set {
				measuredData = value;
				updateMaxMin();
			}
		}
		/// <summary>
		/// Ticking makes the box read-only but does not recompute it; the old text stays until the
		/// next updateMaxMin.
		/// </summary>
		private void useDataMax_CheckedChanged(object sender, System.EventArgs e) {
			maxValue.ReadOnly = useDataMax.Checked;
		}
		private void useDataMin_CheckedChanged(object sender, System.EventArgs e) {
			minValue.ReadOnly = useDataMin.Checked;
		}
		private void useAutoStep_CheckedChanged(object sender, System.EventArgs e) {
			stepValue.ReadOnly = useAutoStep.Checked;
		}
		private void useDefaultCaption_CheckedChanged(object sender, System.EventArgs e) {
			captionText.ReadOnly = useDefaultCaptionCheckBox.Checked;
		}
		/// <summary>
		/// The dialog result is read through the "font" and "color" keys and applied to the preview
		/// box, which the Axis getter reads.
		/// </summary>
		private void captionFontButton_Click(object sender, System.EventArgs e) {
			Hashtable ret = Utility.FontSelectDialog(captionFontText.Font, captionFontText.ForeColor);
			captionFontText.Font = (Font)ret["font"];
			captionFontText.ForeColor = (Color)ret["color"];
		}
		private void scaleFontButton_Click(object sender, System.EventArgs e) {
			Hashtable ret = Utility.FontSelectDialog(scaleFontText.Font, scaleFontText.ForeColor);
			scaleFontText.Font = (Font)ret["font"];
			scaleFontText.ForeColor = (Color)ret["color"];
		}
		/// <summary>
		/// The button's background colour is where the plot colour is stored; the Axis getter reads
		/// it back from there.
		/// </summary>
		private void plotColorSelectButton_Click(object sender, System.EventArgs e) {
			Color color = Utility.ColorSelectDialog(plotColorSelectButton.BackColor);
			plotColorSelectButton.BackColor = color;
		}
		private void gridColorSelectButton_Click(object sender, System.EventArgs e) {
			Color color = Utility.ColorSelectDialog(gridColorSelectButton.BackColor);
			gridColorSelectButton.BackColor = color;
		}

		public void applyTemplate(Axis axis) {
			if(axis != null) {
				applyTemplate(axis.DataType, axis.Scale);
			} else {
				dataSelect.SelectedIndex = 0;
				scaleLinearButton.Checked = true;
				if(useDefaultCaptionCheckBox.Checked) {
					captionText.Text = "";
				}
			}
		}
		/// <summary>
		/// IndexOf matches items with Equals. When nothing matches it returns -1 and the first item
		/// is used instead. If no radio Tag equals the given scale, the current scale stays
		/// checked. Changing the selection also triggers updateMaxMin through the handlers, and the
		/// final call covers the case where nothing changed.
		/// </summary>
		public void applyTemplate(DataType dataType, Scale scale) {
			dataSelect.SelectedIndex = dataSelect.Items.IndexOf(dataType);
			if(dataSelect.SelectedIndex == -1) {
				dataSelect.SelectedIndex = 0;
			}
			foreach(RadioButton button in scaleGroup.Controls) {
				if(scale.Equals(button.Tag)){
					button.Checked = true;
					break;
				}
			}
			// The default caption uses dataType.ToString() even when the list fell back to another
			// item.
			if(useDefaultCaptionCheckBox.Checked) {
				captionText.Text = dataType.ToString();
			}
			updateMaxMin();
		}

		/// <summary>
		/// Shows the sample number in the typed format, or clears the label when the format throws.
		/// </summary>
		private void formatText_TextChanged(object sender, EventArgs e) {
			try {
				formatExampleLabel.Text = (123.456789).ToString(formatText.Text);
			} catch {
				formatExampleLabel.Text = "";
			}
		}

		/// <summary>
		/// axisType is set once in the constructor. measuredData is also replaced through the Data
		/// setter.
		/// </summary>
		private Axis.AxisType axisType;
		private MeasuredData[] measuredData;
	}
}
