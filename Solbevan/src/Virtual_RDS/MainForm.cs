/*
 * Runs the main window of the virtual RDS tool. The constructor reads the company name from the
 * registry, then loads or creates the settings file and opens the log. It then builds and fills
 * the controls, makes sure every RDS password slot in the registry holds a value, and connects at
 * once when autostart is set. Control handlers write the user's choices into the shared `setting`
 * object, which is saved on close, after the config dialog and after the path list is confirmed.
 * The connect button toggles an `Rds` object; its Connected/Disconnected events set `ConnFlag`,
 * lock or unlock the settings controls and swap the button image. The setters marshal onto the UI
 * thread, and the form hands itself to `Rds` through `IMainForm`.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Windows.Forms;
using Solbevan.Util.Common;
using Solbevan.Util.DeviceLink;
using Solbevan.Virtual_RDS.Properties;


namespace Solbevan.Virtual_RDS
{
	public partial class MainForm : Form, IMainForm
	{
		// Thread safe delegates
		private delegate void EnableDelegate(bool en);
		private delegate void ImageDelegate(Image newImage);
		private delegate void WriteDelegate(string message);

		/// <summary>
		/// Single settings object shared by every handler and by the `Rds` object through
		/// `IMainForm.Setting`, which can also replace it.
		/// </summary>
		private VirtualRdsSettings setting;
		private SetupForm cfg;
		private IRegEditor registryEd;
		private ILogger log;
		private IFileReadWrite RDSTxt;
		private string SettingFilePath;
		/// <summary>
		/// A new instance is built on every connect attempt in InitConnection.
		/// </summary>
		private IRds rds;
		/// <summary>
		/// Set true only by the Connected event, so a failed Connect leaves it false and the next
		/// click tries again.
		/// </summary>
		private bool ConnFlag;
		private string Company;

		internal ILogger Log {
			get {
				return log;
			}
			set {
				log = value;
			}
		}

		/// <summary>
		/// Order matters: settings must exist before FillControls reads them, the log before
		/// CheckPassword writes to it, and the company name before LoadBackgroundImage.
		/// </summary>
		public MainForm()
		{
			registryEd = new RegEditor();
			registryEd.KeyName = Constants.keyName;
			
			ReadCompanyName();
			
			ReadSettingsFile();
			
			//create log file
			CreateLogFile();
			
			
			// Il resto del codice inserito dallo strumento di progettazione
			// Initialize the components (controls).
			InitializeComponent();
			
			// Load the background image from resources
			LoadBackgroundImage();
			
			FillControls();	// fill combo boxes with values
			
			// With Satellite set and, for example, RDSs_to_send = 3, slots 1, 2 and 3 are checked;
			// in every other case only slot 1 is.
			if(setting.Satellite && (setting.RDSs_to_send > 1))
			{
				short nrOfRDS;
				
				for(nrOfRDS = 1; nrOfRDS <= setting.RDSs_to_send; nrOfRDS++)
				{
					CheckPassword(nrOfRDS);
				}
			}
			else
			{
				CheckPassword(1);
			}
			
			
			// Calls the handler directly; ConnFlag is still false here, so this goes to
			// InitConnection.
			if(setting.Autostart)
				ConnectButt_Click(ConnectButt, EventArgs.Empty);			
		}
		
		/// <summary>
		/// A missing value and a failed read both fall back to the neutral name; only the failure
		/// shows the reinstall message.
		/// </summary>
		private void ReadCompanyName()
		{
			try
			{
				Company = (String) registryEd.ReadRegistry(Constants.CompanyValName);
				
				if(Company == null)
				{
					Company = Resources.Neutral_str;
				}
			}
			catch (Exception exc) {
				MessageBox.Show(Resources.ReinstallProgram_msg);
				Company = Resources.Neutral_str;
			}
		}
		
		private void ReadSettingsFile() 
		{
			// Plain concatenation, so the resource string has to supply its own path separator.
			SettingFilePath = Directory.GetCurrentDirectory() + Resources.SettingFileName_str;
			
			if (!File.Exists(VirtualRdsSettings.DefaultFilePath))
			{
				// Configuration file does not exist
				setting = new VirtualRdsSettings();
				// A fresh configuration gets one source file, so SourceFiles[0] exists for
				// CheckRdsFile.
				setting.AddSourceFile();
				setting.SaveToFile(null);
			} 
			else
			{
				try
				{
					setting = VirtualRdsSettings.Load(SettingFilePath);
					
					// A loaded file with no sources gets one added and saved, for the same reason.
					if(setting.SourceFiles.Count == 0)
					{
						setting.AddSourceFile();
						setting.SaveToFile(SettingFilePath);
					}
				} 
				catch(Exception exc)
				{
					MessageBox.Show(exc.ToString());
					// Defaults with one source are used but not written here; they are saved when
					// the form closes.
					setting = new VirtualRdsSettings();
					setting.AddSourceFile();
				}
			}
		}
		
		private void CreateLogFile()
		{
			try
			{
				string dir = Directory.GetCurrentDirectory() + "/LOG";
				
				// The logger comes first, so the program has one even when the folder cannot be made.
				log = new Logger(dir + Constants.LogFilePath, ".log", true);
				
				if (!Directory.Exists(dir))
					Directory.CreateDirectory(dir);
				
				log.WriteStartMsg(Constants.PrgTitle);
			} 
			catch (ArgumentNullException exc1)
			{
				MessageBox.Show(Resources.LogFileInvalidPath_msg + exc1.ToString());
			}
			catch (Exception exc2) 
			{
				MessageBox.Show(Resources.LogFileNotOpen_msg + exc2.ToString());
			}
		}
		
				
		private void FillControls()
		{
			FillComPortCombo();
			
			FillBaudRateCombo();
			
			FillPsnRotCombo();
			
			// The handlers are already wired at this point, so these assignments fire them. If the
			// file has both Psn and Rt true, PSNcheck's handler clears setting.Rt first, RTcheck
			// is then set from that false value, and PSN wins.
			AutoStartCheck.Checked = setting.Autostart;
			
			PSNcheck.Checked = setting.Psn;
			
			RTcheck.Checked = setting.Rt;
			
			CheckRdsFile();		// Check the presence of the TXT file
			
			FillSelOtherRDS();	// Fill the ComboBox (SelRDSNr) with the number of RDSs to send
		}
		
		private void FillSelOtherRDS()
		{
			// Rebuilt after the setup dialog because RDSs_to_send may have changed there. With a
			// count of 0 the list stays empty and no item is selected.
			SelRDSNr.Items.Clear();
			int cnt;
			
			for(cnt = 1; cnt <= setting.RDSs_to_send; cnt++)
			{
				SelRDSNr.Items.Add(cnt);
			}
			
			SelRDSNr.SelectedItem = 1;
		}
		
		private void FillPsnRotCombo()
		{
			foreach (int s in Constants.rotation)
			{
				SelRotation.Items.Add(s);
			}
			
			SelRotation.SelectedItem = setting.Rotation;
		}
		
		private void FillBaudRateCombo()
		{
			foreach (int speed in Parameters.baudrates)
			{
				SelBaudRate.Items.Add(speed);
			}
			
			SelBaudRate.SelectedItem = setting.ComSettings.BaudRate;
		}
		
		private void FillComPortCombo()
		{
			// Only ports present now are listed; a saved port that is absent leaves no matching
			// item.
			String [] ports = SerialPort.GetPortNames();
			SelComPort.Items.AddRange(ports);
			
			SelComPort.SelectedItem = setting.ComSettings.PortName;
		}
		
		private void LoadBackgroundImage()
		{
			// Any name other than the three listed, including the neutral one, gets the neutral
			// image.
			if(Company.Equals(Resources.SOLBEVAN_str))
				BackgroundImage = Resources.SOLBEVAN_VirtualRDS;
			else if(Company.Equals(Resources.BRARITEC_str))
				BackgroundImage = Resources.BRARITEC_VirtualRDS;
			else if(Company.Equals(Resources.NORSAVIA_str))
				BackgroundImage = Resources.NORSAVIA_VirtualRDS;
			else		// Neutral
				BackgroundImage = Resources.NEU_VirtualRDS;
		}
		
		private void CheckRdsFile()
		{
			// The reader is given the saved path and Constants.DefaultSourcePath, and the saved
			// path is then replaced with the file name the reader reports.
			RDSTxt = new TxtFileReadWrite(setting.SourceFiles[0].Path, Constants.DefaultSourcePath);
			
			setting.SourceFiles[0].Path = RDSTxt.FileName;
			
			OpenSourceFile.FileName = setting.SourceFiles[0].Path;
		}

		/// <summary>
		/// Slot names are the prefix plus the index, so index 2 gives ValNamePrefix + "2". A failed
		/// read is logged and leaves the password empty, so the default is written. A password that
		/// is already present is kept.
		/// </summary>
		private void CheckPassword(int index)
		{				
			string paswrd = "";
			string indexStr = Constants.ValNamePrefix + index.ToString();
			
			try
			{
				paswrd = registryEd.ReadRegistryForPsswrd(indexStr);
			}
			catch (Exception excLc)
			{
				log.Append(Resources.PasswordNotRead_msg + excLc.ToString(), true);
			}
			
			if(paswrd == null || paswrd.Length <= 0)
			{
				try
				{
					registryEd.WriteRegistryForPsswrd(indexStr, Constants.Default_Password);
				}
				catch(Exception excLc)
				{
					log.Append(Resources.PasswordNotSave_msg + excLc.ToString(), true);
				}
			}
		}
		
		void ConnectButt_Click(object sender, EventArgs e)
		{
			if (!ConnFlag)
				InitConnection();
			else
			{
				// ConnFlag is cleared right away rather than waiting for the Disconnected event.
				rds.Close();
				ConnFlag = false;
			}
		}

		void OpenFileButt_Click(object sender, EventArgs e)
		{				
			if (OpenSourceFile.ShowDialog() != DialogResult.OK)
				return;
			
			if (!OpenSourceFile.FileName.Equals(string.Empty))
			{
				// For RDS n, entry n-1 is replaced when it exists; otherwise the file is appended.
				// With one source and RDS 3 selected, the new file lands at index 1, not 2.
				int selOtherRDSnr = (int)SelRDSNr.SelectedItem;
				
				if(setting.SourceFiles.Count >= selOtherRDSnr)
				{
					setting.SourceFiles[selOtherRDSnr - 1].Path = OpenSourceFile.FileName;
				}
				else
				{
					SourceFile sFile = new SourceFile();
					
					sFile.Path = OpenSourceFile.FileName;
					
					setting.SourceFiles.Add(sFile);
				}
			}
		}

		void OpenFileButt_MouseDown(object sender, MouseEventArgs e)
		{
			OpenFileButt.BackgroundImage = Resources.browse_ON_2;
		}

		void OpenFileButt_MouseUp(object sender, MouseEventArgs e)
		{
			OpenFileButt.BackgroundImage = Resources.browse_OFF_2;
		}

		/// <summary>
		/// This is the only save for changes made through the combo boxes and check boxes.
		/// </summary>
		void MainForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			//save in the settingFile
			setting.SaveToFile(SettingFilePath);
		}		

		void SelComPort_SelectedIndexChanged(object sender, EventArgs e)
		{
			setting.ComSettings.PortName = SelComPort.SelectedItem.ToString();
		}

		void SelBaudRate_SelectedIndexChanged(object sender, EventArgs e)
		{
			setting.ComSettings.BaudRate = (int)SelBaudRate.SelectedItem;
		}

		void SelRotation_SelectedIndexChanged(object sender, EventArgs e)
		{
			setting.Rotation = (int)SelRotation.SelectedItem;
		}

		void AutoStartCheck_CheckChanged(object sender, EventArgs e)
		{
			if(AutoStartCheck.Checked)
				setting.Autostart = true;
			else
				setting.Autostart = false;
		}

		/// <summary>
		/// PSN and RT exclude each other. Unchecking RTcheck here also raises its handler, whose
		/// else branch sets Rt false as well.
		/// </summary>
		void PSNcheck_CheckedChanged(object sender, EventArgs e)
		{
			if(PSNcheck.Checked)
			{
				setting.Psn = true;
				
				if(setting.Rt)
				{
					RTcheck.Checked = false;
					setting.Rt = false;
				}
			}
			else
				setting.Psn = false;
		}

		void RTcheck_CheckedChanged(object sender, EventArgs e)
		{
			if(RTcheck.Checked)
			{
				setting.Rt = true;
				
				if(setting.Psn)
				{
					PSNcheck.Checked = false;
					setting.Psn = false;
				}
			}
			else
				setting.Rt = false;
		}

		void SaveButt_Click(object sender, EventArgs e)
		{
			// Empty text is ignored; the designer limits the box to 5 characters. The slot comes
			// from the selected RDS number, so "2" writes ValNamePrefix + "2".
			if (PasswrdEditBox.Text.Length > 0) 
			{
				try
				{
					registryEd.WriteRegistryForPsswrd(Constants.ValNamePrefix
					                                  + SelRDSNr.Text, PasswrdEditBox.Text);
				}
				catch (Exception excLc)
				{
					log.Append(Resources.PasswordNotSave_msg + excLc.ToString(), true);
				}
			}
		}

		void SetupLinkLbl_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			// The dialog receives the same settings object; afterwards the settings are saved
			// whatever the dialog result.
			cfg = new SetupForm(setting);							
			cfg.ShowDialog(this);
			//save setting
			setting.SaveToFile(SettingFilePath);
			FillSelOtherRDS();
			
			cfg.Dispose();
		}
		
		void ViewPathsLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			ListSetupDlg<SourceFile> listDlg = new ListSetupDlg<SourceFile> (
				setting.SourceFiles, Resources.TxtPathTitle_lbl);
			
			// The path list is saved only when the dialog returns OK.
			DialogResult result = listDlg.ShowDialog(this);
			if (result == DialogResult.OK) {
				setting.SaveToFile(SettingFilePath);
			}
			
			listDlg.Dispose();
		}


		#region ISof (Interface Serial On Field) Events

		void Connected(object sender, EventArgs e)
		{
			// Raised by the Rds object; locks the settings controls while a link is up.
			ConnFlag = true;

			EnabledControls = false;

			ConnectionButtBackground = Resources.rds_ON_2;
		}
		
		void Disconnected(object sender, EventArgs e)
		{
			ConnFlag = false;

			EnabledControls = true;

			ConnectionButtBackground = Resources.rds_OFF_2;
		}
		
		private void InitConnection()
		{
			//initialize RDS object
			rds = new Rds(this);
			rds.Connected += Connected;
			rds.Disconnected += Disconnected;
			
			// Connect
			try
			{
				// On failure the message is shown and logged, and ConnFlag stays false.
				rds.Connect();
			}
			catch (Exception exc)
			{
				MessageBox.Show(exc.Message);
				log.Append(exc.Message, true);
			}
		}
		#endregion

		/// Public Properties
		public string TxtToScroll {
			set
			{
				// When called off the UI thread, the update is queued with BeginInvoke and runs
				// later, with the value passed in as the argument.
				if (Texttoscroll.InvokeRequired) {
					WriteDelegate del = delegate(string message) {
						Texttoscroll.Text = message;
					};
					BeginInvoke(del, value);
				} else {
						Texttoscroll.Text = value;
				}
			}
		}

		/// <summary>
		/// Covers seven controls, each checked separately. The connect button is not among them, so
		/// it stays usable for disconnecting.
		/// </summary>
		public bool EnabledControls {
			set
			{
				if (SelComPort.InvokeRequired) {
					EnableDelegate del = delegate(bool en) {
						SelComPort.Enabled = en;
					};
					BeginInvoke(del, value);
				} else {
						SelComPort.Enabled = value;
				}
				
				if (SelRotation.InvokeRequired) {
					EnableDelegate del = delegate(bool en) {
						SelRotation.Enabled = en;
					};
					BeginInvoke(del, value);
				} else {
						SelRotation.Enabled = value;
				}
				
				if (PSNcheck.InvokeRequired) {
					EnableDelegate del = delegate(bool en) {
						PSNcheck.Enabled = en;
					};
					BeginInvoke(del, value);
				} else {
						PSNcheck.Enabled = value;
				}
				
				if (RTcheck.InvokeRequired) {
					EnableDelegate del = delegate(bool en) {
						RTcheck.Enabled = en;
					};
					BeginInvoke(del, value);
				} else {
						RTcheck.Enabled = value;
				}
				
				if (SetupLinkLbl.InvokeRequired) {
					EnableDelegate del = delegate(bool en) {
						SetupLinkLbl.Enabled = en;
					};
					BeginInvoke(del, value);
				} else {
						SetupLinkLbl.Enabled = value;
				}
				
				if (SaveButt.InvokeRequired) {
					EnableDelegate del = delegate(bool en) {
						SaveButt.Enabled = en;
					};
					BeginInvoke(del, value);
				} else {
						SaveButt.Enabled = value;
				}

				if (SelBaudRate.InvokeRequired) {
					EnableDelegate del = delegate(bool en) {
						SelBaudRate.Enabled = en;
					};
					BeginInvoke(del, value);
				} else {
						SelBaudRate.Enabled = value;
				}
			}
		}
		
		public Image ConnectionButtBackground {
			set
			{
				if (ConnectButt.InvokeRequired) {
					ImageDelegate del = delegate(Image newImage) {
						ConnectButt.BackgroundImage = newImage;
					};
					BeginInvoke(del, value);
				} else {
						ConnectButt.BackgroundImage = value;
				}
			}
		}
		
		/// <summary>
		/// The explicit interface members share the form's fields, so assigning Log, Setting or
		/// RegistryEd through IMainForm changes what the form itself uses from then on.
		/// </summary>
		ILogger IMainForm.Log {
			get {
				return log;
			}
			set {
				log = value;
			}
		}
		
		string IMainForm.TextToScroll {
			set {
				TxtToScroll = value;
			}
		}
		
		VirtualRdsSettings IMainForm.Setting {
			get {
				return setting;
			}
			set {
				setting = value;
			}
		}
		
		IRegEditor IMainForm.RegistryEd {
			get {
				return registryEd;
			}
			set {
				registryEd = value;
			}
		}
	}
}
