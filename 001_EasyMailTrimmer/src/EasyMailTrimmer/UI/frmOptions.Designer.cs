namespace EasyMailTrimmer.UI
{
	partial class frmOptions
	{
		private System.Windows.Forms.TabControl OptionsTabControl;
		private System.Windows.Forms.TabPage GeneralTab;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnApply;
		private System.Windows.Forms.FolderBrowserDialog FolderBrowserDialog;
		private System.Windows.Forms.CheckBox chkEnabledAddin;
		private System.Windows.Forms.ComboBox LanguageComboBox;
		private ucLine ucLineLanguage;
		private ucLine ucLineAddin;
		private System.Windows.Forms.TabPage Setting;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Button btnBrowseEmailFolder;
		private System.Windows.Forms.TextBox txtTrimmedEmailsFolder;
		private System.Windows.Forms.Label label2;
		private ucLine ucLineRelatedEmails;
		private System.Windows.Forms.CheckBox cbAnalyzeOptionTo;
		private System.Windows.Forms.CheckBox cbAnalyzeOptionFrom;
		private ucLine ucLineAnalyzeOption;
		private System.Windows.Forms.Label label1;
		private ucLine ucLineSystemFunctions;
		private System.Windows.Forms.CheckBox chkShowGroup;
		private System.Windows.Forms.Label lblXPSupported;

		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			EasyMailTrimmer.Common.ComponentResourceManager resources = new EasyMailTrimmer.Common.ComponentResourceManager(typeof(frmOptions));
			this.OptionsTabControl = new System.Windows.Forms.TabControl();
			this.Setting = new System.Windows.Forms.TabPage();
			this.label1 = new System.Windows.Forms.Label();
			this.cbAnalyzeOptionTo = new System.Windows.Forms.CheckBox();
			this.cbAnalyzeOptionFrom = new System.Windows.Forms.CheckBox();
			this.ucLineAnalyzeOption = new ucLine();
			this.panel1 = new System.Windows.Forms.Panel();
			this.btnBrowseEmailFolder = new System.Windows.Forms.Button();
			this.txtTrimmedEmailsFolder = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.ucLineRelatedEmails = new ucLine();
			this.GeneralTab = new System.Windows.Forms.TabPage();
			this.lblXPSupported = new System.Windows.Forms.Label();
			this.ucLineSystemFunctions = new ucLine();
			this.chkShowGroup = new System.Windows.Forms.CheckBox();
			this.ucLineAddin = new ucLine();
			this.ucLineLanguage = new ucLine();
			this.LanguageComboBox = new System.Windows.Forms.ComboBox();
			this.chkEnabledAddin = new System.Windows.Forms.CheckBox();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnApply = new System.Windows.Forms.Button();
			this.FolderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
			this.OptionsTabControl.SuspendLayout();
			this.Setting.SuspendLayout();
			this.panel1.SuspendLayout();
			this.GeneralTab.SuspendLayout();
			this.SuspendLayout();
			// 
			// OptionsTabControl
			// 
			resources.ApplyResources(this.OptionsTabControl, "OptionsTabControl");
			this.OptionsTabControl.Controls.Add(this.Setting);
			this.OptionsTabControl.Controls.Add(this.GeneralTab);
			this.OptionsTabControl.Name = "OptionsTabControl";
			this.OptionsTabControl.SelectedIndex = 0;
			// 
			// Setting
			// 
			this.Setting.Controls.Add(this.label1);
			this.Setting.Controls.Add(this.cbAnalyzeOptionTo);
			this.Setting.Controls.Add(this.cbAnalyzeOptionFrom);
			this.Setting.Controls.Add(this.ucLineAnalyzeOption);
			this.Setting.Controls.Add(this.panel1);
			this.Setting.Controls.Add(this.ucLineRelatedEmails);
			resources.ApplyResources(this.Setting, "Setting");
			this.Setting.Name = "Setting";
			this.Setting.UseVisualStyleBackColor = true;
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// cbAnalyzeOptionTo
			// 
			resources.ApplyResources(this.cbAnalyzeOptionTo, "cbAnalyzeOptionTo");
			this.cbAnalyzeOptionTo.Name = "cbAnalyzeOptionTo";
			this.cbAnalyzeOptionTo.UseVisualStyleBackColor = true;
			this.cbAnalyzeOptionTo.CheckedChanged += new System.EventHandler(this.cbAnalyzeOptionTo_CheckedChanged);
			// 
			// cbAnalyzeOptionFrom
			// 
			resources.ApplyResources(this.cbAnalyzeOptionFrom, "cbAnalyzeOptionFrom");
			this.cbAnalyzeOptionFrom.Name = "cbAnalyzeOptionFrom";
			this.cbAnalyzeOptionFrom.UseVisualStyleBackColor = true;
			this.cbAnalyzeOptionFrom.CheckedChanged += new System.EventHandler(this.cbAnalyzeOptionFrom_CheckedChanged);
			// 
			// ucLineAnalyzeOption
			// 
			resources.ApplyResources(this.ucLineAnalyzeOption, "ucLineAnalyzeOption");
			this.ucLineAnalyzeOption.Name = "ucLineAnalyzeOption";
			this.ucLineAnalyzeOption.TabStop = false;
			this.ucLineAnalyzeOption.TextBold = false;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.btnBrowseEmailFolder);
			this.panel1.Controls.Add(this.txtTrimmedEmailsFolder);
			this.panel1.Controls.Add(this.label2);
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Name = "panel1";
			// 
			// btnBrowseEmailFolder
			// 
			resources.ApplyResources(this.btnBrowseEmailFolder, "btnBrowseEmailFolder");
			this.btnBrowseEmailFolder.Name = "btnBrowseEmailFolder";
			this.btnBrowseEmailFolder.UseVisualStyleBackColor = true;
			this.btnBrowseEmailFolder.Click += new System.EventHandler(this.btnBrowseEmailFolder_Click);
			// 
			// txtTrimmedEmailsFolder
			// 
			resources.ApplyResources(this.txtTrimmedEmailsFolder, "txtTrimmedEmailsFolder");
			this.txtTrimmedEmailsFolder.Name = "txtTrimmedEmailsFolder";
			this.txtTrimmedEmailsFolder.ReadOnly = true;
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// ucLineRelatedEmails
			// 
			resources.ApplyResources(this.ucLineRelatedEmails, "ucLineRelatedEmails");
			this.ucLineRelatedEmails.Name = "ucLineRelatedEmails";
			this.ucLineRelatedEmails.TabStop = false;
			this.ucLineRelatedEmails.TextBold = false;
			// 
			// GeneralTab
			// 
			this.GeneralTab.Controls.Add(this.lblXPSupported);
			this.GeneralTab.Controls.Add(this.ucLineSystemFunctions);
			this.GeneralTab.Controls.Add(this.chkShowGroup);
			this.GeneralTab.Controls.Add(this.ucLineAddin);
			this.GeneralTab.Controls.Add(this.ucLineLanguage);
			this.GeneralTab.Controls.Add(this.LanguageComboBox);
			this.GeneralTab.Controls.Add(this.chkEnabledAddin);
			resources.ApplyResources(this.GeneralTab, "GeneralTab");
			this.GeneralTab.Name = "GeneralTab";
			this.GeneralTab.UseVisualStyleBackColor = true;
			// 
			// lblXPSupported
			// 
			resources.ApplyResources(this.lblXPSupported, "lblXPSupported");
			this.lblXPSupported.Name = "lblXPSupported";
			// 
			// ucLineSystemFunctions
			// 
			resources.ApplyResources(this.ucLineSystemFunctions, "ucLineSystemFunctions");
			this.ucLineSystemFunctions.Name = "ucLineSystemFunctions";
			this.ucLineSystemFunctions.TabStop = false;
			this.ucLineSystemFunctions.TextBold = false;
			// 
			// chkShowGroup
			// 
			resources.ApplyResources(this.chkShowGroup, "chkShowGroup");
			this.chkShowGroup.Checked = true;
			this.chkShowGroup.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkShowGroup.Name = "chkShowGroup";
			this.chkShowGroup.UseVisualStyleBackColor = true;
			this.chkShowGroup.CheckedChanged += new System.EventHandler(this.chkShowGroup_CheckedChanged);
			// 
			// ucLineAddin
			// 
			resources.ApplyResources(this.ucLineAddin, "ucLineAddin");
			this.ucLineAddin.Name = "ucLineAddin";
			this.ucLineAddin.TabStop = false;
			this.ucLineAddin.TextBold = false;
			// 
			// ucLineLanguage
			// 
			resources.ApplyResources(this.ucLineLanguage, "ucLineLanguage");
			this.ucLineLanguage.Name = "ucLineLanguage";
			this.ucLineLanguage.TabStop = false;
			this.ucLineLanguage.TextBold = false;
			// 
			// LanguageComboBox
			// 
			this.LanguageComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.LanguageComboBox.FormattingEnabled = true;
			resources.ApplyResources(this.LanguageComboBox, "LanguageComboBox");
			this.LanguageComboBox.Name = "LanguageComboBox";
			this.LanguageComboBox.SelectedIndexChanged += new System.EventHandler(this.LanguageComboBox_SelectedIndexChanged);
			// 
			// chkEnabledAddin
			// 
			resources.ApplyResources(this.chkEnabledAddin, "chkEnabledAddin");
			this.chkEnabledAddin.Checked = true;
			this.chkEnabledAddin.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkEnabledAddin.Name = "chkEnabledAddin";
			this.chkEnabledAddin.UseVisualStyleBackColor = true;
			this.chkEnabledAddin.CheckedChanged += new System.EventHandler(this.chkEnabledAddin_CheckedChanged);
			// 
			// btnCancel
			// 
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.CancelFormButton_Click);
			// 
			// btnOK
			// 
			resources.ApplyResources(this.btnOK, "btnOK");
			this.btnOK.Name = "btnOK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.OKButton_Click);
			// 
			// btnApply
			// 
			resources.ApplyResources(this.btnApply, "btnApply");
			this.btnApply.Name = "btnApply";
			this.btnApply.UseVisualStyleBackColor = true;
			this.btnApply.Click += new System.EventHandler(this.ApplyButton_Click);
			// 
			// frmOptions
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.Controls.Add(this.btnApply);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.OptionsTabControl);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmOptions";
			this.Load += new System.EventHandler(this.frmOptions_Load);
			this.OptionsTabControl.ResumeLayout(false);
			this.Setting.ResumeLayout(false);
			this.Setting.PerformLayout();
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.GeneralTab.ResumeLayout(false);
			this.GeneralTab.PerformLayout();
			this.ResumeLayout(false);
		}
	}
}
