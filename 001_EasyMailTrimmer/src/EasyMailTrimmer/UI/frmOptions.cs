/*
 * An options dialog that copies the stored settings from PublicClass into its controls when it
 * loads. It enables the Apply button when the user edits something, and writes the settings back
 * on Apply or OK. frmOptions_Load sets isLoading while InitOption fills the controls, so the
 * language and add-in handlers ignore those changes; it then disables Apply. SaveOption writes the
 * language first, then the folder and analysis settings, then the add-in status if it was toggled.
 * A saved language change reapplies the form's resources and rebuilds the language list, so the
 * open dialog switches language at once.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Resources;
using EasyMailTrimmer.Common;
namespace EasyMailTrimmer.UI
{
	public partial class frmOptions : Form
	{
		/// <summary>
		/// Set by the combo handler only after loading. InitLanguages clears it, and SaveLanguage
		/// acts only while it is true.
		/// </summary>
		private bool mChangedLanguage = false; //判断用户是否修改了界面预览语言
		/// <summary>
		/// Runs parallel to LanguageComboBox.Items: the culture value at index i belongs to the
		/// display name at index i.
		/// </summary>
		private string[] arrayCultureInfo;

        public frmOptions()
        {
            InitializeComponent();

            // AcceptButton makes Enter act as a click on OK, and CancelButton makes Escape act as
            // a click on Cancel.
            this.CancelButton = btnCancel;
            this.AcceptButton = btnOK;


            btnOK.DialogResult = DialogResult.OK;
            btnCancel.DialogResult = DialogResult.Cancel;
        }


        public frmOptions(bool setCurrentCulture)
        {
            // This runs before InitializeComponent, so any culture it sets is already in place
            // when the designer applies resources.
            if (setCurrentCulture)
                EasyMailTrimmer.Common.PublicClass.SetCurrentCulture();

            InitializeComponent();

            this.CancelButton = btnCancel;
            this.AcceptButton = btnOK;


            btnOK.DialogResult = DialogResult.OK;
            btnCancel.DialogResult = DialogResult.Cancel;
        }

        #region 方法
        /// <summary>
        /// 初始化参数
        /// </summary>
        private void InitOption()
        {
            try
            {
                // Order: folder and checkbox settings, then the language list, then the add-in
                // checkbox. Any exception reaches frmOptions_Load unchanged and is shown there.
                InitEMailTrimmerSettings();

                InitLanguages();

                //addin status
                this.chkEnabledAddin.Checked = PublicClass.GetAddinStatus();
            }
            catch
            {
                throw;
            }
        }

        private void InitEMailTrimmerSettings()
        {
            try
            {
                this.txtTrimmedEmailsFolder.Text = PublicClass.GetTrimmedEmailsFolder();
                this.cbAnalyzeOptionFrom.Checked = PublicClass.GetAnalyzeOptionFrom();
                this.cbAnalyzeOptionTo.Checked = PublicClass.GetAnalyzeOptionTo();


                // On older systems the group option is forced off, disabled and explained by
                // lblXPSupported, so SaveEmailTrimmerSettings later stores false.
                if (PublicClass.IsWindowsXpOrNewer)
                {
                    this.chkShowGroup.Checked = PublicClass.GetShowGroup();
                }
                else
                {
                    this.chkShowGroup.Checked = false;
                    this.chkShowGroup.Enabled = false;
                    this.lblXPSupported.Visible = true;
                }

                
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Reapplies localized resources to the form and most of its controls, so text follows a
        /// newly saved language without rebuilding the form. Controls not listed here keep what
        /// they were given before.
        /// </summary>
        private void ReloadFormResource()
        {
            EasyMailTrimmer.Common.ComponentResourceManager resources = new EasyMailTrimmer.Common.ComponentResourceManager(typeof(frmOptions));
            resources.ApplyResources(this.OptionsTabControl, "OptionsTabControl");
            resources.ApplyResources(this.GeneralTab, "GeneralTab");
            resources.ApplyResources(this.ucLineRelatedEmails, "ucLineRelatedEmails");
            resources.ApplyResources(this.ucLineAnalyzeOption, "ucLineAnalyzeOption");
            resources.ApplyResources(this.cbAnalyzeOptionFrom, "cbAnalyzeOptionFrom");
            resources.ApplyResources(this.cbAnalyzeOptionTo, "cbAnalyzeOptionTo");
            resources.ApplyResources(this.chkShowGroup, "chkShowGroup");
            resources.ApplyResources(this.label1, "label1");
            resources.ApplyResources(this.label2, "label2");
            resources.ApplyResources(this.btnBrowseEmailFolder, "btnBrowseEmailFolder");
            resources.ApplyResources(this.ucLineAddin, "ucLineAddin");
            resources.ApplyResources(this.ucLineLanguage, "ucLineLanguage");
            resources.ApplyResources(this.ucLineSystemFunctions, "ucLineSystemFunctions");
            resources.ApplyResources(this.LanguageComboBox, "LanguageComboBox");
            resources.ApplyResources(this.chkEnabledAddin, "chkEnabledAddin");
            resources.ApplyResources(this.Setting, "Setting");
            resources.ApplyResources(this.btnCancel, "btnCancel");
            resources.ApplyResources(this.btnOK, "btnOK");
            resources.ApplyResources(this.btnApply, "btnApply");
            resources.ApplyResources(this.FolderBrowserDialog, "FolderBrowserDialog");
            resources.ApplyResources(this, "$this");
        }

        private void SaveOption()
        {
            try
            {
                // The language is saved first, so a culture change is applied even if the folder
                // check below stops the other settings.
                SaveLanguage();

                SaveEmailTrimmerSettings();


                // The add-in status is written only after the user toggled the checkbox, never
                // because of the value InitOption loaded.
                if (this.enabledAddinChanged)
                    PublicClass.SetAddinStatus(this.chkEnabledAddin.Checked);
            }
            catch
            {
                throw;
            }
        }

        private void SaveEmailTrimmerSettings()
        {
            try
            {
                // With an empty folder, none of the four settings here is written, including the
                // checkbox states; only a warning is shown.
                if (this.txtTrimmedEmailsFolder.Text != "")
                {
                    PublicClass.SetTrimmedEmailsFolder(this.txtTrimmedEmailsFolder.Text);
                    PublicClass.SetAnalyzeOptionFrom(this.cbAnalyzeOptionFrom.Checked);
                    PublicClass.SetAnalyzeOptionTo(this.cbAnalyzeOptionTo.Checked);
                    PublicClass.SetShowGroup(this.chkShowGroup.Checked);
                }
                else
                {//已发邮件保存文件夹未设置
                    MessageBox.Show(PublicClass.GetMessage("Message_00009"), PublicClass.GetMessage("Message_00003"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            catch
            {
                throw;
            }
        }


        private void InitLanguages()
        {
            try
            {
                string language = PublicClass.GetMessage("ComboxText_language");
                string value = PublicClass.GetMessage("ComboxValue_language");
                // The display names and the culture values come as two ';'-separated messages
                // paired by position. Example: names "A;B", values "x;y", current "y" gives items
                // A and B with index 1 selected. The values list needs at least as many entries as
                // the names list, or GetValue throws.
                string[] arrayLanguage = language.Split(';');
                arrayCultureInfo = value.Split(';');

                string CurrentLanguageValue = PublicClass.GetCurrentCultureLanguage();
                int loopValue = 0;

                LanguageComboBox.Items.Clear();
                foreach (string itemString in arrayLanguage)
                {
                    LanguageComboBox.Items.Add(itemString);
                    if (CurrentLanguageValue == arrayCultureInfo.GetValue(loopValue).ToString())
                        LanguageComboBox.SelectedIndex = loopValue;
                    loopValue++;
                }

                // Setting SelectedIndex above raises SelectedIndexChanged. Outside loading that
                // sets mChangedLanguage, so the flag is reset here to keep the refill from
                // counting as a user change.
                mChangedLanguage = false;
            }
            catch
            {
                throw;
            }
        }

        private bool SaveLanguage()
        {
            try
            {
                if (mChangedLanguage)
                {
                    // Nothing is selected, so there is no culture to store and nothing is changed.
                    if (LanguageComboBox.SelectedIndex == -1) return false;

                    string cultureValue = arrayCultureInfo.GetValue(LanguageComboBox.SelectedIndex).ToString();
                    PublicClass.SetCurrentCultureLanguage(cultureValue);

                    //change form resource
                    this.ReloadFormResource();
                    // Refills the combo from the messages again and re-selects the saved culture,
                    // which also clears mChangedLanguage.
                    this.InitLanguages();
                }

                return true;
            }
            catch
            {
                throw;
            }
        }
        #endregion

        #region 按钮事件
        /// <summary>
        /// True only while InitOption runs inside frmOptions_Load. The language and add-in handlers
        /// test it so values set by code don't count as edits.
        /// </summary>
        private bool isLoading = false;
        private void frmOptions_Load(object sender, EventArgs e)
        {
            try
            {
                isLoading = true;
                this.InitOption();
                isLoading = false;
                // Apply is disabled after loading because the folder, analysis and group checkbox
                // handlers don't test isLoading and may have enabled it while the controls were
                // filled.
                SetApplyButtonStatus(false);            
            }
            catch (Exception ex)
            {
                PublicClass.ShowError(ex);
            }
        }

        private void SetApplyButtonStatus(bool status)
        {
            try
            {
                this.btnApply.Enabled = status;
            }
            catch
            {
                throw;
            }
        }

        private void OKButton_Click(object sender, EventArgs e)
        {
            try
            {
                // An enabled Apply means unsaved edits, so OK saves only then. The constructor
                // gave btnOK DialogResult.OK, which the dialog reports on closing.
                if (this.btnApply.Enabled)
                {
                    this.SaveOption();
                }
                this.Close();
            }
            catch (Exception ex)
            {
                PublicClass.ShowError(ex);
            }
        }

        private void ApplyButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Apply is disabled after saving so OK won't save the same values again.
                this.SaveOption();
                SetApplyButtonStatus(false);
            }
            catch (Exception ex)
            {
                PublicClass.ShowError(ex);
            }
        }

        private void CancelFormButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Closes without calling SaveOption, so edits not yet applied are dropped.
                this.Close();
            }
            catch (Exception ex)
            {
                PublicClass.ShowError(ex);
            }
        }

        private void LanguageComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (isLoading) return;
                // The change is only recorded here; the culture is stored when SaveOption runs.
                mChangedLanguage = true;
                SetApplyButtonStatus(true);
            }
            catch (Exception ex)
            {
                PublicClass.ShowError(ex);
            }
        }
        #endregion

        private bool enabledAddinChanged = false;
        private void chkEnabledAddin_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (isLoading) return;

                SetApplyButtonStatus(true);
                // Lets SaveOption know the user toggled the add-in checkbox after loading.
                enabledAddinChanged = true;                
            }
            catch (Exception ex)
            {
                PublicClass.ShowError(ex);
            }
        }

        private void btnBrowseEmailFolder_Click(object sender, EventArgs e)
        {
            // A new dialog is built on each click, with its prompt taken from the message
            // resources, instead of using the designer's FolderBrowserDialog field.
            FolderBrowserDialog folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            folderBrowserDialog.Description = PublicClass.GetMessage("LabelText_00008");
            if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
            {
                // The text box and Apply change only when a different folder was picked;
                // cancelling, or picking the folder already shown, leaves both as they are.
                if (folderBrowserDialog.SelectedPath != txtTrimmedEmailsFolder.Text.Trim())
                {
                    txtTrimmedEmailsFolder.Text = folderBrowserDialog.SelectedPath;
                    
                    this.SetApplyButtonStatus(true);
                }
            }
        }

        private void cbAnalyzeOptionFrom_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // There is no isLoading check here, so this also fires when
                // InitEMailTrimmerSettings sets the checkbox; frmOptions_Load disables Apply
                // afterwards.
                SetApplyButtonStatus(true);
            }
            catch (Exception ex)
            {
                PublicClass.ShowError(ex);
            }
        }

        private void cbAnalyzeOptionTo_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                SetApplyButtonStatus(true);
            }
            catch (Exception ex)
            {
                PublicClass.ShowError(ex);
            }
        }

        private void chkShowGroup_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Also runs while loading or when an older system forces the box off; Apply is
                // disabled again at the end of frmOptions_Load.
                SetApplyButtonStatus(true);
            }
            catch (Exception ex)
            {
                PublicClass.ShowError(ex);
            }
        }

    }
}
