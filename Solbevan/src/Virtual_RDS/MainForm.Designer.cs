namespace Solbevan.Virtual_RDS
{
	partial class MainForm
	{
		/// <summary>
		/// Designer variable used to keep track of non-visual components.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.TextBox Texttoscroll;
		private System.Windows.Forms.Label SendMessageLbl;
		private System.Windows.Forms.ToolTip ToolTips;
		private System.Windows.Forms.OpenFileDialog OpenSourceFile;
		private System.Windows.Forms.ComboBox SelComPort;
		private System.Windows.Forms.Panel MainPanel;
		private System.Windows.Forms.TextBox PasswrdEditBox;
		private System.Windows.Forms.LinkLabel SetupLinkLbl;
		private System.Windows.Forms.Button OpenFileButt;
		private System.Windows.Forms.Button ConnectButt;
		private System.Windows.Forms.CheckBox AutoStartCheck;
		private System.Windows.Forms.CheckBox RTcheck;
		private System.Windows.Forms.CheckBox PSNcheck;
		private System.Windows.Forms.ComboBox SelBaudRate;
		private System.Windows.Forms.ComboBox SelRotation;
		private System.Windows.Forms.Label PasswordLbl;
		private System.Windows.Forms.Button SaveButt;
		private System.Windows.Forms.Label NrOfRDSConnlbl;
		private System.Windows.Forms.ComboBox SelRDSNr;
		private System.Windows.Forms.LinkLabel ViewPathsLink;
		
		/// <summary>
		/// Disposes resources used by the form.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
			this.Texttoscroll = new System.Windows.Forms.TextBox();
			this.SendMessageLbl = new System.Windows.Forms.Label();
			this.ToolTips = new System.Windows.Forms.ToolTip(this.components);
			this.SelComPort = new System.Windows.Forms.ComboBox();
			this.SelRotation = new System.Windows.Forms.ComboBox();
			this.SelBaudRate = new System.Windows.Forms.ComboBox();
			this.ConnectButt = new System.Windows.Forms.Button();
			this.OpenFileButt = new System.Windows.Forms.Button();
			this.PasswrdEditBox = new System.Windows.Forms.TextBox();
			this.SelRDSNr = new System.Windows.Forms.ComboBox();
			this.OpenSourceFile = new System.Windows.Forms.OpenFileDialog();
			this.MainPanel = new System.Windows.Forms.Panel();
			this.ViewPathsLink = new System.Windows.Forms.LinkLabel();
			this.NrOfRDSConnlbl = new System.Windows.Forms.Label();
			this.PasswordLbl = new System.Windows.Forms.Label();
			this.SaveButt = new System.Windows.Forms.Button();
			this.SetupLinkLbl = new System.Windows.Forms.LinkLabel();
			this.AutoStartCheck = new System.Windows.Forms.CheckBox();
			this.RTcheck = new System.Windows.Forms.CheckBox();
			this.PSNcheck = new System.Windows.Forms.CheckBox();
			this.MainPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// Texttoscroll
			// 
			this.Texttoscroll.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(28)))), ((int)(((byte)(37)))), ((int)(((byte)(68)))));
			this.Texttoscroll.ForeColor = System.Drawing.Color.White;
			this.Texttoscroll.Location = new System.Drawing.Point(13, 256);
			this.Texttoscroll.Name = "Texttoscroll";
			this.Texttoscroll.ReadOnly = true;
			this.Texttoscroll.Size = new System.Drawing.Size(345, 20);
			this.Texttoscroll.TabIndex = 3;
			this.ToolTips.SetToolTip(this.Texttoscroll, "Scrolling Text");
			// 
			// SendMessageLbl
			// 
			this.SendMessageLbl.AutoSize = true;
			this.SendMessageLbl.Font = new System.Drawing.Font("Eras Bd BT", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.SendMessageLbl.Location = new System.Drawing.Point(15, 279);
			this.SendMessageLbl.Name = "SendMessageLbl";
			this.SendMessageLbl.Size = new System.Drawing.Size(113, 13);
			this.SendMessageLbl.TabIndex = 6;
			this.SendMessageLbl.Text = "SENDING MESSAGE";
			// 
			// SelComPort
			// 
			this.SelComPort.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(28)))), ((int)(((byte)(37)))), ((int)(((byte)(68)))));
			this.SelComPort.ForeColor = System.Drawing.Color.White;
			this.SelComPort.FormattingEnabled = true;
			this.SelComPort.Location = new System.Drawing.Point(89, 38);
			this.SelComPort.Name = "SelComPort";
			this.SelComPort.Size = new System.Drawing.Size(85, 21);
			this.SelComPort.TabIndex = 1;
			this.ToolTips.SetToolTip(this.SelComPort, "Select Com Port");
			this.SelComPort.SelectedIndexChanged += new System.EventHandler(this.SelComPort_SelectedIndexChanged);
			// 
			// SelRotation
			// 
			this.SelRotation.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(28)))), ((int)(((byte)(37)))), ((int)(((byte)(68)))));
			this.SelRotation.ForeColor = System.Drawing.Color.White;
			this.SelRotation.FormattingEnabled = true;
			this.SelRotation.Location = new System.Drawing.Point(290, 38);
			this.SelRotation.Name = "SelRotation";
			this.SelRotation.Size = new System.Drawing.Size(49, 21);
			this.SelRotation.TabIndex = 5;
			this.ToolTips.SetToolTip(this.SelRotation, "Select Rotation Time");
			this.SelRotation.SelectedIndexChanged += new System.EventHandler(this.SelRotation_SelectedIndexChanged);
			// 
			// SelBaudRate
			// 
			this.SelBaudRate.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(28)))), ((int)(((byte)(37)))), ((int)(((byte)(68)))));
			this.SelBaudRate.ForeColor = System.Drawing.Color.White;
			this.SelBaudRate.FormattingEnabled = true;
			this.SelBaudRate.Location = new System.Drawing.Point(89, 66);
			this.SelBaudRate.Name = "SelBaudRate";
			this.SelBaudRate.Size = new System.Drawing.Size(85, 21);
			this.SelBaudRate.TabIndex = 6;
			this.ToolTips.SetToolTip(this.SelBaudRate, "Select Baud Rate");
			this.SelBaudRate.SelectedIndexChanged += new System.EventHandler(this.SelBaudRate_SelectedIndexChanged);
			// 
			// ConnectButt
			// 
			this.ConnectButt.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(28)))), ((int)(((byte)(37)))), ((int)(((byte)(68)))));
			this.ConnectButt.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("ConnectButt.BackgroundImage")));
			this.ConnectButt.Location = new System.Drawing.Point(89, 101);
			this.ConnectButt.Name = "ConnectButt";
			this.ConnectButt.Size = new System.Drawing.Size(85, 75);
			this.ConnectButt.TabIndex = 11;
			this.ToolTips.SetToolTip(this.ConnectButt, "Connect / Unconnect RDS");
			this.ConnectButt.UseVisualStyleBackColor = false;
			this.ConnectButt.Click += new System.EventHandler(this.ConnectButt_Click);
			// 
			// OpenFileButt
			// 
			this.OpenFileButt.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("OpenFileButt.BackgroundImage")));
			this.OpenFileButt.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.OpenFileButt.ForeColor = System.Drawing.Color.White;
			this.OpenFileButt.Location = new System.Drawing.Point(199, 126);
			this.OpenFileButt.Name = "OpenFileButt";
			this.OpenFileButt.Size = new System.Drawing.Size(140, 50);
			this.OpenFileButt.TabIndex = 12;
			this.ToolTips.SetToolTip(this.OpenFileButt, "Text Input File");
			this.OpenFileButt.UseVisualStyleBackColor = true;
			this.OpenFileButt.Click += new System.EventHandler(this.OpenFileButt_Click);
			// 
			// PasswrdEditBox
			// 
			this.PasswrdEditBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(28)))), ((int)(((byte)(37)))), ((int)(((byte)(68)))));
			this.PasswrdEditBox.ForeColor = System.Drawing.Color.White;
			this.PasswrdEditBox.Location = new System.Drawing.Point(114, 227);
			this.PasswrdEditBox.MaxLength = 5;
			this.PasswrdEditBox.Name = "PasswrdEditBox";
			this.PasswrdEditBox.Size = new System.Drawing.Size(163, 20);
			this.PasswrdEditBox.TabIndex = 14;
			this.ToolTips.SetToolTip(this.PasswrdEditBox, "Insert 5 chars password");
			this.PasswrdEditBox.UseSystemPasswordChar = true;
			// 
			// SelRDSNr
			// 
			this.SelRDSNr.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(28)))), ((int)(((byte)(37)))), ((int)(((byte)(68)))));
			this.SelRDSNr.ForeColor = System.Drawing.Color.White;
			this.SelRDSNr.FormattingEnabled = true;
			this.SelRDSNr.Location = new System.Drawing.Point(295, 195);
			this.SelRDSNr.Name = "SelRDSNr";
			this.SelRDSNr.Size = new System.Drawing.Size(44, 21);
			this.SelRDSNr.TabIndex = 17;
			this.ToolTips.SetToolTip(this.SelRDSNr, "Choose the RDS to which you need to associate the text file and the password");
			// 
			// OpenSourceFile
			// 
			this.OpenSourceFile.DefaultExt = "txt";
			this.OpenSourceFile.FileName = ".\\rds.txt";
			this.OpenSourceFile.Filter = "All Files (*.txt)|*.txt";
			// 
			// MainPanel
			// 
			this.MainPanel.BackColor = System.Drawing.Color.Transparent;
			this.MainPanel.Controls.Add(this.ViewPathsLink);
			this.MainPanel.Controls.Add(this.NrOfRDSConnlbl);
			this.MainPanel.Controls.Add(this.SelRDSNr);
			this.MainPanel.Controls.Add(this.SendMessageLbl);
			this.MainPanel.Controls.Add(this.PasswordLbl);
			this.MainPanel.Controls.Add(this.Texttoscroll);
			this.MainPanel.Controls.Add(this.SaveButt);
			this.MainPanel.Controls.Add(this.PasswrdEditBox);
			this.MainPanel.Controls.Add(this.SetupLinkLbl);
			this.MainPanel.Controls.Add(this.OpenFileButt);
			this.MainPanel.Controls.Add(this.ConnectButt);
			this.MainPanel.Controls.Add(this.AutoStartCheck);
			this.MainPanel.Controls.Add(this.RTcheck);
			this.MainPanel.Controls.Add(this.PSNcheck);
			this.MainPanel.Controls.Add(this.SelBaudRate);
			this.MainPanel.Controls.Add(this.SelRotation);
			this.MainPanel.Controls.Add(this.SelComPort);
			this.MainPanel.Location = new System.Drawing.Point(-1, -1);
			this.MainPanel.Name = "MainPanel";
			this.MainPanel.Size = new System.Drawing.Size(370, 337);
			this.MainPanel.TabIndex = 13;
			// 
			// ViewPathsLink
			// 
			this.ViewPathsLink.ActiveLinkColor = System.Drawing.Color.Gold;
			this.ViewPathsLink.AutoSize = true;
			this.ViewPathsLink.Font = new System.Drawing.Font("Eras Bd BT", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.ViewPathsLink.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
			this.ViewPathsLink.Location = new System.Drawing.Point(100, 199);
			this.ViewPathsLink.Name = "ViewPathsLink";
			this.ViewPathsLink.Size = new System.Drawing.Size(127, 13);
			this.ViewPathsLink.TabIndex = 19;
			this.ViewPathsLink.TabStop = true;
			this.ViewPathsLink.Text = "VIEW ALL TEXT PATHs";
			this.ViewPathsLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.ViewPathsLink_LinkClicked);
			// 
			// NrOfRDSConnlbl
			// 
			this.NrOfRDSConnlbl.AutoSize = true;
			this.NrOfRDSConnlbl.Font = new System.Drawing.Font("Eras Bd BT", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.NrOfRDSConnlbl.Location = new System.Drawing.Point(259, 199);
			this.NrOfRDSConnlbl.Name = "NrOfRDSConnlbl";
			this.NrOfRDSConnlbl.Size = new System.Drawing.Size(30, 14);
			this.NrOfRDSConnlbl.TabIndex = 18;
			this.NrOfRDSConnlbl.Text = "RDS";
			// 
			// PasswordLbl
			// 
			this.PasswordLbl.AutoSize = true;
			this.PasswordLbl.Font = new System.Drawing.Font("Eras Bd BT", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.PasswordLbl.Location = new System.Drawing.Point(15, 232);
			this.PasswordLbl.Name = "PasswordLbl";
			this.PasswordLbl.Size = new System.Drawing.Size(69, 13);
			this.PasswordLbl.TabIndex = 16;
			this.PasswordLbl.Text = "PASSWORD";
			// 
			// SaveButt
			// 
			this.SaveButt.Font = new System.Drawing.Font("Eras Bd BT", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.SaveButt.ForeColor = System.Drawing.Color.Black;
			this.SaveButt.Location = new System.Drawing.Point(283, 227);
			this.SaveButt.Name = "SaveButt";
			this.SaveButt.Size = new System.Drawing.Size(75, 23);
			this.SaveButt.TabIndex = 15;
			this.SaveButt.Text = "Password";
			this.SaveButt.UseVisualStyleBackColor = true;
			this.SaveButt.Click += new System.EventHandler(this.SaveButt_Click);
			// 
			// SetupLinkLbl
			// 
			this.SetupLinkLbl.ActiveLinkColor = System.Drawing.Color.Gold;
			this.SetupLinkLbl.AutoSize = true;
			this.SetupLinkLbl.Font = new System.Drawing.Font("Eras Bd BT", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.SetupLinkLbl.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
			this.SetupLinkLbl.Location = new System.Drawing.Point(19, 199);
			this.SetupLinkLbl.Name = "SetupLinkLbl";
			this.SetupLinkLbl.Size = new System.Drawing.Size(50, 13);
			this.SetupLinkLbl.TabIndex = 13;
			this.SetupLinkLbl.TabStop = true;
			this.SetupLinkLbl.Text = "CONFIG";
			this.SetupLinkLbl.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.SetupLinkLbl_LinkClicked);
			// 
			// AutoStartCheck
			// 
			this.AutoStartCheck.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(28)))), ((int)(((byte)(37)))), ((int)(((byte)(68)))));
			this.AutoStartCheck.Font = new System.Drawing.Font("Eras Bd BT", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.AutoStartCheck.Location = new System.Drawing.Point(22, 122);
			this.AutoStartCheck.Name = "AutoStartCheck";
			this.AutoStartCheck.Size = new System.Drawing.Size(62, 54);
			this.AutoStartCheck.TabIndex = 10;
			this.AutoStartCheck.Text = "Auto Start";
			this.AutoStartCheck.UseVisualStyleBackColor = false;
			this.AutoStartCheck.CheckedChanged += new System.EventHandler(this.AutoStartCheck_CheckChanged);
			// 
			// RTcheck
			// 
			this.RTcheck.AutoSize = true;
			this.RTcheck.Location = new System.Drawing.Point(297, 101);
			this.RTcheck.Name = "RTcheck";
			this.RTcheck.Size = new System.Drawing.Size(15, 14);
			this.RTcheck.TabIndex = 9;
			this.RTcheck.UseVisualStyleBackColor = true;
			this.RTcheck.CheckedChanged += new System.EventHandler(this.RTcheck_CheckedChanged);
			// 
			// PSNcheck
			// 
			this.PSNcheck.AutoSize = true;
			this.PSNcheck.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(28)))), ((int)(((byte)(37)))), ((int)(((byte)(68)))));
			this.PSNcheck.Location = new System.Drawing.Point(297, 73);
			this.PSNcheck.Name = "PSNcheck";
			this.PSNcheck.Size = new System.Drawing.Size(15, 14);
			this.PSNcheck.TabIndex = 7;
			this.PSNcheck.UseVisualStyleBackColor = false;
			this.PSNcheck.CheckedChanged += new System.EventHandler(this.PSNcheck_CheckedChanged);
			// 
			// MainForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(28)))), ((int)(((byte)(37)))), ((int)(((byte)(68)))));
			this.ClientSize = new System.Drawing.Size(366, 335);
			this.Controls.Add(this.MainPanel);
			this.ForeColor = System.Drawing.Color.White;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.Name = "MainForm";
			this.Text = "Virtual RDS";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
			this.MainPanel.ResumeLayout(false);
			this.MainPanel.PerformLayout();
			this.ResumeLayout(false);
		}
	}
}
