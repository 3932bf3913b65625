/*
 * A dialog that shows a snapshot of the device status and sends typed queries through a
 * controller. The status text is built once in the constructor and is not refreshed afterwards.
 * Each Send passes the command text to getResponse and shows the reply, and failures appear as an
 * error message. The form never disposes the controller, so the lock it holds on the FRA lasts
 * until its owner disposes it.
 */
namespace Graph
{
    using System;
    using System.Windows.Forms;
    using GraphLib;

    /// <summary>
    /// 装置のリモート制御フォームクラス
    /// </summary>
    public class RemoteControlForm : Form
    {
        /// <summary>
        /// コマンドを送るコントローラ
        /// </summary>
        private FRABase.ControllerBase controller;

        /// <summary>
        /// 新規リモート制御フォーム
        /// </summary>
        /// <param name="controller">コントローラ</param>
        /// <param name="status">装置の状態</param>
        public RemoteControlForm(FRABase.ControllerBase controller, FRABase.Status status)
        {
            this.InitializeComponent();
            this.controller = controller;

            // Indexed by FrontOutput: 0 gives OFF, 1 gives AC and 2 gives ON; any other value
            // throws IndexOutOfRangeException.
            string[] outputs = { "OFF", "AC", "ON" };
            // ResolutionType 1 is shown as LOG and any other value as LIN; IsSweeping 1 is shown
            // as Sweeping and any other value as Stopped. For example, a start frequency is
            // printed as a value with a unit prefix followed by Hz.
            this.statusText.Text = String.Join(Environment.NewLine, new string[] {
                "Start frequency: " + Utility.formatValueWithPrefix("0.#####", status.StartFrequency) + "Hz",
                "Stop frequency: " + Utility.formatValueWithPrefix("0.#####", status.StopFrequency) + "Hz",
                "Resolution: " + status.Resolution + (status.ResolutionType == 1 ? " (LOG)" : " (LIN)"),
                "Excitation level: " + status.ExcitationLevel + "V",
                "Bias: " + status.Bias + "V",
                "Output: " + outputs[status.FrontOutput],
                "Sweep: " + (status.IsSweeping == 1 ? "Sweeping" : "Stopped")});
        }

        /// <summary>
        /// 送信ボタンの押下イベント。問い合わせの応答を表示します。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void sendButton_Click(object sender, EventArgs e)
        {
            try
            {
                // A new reply replaces the previous one; when the query throws, the old reply is
                // left shown.
                this.responseText.Text = this.controller.getResponse(this.commandText.Text);
            }
            catch (Exception ex)
            {
                // Keeps the form open after a failed query, so the command can be corrected and
                // sent again.
                Utility.showErrorMessage(ex.Message);
            }
        }

        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。コードを変更しないで、
        /// メソッドの内容をコード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.statusGroupBox = new System.Windows.Forms.GroupBox();
            this.statusText = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.commandText = new System.Windows.Forms.TextBox();
            this.sendButton = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.responseText = new System.Windows.Forms.TextBox();
            this.closeButton = new System.Windows.Forms.Button();
            this.statusGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // statusGroupBox
            // 
            this.statusGroupBox.Controls.Add(this.statusText);
            this.statusGroupBox.Location = new System.Drawing.Point(12, 12);
            this.statusGroupBox.Name = "statusGroupBox";
            this.statusGroupBox.Size = new System.Drawing.Size(340, 124);
            this.statusGroupBox.TabIndex = 0;
            this.statusGroupBox.TabStop = false;
            this.statusGroupBox.Text = "Status";
            // 
            // statusText
            // 
            this.statusText.Location = new System.Drawing.Point(12, 18);
            this.statusText.Name = "statusText";
            this.statusText.Size = new System.Drawing.Size(316, 98);
            this.statusText.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 148);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(59, 12);
            this.label1.TabIndex = 1;
            this.label1.Text = "Command:";
            // 
            // commandText
            // 
            this.commandText.Location = new System.Drawing.Point(77, 145);
            this.commandText.Name = "commandText";
            this.commandText.Size = new System.Drawing.Size(197, 19);
            this.commandText.TabIndex = 2;
            // 
            // sendButton
            // 
            this.sendButton.Location = new System.Drawing.Point(280, 143);
            this.sendButton.Name = "sendButton";
            this.sendButton.Size = new System.Drawing.Size(72, 23);
            this.sendButton.TabIndex = 3;
            this.sendButton.Text = "Send";
            this.sendButton.UseVisualStyleBackColor = true;
            this.sendButton.Click += new System.EventHandler(this.sendButton_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 176);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(59, 12);
            this.label2.TabIndex = 4;
            this.label2.Text = "Response:";
            // 
            // responseText
            // 
            this.responseText.Location = new System.Drawing.Point(77, 173);
            this.responseText.Name = "responseText";
            this.responseText.ReadOnly = true;
            this.responseText.Size = new System.Drawing.Size(275, 19);
            this.responseText.TabIndex = 5;
            // 
            // closeButton
            // 
            this.closeButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.closeButton.Location = new System.Drawing.Point(280, 205);
            this.closeButton.Name = "closeButton";
            this.closeButton.Size = new System.Drawing.Size(72, 23);
            this.closeButton.TabIndex = 6;
            this.closeButton.Text = "Close";
            this.closeButton.UseVisualStyleBackColor = true;
            // 
            // RemoteControlForm
            // 
            this.AcceptButton = this.sendButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.closeButton;
            this.ClientSize = new System.Drawing.Size(364, 240);
            this.Controls.Add(this.closeButton);
            this.Controls.Add(this.responseText);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.sendButton);
            this.Controls.Add(this.commandText);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.statusGroupBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RemoteControlForm";
            this.Text = "Remote control";
            this.statusGroupBox.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private GroupBox statusGroupBox;
        private Label statusText;
        private Label label1;
        private TextBox commandText;
        private Button sendButton;
        private Label label2;
        private TextBox responseText;
        private Button closeButton;
    }
}
