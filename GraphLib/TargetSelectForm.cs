/*
 * A dialog that lists "(New graph)" and then the given GraphForms, with an active one preselected.
 * After it closes, Target returns the chosen GraphForm, or null for "(New graph)", and ShowSetting
 * tells whether the setting path was taken. OK and Setting both return DialogResult.OK, so callers
 * must read ShowSetting to tell them apart.
 */
namespace GraphLib {
    using System;
    using System.Windows.Forms;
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
                // Every element must be a GraphForm; anything else throws InvalidCastException
                // here.
                GraphForm f = (GraphForm)form;
                targetList.Items.Add(f);
                // If no form is active, nothing is selected and Target returns null.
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
            // While "(New graph)" is selected, OK also sets ShowSetting, so a new graph is always
            // opened through the settings. Picking any other entry detaches that handler again.
            if(targetList.SelectedIndex == 0) {
                okButton.Click += new EventHandler(showSettingButton_Click);
            } else {
                okButton.Click -= new EventHandler(showSettingButton_Click);
            }
        }
        /// <summary>
        /// Records that settings were asked for; the caller reads ShowSetting after the dialog
        /// closes.
        /// </summary>
        private void showSettingButton_Click(object sender, EventArgs e) {
            showSetting = true;
            Close();
        }

        ///
        /// Selected target, or null otherwise.
        public GraphForm Target {
            get {
                // Null is returned for the "(New graph)" string and for no selection.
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
