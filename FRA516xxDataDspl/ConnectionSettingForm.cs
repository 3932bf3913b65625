/*
 * A dialog that edits the connection setting held by a DeviceFactory. The constructor copies the
 * factory's current DeviceSetting into the controls. Each interface radio button's CheckedChanged
 * handler enables only its own group box. On OK, okButton_Click builds a new DeviceSetting from
 * the controls and assigns it to the factory. It then opens the device and sends a probe, and only
 * if that succeeds does it save to device.ini and close. If any step throws, the previous setting
 * is put back and the dialog stays open; Cancel closes through its DialogResult.
 */
namespace Graph
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;
    using GraphLib;

    /// <summary>
    /// 接続設定フォームクラス
    /// </summary>
    public class ConnectionSettingForm : Form
    {
        /// <summary>
        /// 新規接続設定フォーム
        /// </summary>
        /// <param name="deviceFactory">デバイス製造所</param>
        public ConnectionSettingForm(DeviceFactory deviceFactory)
        {
            // InitializeComponent must run first because it creates every control used below. The
            // minus-key filter is attached here because the designer code does not wire it.
            this.InitializeComponent();
            gpidAddressValue.KeyPress += new KeyPressEventHandler(gpidAddressValue_KeyPress);

            // The factory is kept so okButton_Click can replace its Setting and open a connection
            // through it.
            this.deviceFactory = deviceFactory;
            DeviceSetting setting = deviceFactory.Setting;
            // Checking a button raises CheckedChanged, which enables the matching group box. The
            // designer starts with USB checked, so checking another button unchecks USB, and USB's
            // own handler then disables its group. Any interface value other than USB, GPIB or
            // RS232 shows as LAN.
            if (setting.fraIf == eFraIf.USB)
            {
                this.usbButton.Checked = true;
            }
            else if (setting.fraIf == eFraIf.GPIB)
            {
                this.gpibButton.Checked = true;
            }
            else if (setting.fraIf == eFraIf.RS232)
            {
                this.rs232Button.Checked = true;

            }
            else
            {
                this.lanButton.Checked = true;
            }
            // Setting the index raises productComboBox_SelectedIndexChanged. Any model other than
            // the exact second list entry is shown as the first entry.
            this.productComboBox.SelectedIndex = 0;
            if (deviceFactory.Setting.model.Equals("FRA51615"))
            {
                this.productComboBox.SelectedIndex = 1;
            }
            // Only CRLF maps to index 1; any other delimiter value is shown as LF.
            this.delimiterComboBox.SelectedIndex = 0;
            if (deviceFactory.Setting.delimiter == eDelimiter.CRLF)
            {
                this.delimiterComboBox.SelectedIndex = 1;
            }
            serialNoText.Text = setting.usbSerialNo;
            // Both numeric boxes have the default Minimum of 0 and a Maximum of 30. A stored
            // address or port outside 0 to 30 makes the Value assignment throw
            // ArgumentOutOfRangeException.
            gpidAddressValue.Value = setting.gpibAddress;
            comPortValue.Value = setting.rs232ComPort;

            // Enum values map to item positions in the baud list, ordered 4800 through 230400. An
            // unlisted value falls back to index 1 (9600).
            switch (setting.rs232BaudRate)
            {
                case eRs232BaudRate.B4800:
                    baudRate.SelectedIndex = 0;
                    break;
                case eRs232BaudRate.B9600:
                    baudRate.SelectedIndex = 1;
                    break;
                case eRs232BaudRate.B19200:
                    baudRate.SelectedIndex = 2;
                    break;
                case eRs232BaudRate.B38400:
                    baudRate.SelectedIndex = 3;
                    break;
                case eRs232BaudRate.B57600:
                    baudRate.SelectedIndex = 4;
                    break;
                case eRs232BaudRate.B115200:
                    baudRate.SelectedIndex = 5;
                    break;
                case eRs232BaudRate.B230400:
                    baudRate.SelectedIndex = 6;
                    break;
                default:
                    baudRate.SelectedIndex = 1;
                    break;
            }

            // Any handshake other than NONE or HARD is shown as Software, index 2.
            if (setting.rs232Handshake == eRs232Handshake.NONE)
            {
                flowControl.SelectedIndex = 0;
            }
            else if (setting.rs232Handshake == eRs232Handshake.HARD)
            {
                flowControl.SelectedIndex = 1;
            }
            else
            {
                flowControl.SelectedIndex = 2;
            }
            ipAdrText.Text = setting.lanIpAdr;
            
            

        }
        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// 使用されているリソースに後処理を実行します。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The components container is released only on an explicit Dispose, not during
            // finalization.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。コードを変更しないで、
        /// メソッドの内容をコード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(ConnectionSettingForm));
            this.usbButton = new System.Windows.Forms.RadioButton();
            this.gpibButton = new System.Windows.Forms.RadioButton();
            this.serialNoText = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.usbGroupBox = new System.Windows.Forms.GroupBox();
            this.productComboBox = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.gpibGroupBox = new System.Windows.Forms.GroupBox();
            this.gpidAddressValue = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.delimiterComboBox = new System.Windows.Forms.ComboBox();
            this.rs232GroupBox = new System.Windows.Forms.GroupBox();
            this.label7 = new System.Windows.Forms.Label();
            this.flowControl = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.comPortValue = new System.Windows.Forms.NumericUpDown();
            this.baudRate = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.rs232Button = new System.Windows.Forms.RadioButton();
            this.lanButton = new System.Windows.Forms.RadioButton();
            this.lanGroupBox = new System.Windows.Forms.GroupBox();
            this.label8 = new System.Windows.Forms.Label();
            this.ipAdrText = new System.Windows.Forms.TextBox();
            this.usbGroupBox.SuspendLayout();
            this.gpibGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gpidAddressValue)).BeginInit();
            this.rs232GroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comPortValue)).BeginInit();
            this.lanGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // usbButton
            // 
            this.usbButton.AutoSize = true;
            this.usbButton.Checked = true;
            this.usbButton.Location = new System.Drawing.Point(17, 73);
            this.usbButton.Name = "usbButton";
            this.usbButton.Size = new System.Drawing.Size(46, 16);
            this.usbButton.TabIndex = 3;
            this.usbButton.TabStop = true;
            this.usbButton.Text = "USB";
            this.usbButton.UseVisualStyleBackColor = true;
            this.usbButton.CheckedChanged += new System.EventHandler(this.usbButton_CheckedChanged);
            // 
            // gpibButton
            // 
            this.gpibButton.AutoSize = true;
            this.gpibButton.Location = new System.Drawing.Point(17, 127);
            this.gpibButton.Name = "gpibButton";
            this.gpibButton.Size = new System.Drawing.Size(49, 16);
            this.gpibButton.TabIndex = 6;
            this.gpibButton.Text = "GPIB";
            this.gpibButton.UseVisualStyleBackColor = true;
            this.gpibButton.CheckedChanged += new System.EventHandler(this.gpibButton_CheckedChanged);
            // 
            // serialNoText
            // 
            this.serialNoText.Location = new System.Drawing.Point(78, 18);
            this.serialNoText.Name = "serialNoText";
            this.serialNoText.Size = new System.Drawing.Size(68, 19);
            this.serialNoText.TabIndex = 5;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(16, 21);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(56, 12);
            this.label1.TabIndex = 3;
            this.label1.Text = "Serial No.:";
            // 
            // usbGroupBox
            // 
            this.usbGroupBox.Controls.Add(this.label1);
            this.usbGroupBox.Controls.Add(this.serialNoText);
            this.usbGroupBox.Location = new System.Drawing.Point(84, 52);
            this.usbGroupBox.Name = "usbGroupBox";
            this.usbGroupBox.Size = new System.Drawing.Size(219, 48);
            this.usbGroupBox.TabIndex = 4;
            this.usbGroupBox.TabStop = false;
            // 
            // productComboBox
            // 
            this.productComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.productComboBox.FormattingEnabled = true;
            this.productComboBox.Items.AddRange(new object[] {
            "FRA51602",
            "FRA51615"});
            this.productComboBox.Location = new System.Drawing.Point(67, 12);
            this.productComboBox.Name = "productComboBox";
            this.productComboBox.Size = new System.Drawing.Size(98, 20);
            this.productComboBox.TabIndex = 1;
            this.productComboBox.SelectedIndexChanged += new System.EventHandler(this.productComboBox_SelectedIndexChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(15, 15);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(46, 12);
            this.label3.TabIndex = 4;
            this.label3.Text = "Product:";
            // 
            // gpibGroupBox
            // 
            this.gpibGroupBox.Controls.Add(this.gpidAddressValue);
            this.gpibGroupBox.Controls.Add(this.label2);
            this.gpibGroupBox.Enabled = false;
            this.gpibGroupBox.Location = new System.Drawing.Point(84, 106);
            this.gpibGroupBox.Name = "gpibGroupBox";
            this.gpibGroupBox.Size = new System.Drawing.Size(219, 49);
            this.gpibGroupBox.TabIndex = 7;
            this.gpibGroupBox.TabStop = false;
            // 
            // gpidAddressValue
            // 
            this.gpidAddressValue.Location = new System.Drawing.Point(78, 18);
            this.gpidAddressValue.Maximum = new decimal(new int[] {
            30,
            0,
            0,
            0});
            this.gpidAddressValue.Name = "gpidAddressValue";
            this.gpidAddressValue.Size = new System.Drawing.Size(46, 19);
            this.gpidAddressValue.TabIndex = 8;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(23, 20);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(49, 12);
            this.label2.TabIndex = 3;
            this.label2.Text = "Address:";
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(135, 340);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(72, 21);
            this.okButton.TabIndex = 100;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(227, 340);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(70, 20);
            this.cancelButton.TabIndex = 101;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(171, 15);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(53, 12);
            this.label4.TabIndex = 6;
            this.label4.Text = "Delimiter:";
            // 
            // delimiterComboBox
            // 
            this.delimiterComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.delimiterComboBox.FormattingEnabled = true;
            this.delimiterComboBox.Items.AddRange(new object[] {
            "LF",
            "CR+LF"});
            this.delimiterComboBox.Location = new System.Drawing.Point(227, 12);
            this.delimiterComboBox.Name = "delimiterComboBox";
            this.delimiterComboBox.Size = new System.Drawing.Size(70, 20);
            this.delimiterComboBox.TabIndex = 2;
            // 
            // rs232GroupBox
            // 
            this.rs232GroupBox.Controls.Add(this.label7);
            this.rs232GroupBox.Controls.Add(this.flowControl);
            this.rs232GroupBox.Controls.Add(this.label6);
            this.rs232GroupBox.Controls.Add(this.comPortValue);
            this.rs232GroupBox.Controls.Add(this.baudRate);
            this.rs232GroupBox.Controls.Add(this.label5);
            this.rs232GroupBox.Enabled = false;
            this.rs232GroupBox.Location = new System.Drawing.Point(84, 158);
            this.rs232GroupBox.Name = "rs232GroupBox";
            this.rs232GroupBox.Size = new System.Drawing.Size(219, 103);
            this.rs232GroupBox.TabIndex = 10;
            this.rs232GroupBox.TabStop = false;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(9, 72);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(72, 12);
            this.label7.TabIndex = 12;
            this.label7.Text = "Flow Control:";
            // 
            // flowControl
            // 
            this.flowControl.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.flowControl.FormattingEnabled = true;
            this.flowControl.Items.AddRange(new object[] {
            "None",
            "Hardware",
            "Software"});
            this.flowControl.Location = new System.Drawing.Point(87, 69);
            this.flowControl.Name = "flowControl";
            this.flowControl.Size = new System.Drawing.Size(83, 20);
            this.flowControl.TabIndex = 13;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(9, 46);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(61, 12);
            this.label6.TabIndex = 10;
            this.label6.Text = "Baud Rate:";
            // 
            // comPortValue
            // 
            this.comPortValue.Location = new System.Drawing.Point(124, 16);
            this.comPortValue.Maximum = new decimal(new int[] {
            30,
            0,
            0,
            0});
            this.comPortValue.Name = "comPortValue";
            this.comPortValue.Size = new System.Drawing.Size(46, 19);
            this.comPortValue.TabIndex = 11;
            // 
            // baudRate
            // 
            this.baudRate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.baudRate.FormattingEnabled = true;
            this.baudRate.Items.AddRange(new object[] {
            "4800",
            "9600",
            "19200",
            "38400",
            "57600",
            "115200",
            "230400"});
            this.baudRate.Location = new System.Drawing.Point(100, 43);
            this.baudRate.Name = "baudRate";
            this.baudRate.Size = new System.Drawing.Size(70, 20);
            this.baudRate.TabIndex = 12;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(9, 18);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(57, 12);
            this.label5.TabIndex = 3;
            this.label5.Text = "COM Port:";
            // 
            // rs232Button
            // 
            this.rs232Button.AutoSize = true;
            this.rs232Button.Location = new System.Drawing.Point(17, 204);
            this.rs232Button.Name = "rs232Button";
            this.rs232Button.Size = new System.Drawing.Size(62, 16);
            this.rs232Button.TabIndex = 9;
            this.rs232Button.Text = "RS-232";
            this.rs232Button.UseVisualStyleBackColor = true;
            this.rs232Button.CheckedChanged += new System.EventHandler(this.rs232Button_CheckedChanged);
            // 
            // lanButton
            // 
            this.lanButton.AutoSize = true;
            this.lanButton.Location = new System.Drawing.Point(17, 283);
            this.lanButton.Name = "lanButton";
            this.lanButton.Size = new System.Drawing.Size(45, 16);
            this.lanButton.TabIndex = 14;
            this.lanButton.Text = "LAN";
            this.lanButton.UseVisualStyleBackColor = true;
            this.lanButton.CheckedChanged += new System.EventHandler(this.lanButton_CheckedChanged);
            // 
            // lanGroupBox
            // 
            this.lanGroupBox.Controls.Add(this.label8);
            this.lanGroupBox.Controls.Add(this.ipAdrText);
            this.lanGroupBox.Enabled = false;
            this.lanGroupBox.Location = new System.Drawing.Point(84, 267);
            this.lanGroupBox.Name = "lanGroupBox";
            this.lanGroupBox.Size = new System.Drawing.Size(219, 48);
            this.lanGroupBox.TabIndex = 15;
            this.lanGroupBox.TabStop = false;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(16, 21);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(47, 12);
            this.label8.TabIndex = 3;
            this.label8.Text = "IP Addr.:";
            // 
            // ipAdrText
            // 
            this.ipAdrText.Location = new System.Drawing.Point(78, 18);
            this.ipAdrText.Name = "ipAdrText";
            this.ipAdrText.Size = new System.Drawing.Size(135, 19);
            this.ipAdrText.TabIndex = 16;
            // 
            // ConnectionSettingForm
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(313, 375);
            this.Controls.Add(this.lanGroupBox);
            this.Controls.Add(this.lanButton);
            this.Controls.Add(this.rs232GroupBox);
            this.Controls.Add(this.rs232Button);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.delimiterComboBox);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.productComboBox);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.gpibGroupBox);
            this.Controls.Add(this.usbGroupBox);
            this.Controls.Add(this.gpibButton);
            this.Controls.Add(this.usbButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ConnectionSettingForm";
            this.Text = "Connection setting";
            this.usbGroupBox.ResumeLayout(false);
            this.usbGroupBox.PerformLayout();
            this.gpibGroupBox.ResumeLayout(false);
            this.gpibGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gpidAddressValue)).EndInit();
            this.rs232GroupBox.ResumeLayout(false);
            this.rs232GroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comPortValue)).EndInit();
            this.lanGroupBox.ResumeLayout(false);
            this.lanGroupBox.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// gpibアドレスのキープレスイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void gpidAddressValue_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Marking the key handled discards a typed minus sign before the control sees it.
            // Other keys reach the control unchanged.
            if (e.KeyChar == '-')
            {
                e.Handled = true;
            }
        }

        private void productComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Text is empty while no item is selected, and in that case the interface buttons are
            // left as they are.
            if (this.productComboBox.Text.Equals(""))
            {
                return;
            }
            // The two listed models enable all four interfaces and keep the current choice. The
            // next two names allow only USB and GPIB and force USB. Any other name leaves GPIB as
            // the only choice and checks it.
            if (productComboBox.Text.Equals("FRA51602") || productComboBox.Text.Equals("FRA51615"))
            {
                usbButton.Enabled = true;
                gpibButton.Enabled = true;
                rs232Button.Enabled = true;
                lanButton.Enabled = true;

            }
            else if (productComboBox.Text.Equals("FRA5097") || productComboBox.Text.Equals("FRA5087"))
            {
                usbButton.Enabled = true;
                gpibButton.Enabled = true;
                rs232Button.Enabled = false;
                lanButton.Enabled = false;
                usbButton.Checked = true;
            }
            else
            {
                usbButton.Enabled = false;
                gpibButton.Enabled = true;
                rs232Button.Enabled = false;
                lanButton.Enabled = false;
                gpibButton.Checked = true;
            }
        }

        /// <summary>
        /// USBラジオボタンの変更イベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void usbButton_CheckedChanged(object sender, EventArgs e)
        {
            // Unchecking a radio button also raises CheckedChanged, so the old group is disabled
            // and the new one enabled. That leaves one editable group at a time.
            this.usbGroupBox.Enabled = this.usbButton.Checked;
        }

        /// <summary>
        /// gpibラジオボタンの変更イベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void gpibButton_CheckedChanged(object sender, EventArgs e)
        {
            gpibGroupBox.Enabled = gpibButton.Checked;
        }

        /// <summary>
        /// rs232ラジオボタンの変更イベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rs232Button_CheckedChanged(object sender, EventArgs e)
        {
            rs232GroupBox.Enabled = rs232Button.Checked;
        }

        /// <summary>
        /// lanラジオボタンの変更イベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lanButton_CheckedChanged(object sender, EventArgs e)
        {
            lanGroupBox.Enabled = lanButton.Checked;
        }

        /// <summary>
        /// OKボタンの押下イベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void okButton_Click(object sender, EventArgs e)
        {
            // The current setting is kept so the catch can restore it if the new values fail to
            // open or save.
            DeviceSetting setting = deviceFactory.Setting;
            try
            {
                string model = "";
                // An empty item keeps the factory's current model; otherwise the selected list
                // text becomes the model.
                if ((string)productComboBox.SelectedItem == "")
                {
                    model = deviceFactory.Setting.model;
                }
                else
                {
                    model = (string)productComboBox.SelectedItem;
                }
                // USB is the fallback when none of the other three buttons is checked.
                eFraIf fraIf = eFraIf.USB;
                if (gpibButton.Checked)
                {
                    fraIf = eFraIf.GPIB;
                }
                else if (rs232Button.Checked)
                {
                    fraIf = eFraIf.RS232;
                }
                else if (lanButton.Checked)
                {
                    fraIf = eFraIf.LAN;
                }
                // Each combo index maps to an enum value; an unmatched index, including -1, keeps
                // the first value.
                eDelimiter delimiter = eDelimiter.LF;
                if (delimiterComboBox.SelectedIndex == 1)
                {
                    delimiter = eDelimiter.CRLF;
                }
                eRs232Handshake flowctl = eRs232Handshake.NONE;
                if (flowControl.SelectedIndex == 1)
                {
                    flowctl = eRs232Handshake.HARD;
                }
                else if (flowControl.SelectedIndex == 2)
                {
                    flowctl = eRs232Handshake.SOFT;
                }
                // For example, index 3 gives B38400. Indexes outside 1 to 6 stay B4800.
                eRs232BaudRate baud = eRs232BaudRate.B4800;
                if (baudRate.SelectedIndex == 1)
                {
                    baud = eRs232BaudRate.B9600;
                }
                else if (baudRate.SelectedIndex == 2)
                {
                    baud = eRs232BaudRate.B19200;
                }
                else if (baudRate.SelectedIndex == 3)
                {
                    baud = eRs232BaudRate.B38400;
                }
                else if (baudRate.SelectedIndex == 4)
                {
                    baud = eRs232BaudRate.B57600;
                }
                else if (baudRate.SelectedIndex == 5)
                {
                    baud = eRs232BaudRate.B115200;
                }
                else if (baudRate.SelectedIndex == 6)
                {
                    baud = eRs232BaudRate.B230400;
                }

                // The new setting goes into the factory before the connection attempt. It only
                // stays there if the open, probe and save below all succeed.
                deviceFactory.Setting = new DeviceSetting(model, fraIf, delimiter, serialNoText.Text,
                                                          (int)gpidAddressValue.Value, (int)comPortValue.Value,
                                                          flowctl, baud, ipAdrText.Text);
 
                // The using block disposes the interface right after the probe. The two listed
                // models get a query whose reply is read back, and other models get an empty send.
                // Any failure here jumps to the catch.
                using (DeviceInterface deviceHandler = deviceFactory.open())
                {
                    if (model == "FRA51602" || model == "FRA51615")
                    {
                        deviceHandler.ReadString("*IDN?");
                    }
                    else
                    {
                        deviceHandler.SendString("");
                    }
                }
                // The file is written under the per-user application data path only after a
                // successful probe. Close runs only after that, so a failed attempt keeps the
                // dialog open.
                deviceFactory.Setting.save(System.Windows.Forms.Application.UserAppDataPath + "\\device.ini");
                Close();
            }
            catch
            {
                // Every exception, including a failed save, shows this message and restores the
                // setting the dialog started from.
                MessageBox.Show("Could not open device in current setting.");
                deviceFactory.Setting = setting;
            }
            
        }

        private RadioButton usbButton;
        private RadioButton gpibButton;
        private TextBox serialNoText;
        private Label label1;
        private GroupBox usbGroupBox;
        private GroupBox gpibGroupBox;
        private Label label2;
        private Button okButton;
        private Button cancelButton;
        private NumericUpDown gpidAddressValue;
        private Label label3;
        private ComboBox productComboBox;
        private Label label4;
        private ComboBox delimiterComboBox;
        private GroupBox rs232GroupBox;
        private NumericUpDown comPortValue;
        private Label label5;
        private RadioButton rs232Button;
        private Label label7;
        private ComboBox flowControl;
        private Label label6;
        private ComboBox baudRate;
        private RadioButton lanButton;
        private GroupBox lanGroupBox;
        private Label label8;
        private TextBox ipAdrText;
        /// <summary>
        /// The factory passed to the constructor; its Setting is read at startup and replaced on
        /// OK.
        /// </summary>
        private DeviceFactory deviceFactory;
        private System.ComponentModel.IContainer components;
    }

}
