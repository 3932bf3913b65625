/*
 * The main window of the application, built on ParentFormBase. Main starts it with an
 * InitApplicationCommand. The device menu opens a connection through deviceFactory, reads the
 * device status through executeProgrssiveCommand, and shows a modal RemoteControlForm on the
 * device's controller. The save menu writes the active graph child's data to a file picked in
 * saveFileDialog.
 */
namespace Graph
{
    using System;
    using System.Windows.Forms;
    using GraphLib;
    using System.Runtime.InteropServices;

    /// <summary>
    /// メインフォームクラス
    /// </summary>
    public class ParentForm : ParentFormBase
    {
        /// <summary>
        /// 新規メインフォーム
        /// </summary>
        public ParentForm()
        {
            // Required for Windows Form Designer support
            this.InitializeComponent(); 
        }

        public ParentForm(Command initCommand) : base(initCommand)
        {
            // Required for Windows Form Designer support
            this.InitializeComponent(); 
        }

        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// </summary>
        [STAThread]
        static void Main()
        {
            // STAThread is required by Windows Forms. The init command is handed to the base
            // constructor through the second constructor.
            Application.Run(new ParentForm(new InitApplicationCommand()));
        }

        /// <summary>
        /// デバイス制御メニュー押下イベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void deviceRemoteMenu_Click(object sender, EventArgs e)
        {
            FRABase.ControllerBase controller;
            FRABase.Status status;
            try
            {
                // The setting's model picks the wrapper type; both branches follow the same open,
                // read-status, show-dialog sequence.
                if (deviceFactory.Setting.model.Equals("FRA51602") || deviceFactory.Setting.model.Equals("FRA51615"))
                {
                    using (FRA516xx fraDevice = new FRA516xx(deviceFactory.open()))
                    {
                        // The status is read before the dialog opens so RemoteControlForm starts
                        // with it. The nested usings dispose the form, controller and device in
                        // reverse order once the dialog closes.
                        status = executeProgrssiveCommand(new FRA516xx.GetStatusCommand516xx(fraDevice));
                        using (controller = fraDevice.getController())
                        {
                            using (RemoteControlForm remoteForm = new RemoteControlForm(controller, status))
                            {
                                remoteForm.ShowDialog(this);
                            }
                        }
                    }
                }
                else
                {
                    using (FRA5097 fraDevice = new FRA5097(deviceFactory.open()))
                    {
                        status = executeProgrssiveCommand(new FRA5097.GetStatusCommand5097(fraDevice));
                        using (controller = fraDevice.getController())
                        {
                            using (RemoteControlForm remoteForm = new RemoteControlForm(controller, status))
                            {
                                remoteForm.ShowDialog(this);
                            }
                        }
                    }
                }
            }
            catch (COMException)
            {
                // A COMException gets a fixed message; any other exception shows its own message.
                Utility.showErrorMessage("Failed to open device.");
            }
            catch (Exception ex)
            {
                Utility.showErrorMessage(ex.Message);
            }
        }

        /// <summary>
        /// データの保存ボタンの押下イベント。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void fileSaveMenu_Click(object sender, EventArgs e)
        {
            // The handler does nothing without an active MDI child.
            if (ActiveMdiChild != null)
            {
                try
                {
                    DialogResult result = saveFileDialog.ShowDialog(this);

                    if (result == DialogResult.OK)
                    {
                        // FileMode.Create overwrites an existing file of the same name. A child
                        // that is not a GraphForm makes the cast throw, which the catch reports.
                        System.IO.Stream stream
                            = new System.IO.FileStream(saveFileDialog.FileName, System.IO.FileMode.Create);
                        ((GraphForm)ActiveMdiChild).ActiveData.writeToStream(stream, new AxisSetFGP());
                       
                    }
                }
                catch
                {
                    // Every failure, from the dialog, the file or the write, ends in this single
                    // message.
                    Utility.showErrorMessage("Failed to save data.");
                }

            }
        }

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ParentForm));
            this.SuspendLayout();
            // 
            // fileSaveMenu
            // 
            this.fileSaveMenu.Click += new System.EventHandler(this.fileSaveMenu_Click);
            // 
            // deviceRemoteMenu
            // 
            this.deviceRemoteMenu.Click += new System.EventHandler(this.deviceRemoteMenu_Click);
            // 
            // ParentForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(664, 461);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "ParentForm";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
