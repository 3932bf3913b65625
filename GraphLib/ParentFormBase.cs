/*
 * MDI main window of the graph viewer. It loads measured data from files or a connected device,
 * shows each data set in a GraphForm child after a settings dialog, and handles printing,
 * clipboard copy and cursor mode for those children. The Command-taking constructor runs the init
 * command to get the data, device and setting-form factories and the menu language table.
 * executeProgrssiveCommand shows progress in the status strip while long work runs and disables
 * the device menus until it ends. Which menus are enabled follows the active MDI child.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace GraphLib
{
	/// <summary>
	/// ParentFormBase の概要の説明です。
	/// </summary>
	public class ParentFormBase : System.Windows.Forms.Form, ProgressiveCommandExecuter
	{
		protected System.Windows.Forms.MainMenu mainMenu;
		protected System.Windows.Forms.MenuItem fileMenu;
		protected System.Windows.Forms.MenuItem fileOpenMenu;
		protected System.Windows.Forms.MenuItem windowMenu;
		protected System.Windows.Forms.MenuItem graphMenu;
		protected System.Windows.Forms.MenuItem cursorMenu;
		protected System.Windows.Forms.MenuItem cursorHairMenu;
		protected System.Windows.Forms.MenuItem cursorDataMenu;
		#region  Designer support code
		protected System.Windows.Forms.MenuItem graphShowMenu;
		protected System.Windows.Forms.MenuItem cursorNoneMenu;
		protected System.Windows.Forms.MenuItem fileSaveMenu;
		protected System.Windows.Forms.MenuItem filePrintMenu;
		protected System.Windows.Forms.MenuItem menuItem13;
		protected System.Windows.Forms.MenuItem fileExitMenu;
		protected System.Windows.Forms.MenuItem fileDeviceOpenMenu;
		protected System.Windows.Forms.MenuItem deviceRemoteMenu;
		#endregion
		/// <summary> 
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.PrintDialog printDialog;
		private System.Drawing.Printing.PrintDocument printDocument;
		protected System.Windows.Forms.MenuItem filePageSetupMenu;
		private System.Windows.Forms.PageSetupDialog pageSetupDialog;
		protected System.Windows.Forms.MenuItem filePrintPreviewMenu;
		private System.Windows.Forms.PrintPreviewDialog printPreviewDialog;
		protected System.Windows.Forms.MenuItem fileCopyToClipBoardMenu;
		protected System.Windows.Forms.MenuItem menuItem2;
		protected System.Windows.Forms.SaveFileDialog saveFileDialog;
		protected System.Windows.Forms.OpenFileDialog openFileDialog;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.MenuItem deviceMenu;
		protected System.Windows.Forms.MenuItem deviceConnectionMenu;
		/// <summary>
		/// New GraphForms are created with this mode, and the CursorMode setter pushes it to every
		/// open child.
		/// </summary>
		private CursorMode cursorMode;
		protected MeasuredDataFactory dataFactory;
		protected DeviceFactory deviceFactory;
		protected System.Windows.Forms.StatusStrip statusStrip;
		private System.Windows.Forms.ToolStripStatusLabel statusLabel;
		private System.Windows.Forms.ToolStripProgressBar progressBar;
		protected SettingFormFactory settingFormFactory;
		/// <summary>
		/// Menus disabled while a progressive command runs.
		/// </summary>
		protected System.Windows.Forms.MenuItem[] deviceMenuItems;
		private System.Windows.Forms.MenuItem helpMenu;
		private System.Windows.Forms.MenuItem helpAboutMenu;
		/// <summary>
		/// Menus that need a graph; they are enabled only while an MDI child is active.
		/// </summary>
		protected System.Windows.Forms.MenuItem[] graphMenuItems;

		public ParentFormBase()
		{
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();
		}

		public ParentFormBase(Command initCommand)
		{
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();
			this.MdiChildActivate += new System.EventHandler(ParentFormBase_MdiChildActivate);
			this.deviceMenuItems = new MenuItem[]{deviceConnectionMenu,fileDeviceOpenMenu,deviceRemoteMenu};
			this.graphMenuItems = new MenuItem[]{filePrintMenu,filePrintPreviewMenu,fileCopyToClipBoardMenu,fileSaveMenu,graphShowMenu};

			// Graphs print in landscape, with the 1-inch margins of a default Margins object.
			printDocument.DefaultPageSettings.Landscape = true;
			printDocument.DefaultPageSettings.Margins = new Margins();

			// The returned Hashtable must hold the dataFactory, deviceFactory, settingFormFactory
			// and languageSetting entries. A missing dataFactory entry makes the next line throw.
			Hashtable returnValues = initCommand.execute();
			this.dataFactory = (MeasuredDataFactory)returnValues["dataFactory"];
			this.dataFactory.Executer = this;
			this.deviceFactory = (DeviceFactory)returnValues["deviceFactory"];
			this.settingFormFactory = (SettingFormFactory)returnValues["settingFormFactory"];

			//言語設定を移す
			new SetMenuLanguageCommand(this.Menu.MenuItems,(Hashtable)returnValues["languageSetting"]).execute();
		}

		/// <summary>
		/// 使用されているリソースに後処理を実行します。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows フォーム デザイナ生成のコード
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ParentFormBase));
			this.mainMenu = new System.Windows.Forms.MainMenu(this.components);
			this.fileMenu = new System.Windows.Forms.MenuItem();
			this.fileOpenMenu = new System.Windows.Forms.MenuItem();
			this.fileDeviceOpenMenu = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.fileSaveMenu = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.filePageSetupMenu = new System.Windows.Forms.MenuItem();
			this.filePrintPreviewMenu = new System.Windows.Forms.MenuItem();
			this.filePrintMenu = new System.Windows.Forms.MenuItem();
			this.menuItem13 = new System.Windows.Forms.MenuItem();
			this.fileCopyToClipBoardMenu = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.fileExitMenu = new System.Windows.Forms.MenuItem();
			this.deviceMenu = new System.Windows.Forms.MenuItem();
			this.deviceRemoteMenu = new System.Windows.Forms.MenuItem();
			this.deviceConnectionMenu = new System.Windows.Forms.MenuItem();
			this.graphMenu = new System.Windows.Forms.MenuItem();
			this.graphShowMenu = new System.Windows.Forms.MenuItem();
			this.cursorMenu = new System.Windows.Forms.MenuItem();
			this.cursorNoneMenu = new System.Windows.Forms.MenuItem();
			this.cursorHairMenu = new System.Windows.Forms.MenuItem();
			this.cursorDataMenu = new System.Windows.Forms.MenuItem();
			this.windowMenu = new System.Windows.Forms.MenuItem();
			this.helpMenu = new System.Windows.Forms.MenuItem();
			this.helpAboutMenu = new System.Windows.Forms.MenuItem();
			this.printDialog = new System.Windows.Forms.PrintDialog();
			this.printDocument = new System.Drawing.Printing.PrintDocument();
			this.pageSetupDialog = new System.Windows.Forms.PageSetupDialog();
			this.printPreviewDialog = new System.Windows.Forms.PrintPreviewDialog();
			this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
			this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.statusStrip = new System.Windows.Forms.StatusStrip();
			this.statusLabel = new System.Windows.Forms.ToolStripStatusLabel();
			this.progressBar = new System.Windows.Forms.ToolStripProgressBar();
			this.statusStrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// mainMenu
			// 
			this.mainMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.fileMenu,
            this.deviceMenu,
            this.graphMenu,
            this.cursorMenu,
            this.windowMenu,
            this.helpMenu});
			// 
			// fileMenu
			// 
			this.fileMenu.Index = 0;
			this.fileMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.fileOpenMenu,
            this.fileDeviceOpenMenu,
            this.menuItem3,
            this.fileSaveMenu,
            this.menuItem4,
            this.filePageSetupMenu,
            this.filePrintPreviewMenu,
            this.filePrintMenu,
            this.menuItem13,
            this.fileCopyToClipBoardMenu,
            this.menuItem2,
            this.fileExitMenu});
			this.fileMenu.Text = "file";
			// 
			// fileOpenMenu
			// 
			this.fileOpenMenu.Index = 0;
			this.fileOpenMenu.Text = "file_open";
			this.fileOpenMenu.Click += new System.EventHandler(this.fileOpenMenu_Click);
			// 
			// fileDeviceOpenMenu
			// 
			this.fileDeviceOpenMenu.Index = 1;
			this.fileDeviceOpenMenu.Text = "file_device_open";
			this.fileDeviceOpenMenu.Click += new System.EventHandler(this.fileDeviceOpenMenu_Click);
			// 
			// menuItem3
			// 
			this.menuItem3.Index = 2;
			this.menuItem3.Text = "-";
			// 
			// fileSaveMenu
			// 
			this.fileSaveMenu.Enabled = false;
			this.fileSaveMenu.Index = 3;
			this.fileSaveMenu.Text = "file_save";
			// 
			// menuItem4
			// 
			this.menuItem4.Index = 4;
			this.menuItem4.Text = "-";
			// 
			// filePageSetupMenu
			// 
			this.filePageSetupMenu.Index = 5;
			this.filePageSetupMenu.Text = "file_page_setup";
			this.filePageSetupMenu.Click += new System.EventHandler(this.filePageSetupMenu_Click);
			// 
			// filePrintPreviewMenu
			// 
			this.filePrintPreviewMenu.Enabled = false;
			this.filePrintPreviewMenu.Index = 6;
			this.filePrintPreviewMenu.Text = "file_print_preview";
			this.filePrintPreviewMenu.Click += new System.EventHandler(this.filePrintPreviewMenu_Click);
			// 
			// filePrintMenu
			// 
			this.filePrintMenu.Enabled = false;
			this.filePrintMenu.Index = 7;
			this.filePrintMenu.Text = "file_print";
			this.filePrintMenu.Click += new System.EventHandler(this.filePrintMenu_Click);
			// 
			// menuItem13
			// 
			this.menuItem13.Index = 8;
			this.menuItem13.Text = "-";
			// 
			// fileCopyToClipBoardMenu
			// 
			this.fileCopyToClipBoardMenu.Enabled = false;
			this.fileCopyToClipBoardMenu.Index = 9;
			this.fileCopyToClipBoardMenu.Text = "file_copy_to_clipboard";
			this.fileCopyToClipBoardMenu.Click += new System.EventHandler(this.fileCopyToClipBoard_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.Index = 10;
			this.menuItem2.Text = "-";
			// 
			// fileExitMenu
			// 
			this.fileExitMenu.Index = 11;
			this.fileExitMenu.Text = "file_exit";
			this.fileExitMenu.Click += new System.EventHandler(this.fileExitMenu_Click);
			// 
			// deviceMenu
			// 
			this.deviceMenu.Index = 1;
			this.deviceMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.deviceRemoteMenu,
            this.deviceConnectionMenu});
			this.deviceMenu.Text = "device";
			// 
			// deviceRemoteMenu
			// 
			this.deviceRemoteMenu.Index = 0;
			this.deviceRemoteMenu.Text = "device_remote";
			// 
			// deviceConnectionMenu
			// 
			this.deviceConnectionMenu.Index = 1;
			this.deviceConnectionMenu.Text = "device_connection";
			this.deviceConnectionMenu.Click += new System.EventHandler(this.deviceConnectionMenu_Click);
			// 
			// graphMenu
			// 
			this.graphMenu.Index = 2;
			this.graphMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.graphShowMenu});
			this.graphMenu.Text = "graph";
			// 
			// graphShowMenu
			// 
			this.graphShowMenu.Enabled = false;
			this.graphShowMenu.Index = 0;
			this.graphShowMenu.Text = "graph_show";
			this.graphShowMenu.Click += new System.EventHandler(this.graphShowMenu_Click);
			// 
			// cursorMenu
			// 
			this.cursorMenu.Index = 3;
			this.cursorMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.cursorNoneMenu,
            this.cursorHairMenu,
            this.cursorDataMenu});
			this.cursorMenu.Text = "cursor";
			// 
			// cursorNoneMenu
			// 
			this.cursorNoneMenu.Checked = true;
			this.cursorNoneMenu.Index = 0;
			this.cursorNoneMenu.Text = "cursor_none";
			this.cursorNoneMenu.Click += new System.EventHandler(this.cursorNoneMenu_Click);
			// 
			// cursorHairMenu
			// 
			this.cursorHairMenu.Index = 1;
			this.cursorHairMenu.Text = "cursor_hair";
			this.cursorHairMenu.Click += new System.EventHandler(this.cursorHairMenu_Click);
			// 
			// cursorDataMenu
			// 
			this.cursorDataMenu.Index = 2;
			this.cursorDataMenu.Text = "cursor_data";
			this.cursorDataMenu.Click += new System.EventHandler(this.cursorDataMenu_Click);
			// 
			// windowMenu
			// 
			this.windowMenu.Index = 4;
			this.windowMenu.MdiList = true;
			this.windowMenu.Text = "window";
			// 
			// helpMenu
			// 
			this.helpMenu.Index = 5;
			this.helpMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.helpAboutMenu});
			this.helpMenu.Text = "help";
			// 
			// helpAboutMenu
			// 
			this.helpAboutMenu.Index = 0;
			this.helpAboutMenu.Text = "help_about";
			this.helpAboutMenu.Click += new System.EventHandler(this.helpAboutMenu_Click);
			// 
			// printDialog
			// 
			this.printDialog.Document = this.printDocument;
			this.printDialog.UseEXDialog = true;
			// 
			// printDocument
			// 
			this.printDocument.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.printDocument_PrintPage);
			// 
			// pageSetupDialog
			// 
			this.pageSetupDialog.Document = this.printDocument;
			// 
			// printPreviewDialog
			// 
			this.printPreviewDialog.AutoScrollMargin = new System.Drawing.Size(0, 0);
			this.printPreviewDialog.AutoScrollMinSize = new System.Drawing.Size(0, 0);
			this.printPreviewDialog.ClientSize = new System.Drawing.Size(400, 300);
			this.printPreviewDialog.Document = this.printDocument;
			this.printPreviewDialog.Enabled = true;
			this.printPreviewDialog.Icon = ((System.Drawing.Icon)(resources.GetObject("printPreviewDialog.Icon")));
			this.printPreviewDialog.Name = "printPreviewDialog";
			this.printPreviewDialog.Visible = false;
			// 
			// saveFileDialog
			// 
			this.saveFileDialog.DefaultExt = "csv";
			this.saveFileDialog.Filter = "CSV files (*.csv)|*.csv|All files|*.*";
			// 
			// openFileDialog
			// 
			this.openFileDialog.Filter = "Data files (*.csv;*.dat)|*.csv;*.dat|All files|*.*";
			// 
			// statusStrip
			// 
			this.statusStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Visible;
			this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.statusLabel,
            this.progressBar});
			this.statusStrip.Location = new System.Drawing.Point(0, 401);
			this.statusStrip.Name = "statusStrip";
			this.statusStrip.Size = new System.Drawing.Size(664, 22);
			this.statusStrip.TabIndex = 1;
			// 
			// statusLabel
			// 
			this.statusLabel.BackColor = System.Drawing.Color.Transparent;
			this.statusLabel.Name = "statusLabel";
			this.statusLabel.Size = new System.Drawing.Size(649, 17);
			this.statusLabel.Spring = true;
			this.statusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// progressBar
			// 
			this.progressBar.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.progressBar.Name = "progressBar";
			this.progressBar.Size = new System.Drawing.Size(100, 16);
			this.progressBar.Visible = false;
			// 
			// ParentFormBase
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Window;
			this.ClientSize = new System.Drawing.Size(664, 423);
			this.Controls.Add(this.statusStrip);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.IsMdiContainer = true;
			this.Menu = this.mainMenu;
			this.Name = "ParentFormBase";
			this.Text = "FRA Data Display Software";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.MdiChildActivate += new System.EventHandler(this.ParentFormBase_MdiChildActivate);
			this.statusStrip.ResumeLayout(false);
			this.statusStrip.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// When graphs are already open, TargetSelectForm asks whether to add the data to an
		/// existing graph or start a new one, and cancelling drops the data. With no children open,
		/// the data always goes to a new graph with its settings dialog.
		/// </summary>
		private void open( MeasuredData measuredData )
		{
			GraphForm targetForm = null;
			bool shouldCancel = false;
			bool showSetting = true;

			if( this.MdiChildren.Length > 0 ){
				using( TargetSelectForm form = new TargetSelectForm( this.MdiChildren ) ){
					if( form.ShowDialog( this ) != DialogResult.Cancel ){
						targetForm = form.Target;
					}else{
						shouldCancel = true;
					}
					showSetting = form.ShowSetting;
				}
			}
			if( ! shouldCancel ){
				if( showSetting ){
					openAndShowSetting( targetForm, measuredData );
				}else{
					open( targetForm, measuredData );
				}
			}
		}

		/// <summary>
		/// Builds the settings dialog either from the target's current setting, axes and data, with
		/// any new data appended, or for a fresh graph, and applies the result only on OK. With a
		/// target and null measuredData, as graphShowMenu passes, the existing graph is simply
		/// re-edited.
		/// </summary>
		private void openAndShowSetting( GraphForm target, MeasuredData measuredData )
		{
			GraphSettingFormInterface graphSettingForm = null;
			if( target != null ){
				// 指定したターゲットに設定を反映して開く
				GraphSetting graphSetting = target.GraphSetting;
				AxisSet axisSet = target.AxisSet;
				graphSettingForm = settingFormFactory.createGraphSettingForm(
					( measuredData == null ) ? target.MeasuredData : Utility.concatArray( target.MeasuredData, measuredData ),
					graphSetting,
					axisSet
				);
			}else{
				// 新規グラフを開く
				graphSettingForm = settingFormFactory.createGraphSettingForm( measuredData );
			}

			if( graphSettingForm.ShowDialog() == DialogResult.OK ){
				GraphSetting graphSetting = graphSettingForm.GraphSetting;
				AxisSet axisSet = graphSettingForm.AxisSet;
				MeasuredData[] data = graphSettingForm.Data;
				if( target != null ){
					target.GraphSetting = graphSetting;
					target.AxisSet = axisSet;
					target.MeasuredData = data;
					// Moves the data cursor back to the origin after the data has been replaced.
					target.ReLocateDataCursor( new Point(0,0) );
					target.Invalidate(true);
					target.Activate();
					this.checkGraph( target );
				}else{
					// 新規グラフを開く
					GraphForm graphForm = new GraphForm( data, graphSetting, axisSet, this.cursorMode );
					// A new graph is attached and shown only if it has active data.
					if( graphForm.ActiveData != null ){
						graphForm.MdiParent = this;
						graphForm.Show();
						graphForm.WindowState = FormWindowState.Maximized;

						this.checkGraph(graphForm);
					}
				}
			}
			((IDisposable)graphSettingForm).Dispose();
		}
		private void open( GraphForm target, MeasuredData measuredData )
		{
			// Appends the new data to the target's existing array without opening the settings
			// dialog.
			target.MeasuredData = Utility.concatArray( target.MeasuredData, measuredData );
			target.Invalidate(true);
		}

		private void fileOpenMenu_Click(object sender, System.EventArgs e)
		{
			if( this.openFileDialog.ShowDialog( this ) == DialogResult.OK ){
				try{
					// Any exception while reading the file or during the dialogs that follow is
					// reported with this one message.
					open( dataFactory.fromFile( this.openFileDialog.FileName ) );
				}catch( Exception ){
					Utility.showErrorMessage("Failed to read file.");
				}
			}
		}
		private void fileDeviceOpenMenu_Click(object sender, System.EventArgs e)
		{
			try{
				// Opens the device from the current connection setting and reads data from it with
				// the configured model, then sends the result through the same open flow as a
				// file.
				open( dataFactory.fromDevice( deviceFactory.open(), 0, deviceFactory.Setting.model ) );
			}catch{
				Utility.showErrorMessage("Failed to open device.");
			}
		}
		#region 書き換え＆コピー
	
		private void ParentFormBase_MdiChildActivate(object sender, System.EventArgs e)
		{
			// The cast expects every MDI child to be a GraphForm. A null active child, as when the
			// last window closes, disables the graph menus.
			GraphForm graphForm = (GraphForm)this.ActiveMdiChild;
			
			bool shouldActivateMenus = graphForm != null;

			foreach( MenuItem menu in this.graphMenuItems ){
				menu.Enabled = shouldActivateMenus;
			}

			if( shouldActivateMenus ){
				checkGraph(graphForm);
			}
		}

		private void graphShowMenu_Click(object sender, System.EventArgs e)
		{
			Form mdiForm = this.ActiveMdiChild;
			if( mdiForm != null ){
				openAndShowSetting( (GraphForm)mdiForm, null	);
			}else{
				Utility.showErrorMessage("Graph is not selected.");
			}
		}

		private void fileExitMenu_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void checkGraph(GraphForm graphForm)
		{
			// Save depends on whether the graph has active data, separately from the other graph
			// menus.
			this.fileSaveMenu.Enabled = graphForm.ActiveData != null ;
		}

		private void cursorNoneMenu_Click(object sender, System.EventArgs e)
		{
			this.CursorMode = GraphLib.CursorMode.None;
		}

		private void cursorHairMenu_Click(object sender, System.EventArgs e)
		{
			this.CursorMode = GraphLib.CursorMode.Hair;
		}

		private void cursorDataMenu_Click(object sender, System.EventArgs e)
		{
			this.CursorMode = GraphLib.CursorMode.Data;
		}

		/// <summary>
		/// Write-only. Setting it updates and repaints every child and moves the check mark so
		/// exactly one cursor item is checked.
		/// </summary>
		private CursorMode CursorMode{
			set{
				cursorMode = value;
				foreach( Form child in this.MdiChildren ){
					GraphForm graphForm = (GraphForm)child;
					graphForm.CursorMode = this.cursorMode;
					graphForm.Invalidate();
				}
				this.cursorNoneMenu.Checked = cursorMode == GraphLib.CursorMode.None;
				this.cursorHairMenu.Checked = cursorMode == GraphLib.CursorMode.Hair;
				this.cursorDataMenu.Checked = cursorMode == GraphLib.CursorMode.Data;
			}
		}

		private void filePrintMenu_Click(object sender, System.EventArgs e)
		{
			try{
				if( this.printDialog.ShowDialog( this ) == DialogResult.OK ){
					this.printDocument.Print();
				}
			}catch{
				Utility.showErrorMessage("Failed to print a graph.");
			}
		}

		private void printDocument_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
		{
			GraphForm mdiForm = (GraphForm)this.ActiveMdiChild;
			if( mdiForm != null ){
				// Draws in device pixels rather than the default hundredths of an inch.
				e.Graphics.PageUnit = GraphicsUnit.Pixel;
				// Only the active graph is printed; with no active child the page stays blank.
				mdiForm.draw(e.Graphics,null,true);
			}
		}

		private void filePageSetupMenu_Click(object sender, System.EventArgs e)
		{
			try{
				this.pageSetupDialog.ShowDialog(this);
			}catch( Exception ee ){
				Utility.showErrorMessage( ee.Message );
			}
		}

		private void filePrintPreviewMenu_Click(object sender, System.EventArgs e)
		{
			// The document's controller is saved and restored after the preview, even if the
			// dialog throws, so a later Print uses the same controller as before.
			PrintController printController = this.printDocument.PrintController;
			try{
				this.printPreviewDialog.ShowDialog(this);
			}catch(Exception ee){
				Utility.showErrorMessage( ee.Message );
			}
			this.printDocument.PrintController = printController;
		}

		private void fileCopyToClipBoard_Click(object sender, System.EventArgs e)
		{
			GraphForm mdiForm = (GraphForm)this.ActiveMdiChild;
			if( mdiForm != null ){
				using( Bitmap bitmap = mdiForm.getBitmap() ){
					// Passing true keeps the image on the clipboard after the application exits;
					// the local bitmap is disposed once copied.
					Clipboard.SetDataObject( bitmap, true );
				}
			}
		}

		#endregion

		#region 追加

		private void deviceConnectionMenu_Click(object sender, System.EventArgs e)
		{
			using(Form form = settingFormFactory.createConnectionSettingForm( deviceFactory )){
				form.ShowDialog(this);
			}
		}

		#endregion

		/// <summary>
		/// Disables the device menus, shows the progress bar and label, subscribes to the command's
		/// Progress event and runs the command on the UI thread. The finally block hides the bar
		/// and re-enables the menus even when execute throws.
		/// </summary>
		public T executeProgrssiveCommand<T>(ProgressiveCommand<T> command)
		{
			try
			{
				for(int i = 0; i < deviceMenuItems.Length; i++)
				{
					deviceMenuItems[i].Enabled = false;
				}

				this.progressBar.Value = progressBar.Minimum;
				this.progressBar.Visible = true;
				this.statusLabel.Visible = true;
				// Lets the newly shown progress bar repaint before the blocking command starts.
				Application.DoEvents();
				command.Progress += new ProgressEventHandler(command_Progress);

				return command.execute();
			}
			finally
			{
				this.progressBar.Visible = false;
				this.statusLabel.Visible = false;
				for(int i = 0; i < deviceMenuItems.Length; i++)
				{
					deviceMenuItems[i].Enabled = true;
				}
			}
		}
		protected void command_Progress(Object sender, ProgressEventArgs e)
		{
			// Interpolates degree between Minimum and Maximum: with 0 and 100 and a degree of
			// 0.25, Value becomes 25. A degree outside 0 to 1 gives an out-of-range Value, which
			// the progress bar rejects with an exception.
			this.progressBar.Value = (int)(progressBar.Minimum * (1.0f - e.degree) + progressBar.Maximum * e.degree);
			this.statusLabel.Text = e.status;
			// Pumps messages so the bar and label repaint while the command keeps the UI thread
			// busy.
			Application.DoEvents();
		}

		#region 追加

		private void helpAboutMenu_Click(object sender, System.EventArgs e)
		{
			using( AboutBox aboutBox = new AboutBox() ){
				// Shown without an owner, unlike the other dialogs here.
				aboutBox.ShowDialog();
			}
		}

		#endregion
	}
}
