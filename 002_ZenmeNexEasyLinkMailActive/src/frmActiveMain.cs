/*
 * A four-step activation wizard. Step 1 takes a 25-character serial split over five boxes and
 * checks it; step 2 asks whether to register; step 3 takes contact details and submits them; step
 * 4 shows completion. mStemp holds the current step: btnNext_Click first performs that step's
 * action, then advances mStemp and shows the matching panel. Activation is stored in HKCU under
 * the key passed in, as an MD5 of edition, assembly major version and MAC address. CheckIsActive
 * recomputes that hash and compares, so GenActiveInfo must see the same inputs at activation and
 * at every later check.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Management;
using Microsoft.Win32;
namespace ZenmeNex.EasyLinkMail.Active
{
	/// <summary>
	/// Summary description for frmActiveMain.
	/// </summary>
	public class frmActiveMain : System.Windows.Forms.Form
	{
		#region -生成器- 
		/// <summary>
		/// Stores the product assembly path (read by GetVersion), the edition (used for every
		/// message lookup and sent to the service) and the registry key that holds activation
		/// values.
		/// </summary>
		public frmActiveMain(string ProductDLL, string ProductEdition, string ActiveRegKey)
		{
			// 添加任何构造函数代码
			InitializeComponent();
			CancelButton = this.CancelFormButton;
			this.CancelFormButton.DialogResult =DialogResult.Cancel;
			#region  DLL名称 
			mstrProductDLL = ProductDLL;
			#endregion  

			#region  版本信息 
			mstrProductEdition = ProductEdition;
			#endregion  

			#region  注册表项 
			mstrActiveRegKey = ActiveRegKey;
			#endregion  
		}
		/// <summary>
		/// Leaves mstrProductDLL, mstrProductEdition and mstrActiveRegKey null, so the activation
		/// check in frmActiveMain_Load throws inside GetVersion and the error is shown through
		/// Utils.ShowError.
		/// </summary>
		public frmActiveMain()
		{
			// 添加任何构造函数代码
			InitializeComponent();
			CancelButton = this.CancelFormButton;
			this.CancelFormButton.DialogResult =DialogResult.Cancel;
		}
		#endregion

		#region 资源清理
		/// <summary> 
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null ) components.Dispose();
			}
			base.Dispose( disposing );
		}

		#endregion

		#region  构造函数常量 
		/// <summary>
		/// Value names under mstrActiveRegKey in HKCU; Code holds the activation hash written by
		/// SetActiveReg.
		/// </summary>
		private const string REG_ITEM_REGCODE = "Code";                           // 激活码
		private const string REG_ITEM_GOOGLE_APP_URL = "GoogleAppURL";            // Google App URL
		/// <summary>
		/// The two delay values read "0" until their serial has been used once, then "1".
		/// </summary>
		private const string REG_ITEM_EXPIREDDATEDELAY1 = "ExpiredDateDelay1";    // 有效期延长 - Temp
		private const string REG_ITEM_EXPIREDDATEDELAY2 = "ExpiredDateDelay2";    // 有效期延长 - 30天以上延长  
		#endregion  

		#region  私有变量 
		private System.ComponentModel.IContainer components = null;		// 必须的设计器变量
		/// <summary>
		/// Current wizard step, 1 to 4; btnNext_Click and btnSkip_Click are the only places that
		/// change it.
		/// </summary>
		private int mStemp = 1;												// 步骤
		private string mstrProductDLL;										// 产品DLL
        private string mstrProductEdition;									// 产品版本
		private string mstrActiveRegKey;																	// 注册表项
		/// <summary>
		/// The five serial boxes joined, set in step 1 and reused by SetGoogleAppURL, SetActive and
		/// SubmitForm.
		/// </summary>
		private string serialNo="";											// 产品序列码

		#endregion  
		#region Windows 窗体设计器生成的代码
		private System.Windows.Forms.Button btnSkip;
		private System.Windows.Forms.Button btnNext;
		private System.Windows.Forms.Panel Step1;
		private System.Windows.Forms.TextBox txtSerialNo5;
		private System.Windows.Forms.TextBox txtSerialNo4;
		private System.Windows.Forms.TextBox txtSerialNo3;
		private System.Windows.Forms.TextBox txtSerialNo2;
		private System.Windows.Forms.TextBox txtSerialNo1;
		private System.Windows.Forms.Label lblProductKey;
		private System.Windows.Forms.Label Label1;
		private System.Windows.Forms.Label Label2;
		private System.Windows.Forms.Label Label3;
		private System.Windows.Forms.Label Label4;
		private System.Windows.Forms.Label Label5;
		private System.Windows.Forms.Panel Step2;
		private System.Windows.Forms.Label Label12;
		private System.Windows.Forms.Label Label13;
		private System.Windows.Forms.Label Label14;
		private System.Windows.Forms.Label Label15;
		private System.Windows.Forms.Label Label16;
		private System.Windows.Forms.LinkLabel Link;
		private System.Windows.Forms.Label Label18;
		private System.Windows.Forms.RadioButton radioButtonNo;
		private System.Windows.Forms.RadioButton radioButtonYes;
		private System.Windows.Forms.Label Label17;
		private System.Windows.Forms.Label Label19;
		private System.Windows.Forms.Panel Step3;
		private System.Windows.Forms.Label Label20;
		private System.Windows.Forms.Label Label28;
		private System.Windows.Forms.Label Label27;
		private System.Windows.Forms.Label Label26;
		private System.Windows.Forms.Label Label23;
		private System.Windows.Forms.Label Label22;
		private System.Windows.Forms.Label Label21;
		private System.Windows.Forms.TextBox txtUrl;
		private System.Windows.Forms.TextBox txtEmail;
		private System.Windows.Forms.TextBox txtTelelphone;
		private System.Windows.Forms.TextBox txtOrganization;
		private System.Windows.Forms.TextBox txtLastName;
		private System.Windows.Forms.TextBox txtFirstName;
		private System.Windows.Forms.Panel Step4;
		private System.Windows.Forms.Label Label34;
		private System.Windows.Forms.Label Label35;
		private System.Windows.Forms.Button CancelFormButton;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label label29;
		private System.Windows.Forms.Label label25;
		private System.Windows.Forms.Label label24;
		/// <summary>
		/// Checked first in txtSerialNo_TextChanged, which returns early while it is true and
		/// always resets it to false.
		/// </summary>
		private bool isCopy=false;

		/// <summary>
		/// Cached major version; 0 means GetVersion has not read the assembly yet.
		/// </summary>
		private int version=0;

		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器 
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmActiveMain));
            this.btnSkip = new System.Windows.Forms.Button();
            this.btnNext = new System.Windows.Forms.Button();
            this.Step1 = new System.Windows.Forms.Panel();
            this.Label35 = new System.Windows.Forms.Label();
            this.txtSerialNo5 = new System.Windows.Forms.TextBox();
            this.txtSerialNo4 = new System.Windows.Forms.TextBox();
            this.txtSerialNo3 = new System.Windows.Forms.TextBox();
            this.txtSerialNo2 = new System.Windows.Forms.TextBox();
            this.txtSerialNo1 = new System.Windows.Forms.TextBox();
            this.lblProductKey = new System.Windows.Forms.Label();
            this.Label1 = new System.Windows.Forms.Label();
            this.Label2 = new System.Windows.Forms.Label();
            this.Label3 = new System.Windows.Forms.Label();
            this.Label4 = new System.Windows.Forms.Label();
            this.Label5 = new System.Windows.Forms.Label();
            this.Step2 = new System.Windows.Forms.Panel();
            this.Label19 = new System.Windows.Forms.Label();
            this.Link = new System.Windows.Forms.LinkLabel();
            this.Label18 = new System.Windows.Forms.Label();
            this.radioButtonNo = new System.Windows.Forms.RadioButton();
            this.radioButtonYes = new System.Windows.Forms.RadioButton();
            this.Label17 = new System.Windows.Forms.Label();
            this.Label16 = new System.Windows.Forms.Label();
            this.Label15 = new System.Windows.Forms.Label();
            this.Label14 = new System.Windows.Forms.Label();
            this.Label13 = new System.Windows.Forms.Label();
            this.Label12 = new System.Windows.Forms.Label();
            this.Step3 = new System.Windows.Forms.Panel();
            this.Label21 = new System.Windows.Forms.Label();
            this.txtUrl = new System.Windows.Forms.TextBox();
            this.txtEmail = new System.Windows.Forms.TextBox();
            this.txtTelelphone = new System.Windows.Forms.TextBox();
            this.txtOrganization = new System.Windows.Forms.TextBox();
            this.txtLastName = new System.Windows.Forms.TextBox();
            this.txtFirstName = new System.Windows.Forms.TextBox();
            this.Label28 = new System.Windows.Forms.Label();
            this.Label27 = new System.Windows.Forms.Label();
            this.Label26 = new System.Windows.Forms.Label();
            this.Label23 = new System.Windows.Forms.Label();
            this.Label22 = new System.Windows.Forms.Label();
            this.Label20 = new System.Windows.Forms.Label();
            this.label24 = new System.Windows.Forms.Label();
            this.label25 = new System.Windows.Forms.Label();
            this.label29 = new System.Windows.Forms.Label();
            this.Step4 = new System.Windows.Forms.Panel();
            this.Label34 = new System.Windows.Forms.Label();
            this.CancelFormButton = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.Step1.SuspendLayout();
            this.Step2.SuspendLayout();
            this.Step3.SuspendLayout();
            this.Step4.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnSkip
            // 
            resources.ApplyResources(this.btnSkip, "btnSkip");
            this.btnSkip.Name = "btnSkip";
            this.btnSkip.UseVisualStyleBackColor = true;
            this.btnSkip.Click += new System.EventHandler(this.btnSkip_Click);
            // 
            // btnNext
            // 
            resources.ApplyResources(this.btnNext, "btnNext");
            this.btnNext.Name = "btnNext";
            this.btnNext.UseVisualStyleBackColor = true;
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // Step1
            // 
            this.Step1.Controls.Add(this.Label35);
            this.Step1.Controls.Add(this.txtSerialNo5);
            this.Step1.Controls.Add(this.txtSerialNo4);
            this.Step1.Controls.Add(this.txtSerialNo3);
            this.Step1.Controls.Add(this.txtSerialNo2);
            this.Step1.Controls.Add(this.txtSerialNo1);
            this.Step1.Controls.Add(this.lblProductKey);
            this.Step1.Controls.Add(this.Label1);
            this.Step1.Controls.Add(this.Label2);
            this.Step1.Controls.Add(this.Label3);
            this.Step1.Controls.Add(this.Label4);
            this.Step1.Controls.Add(this.Label5);
            resources.ApplyResources(this.Step1, "Step1");
            this.Step1.Name = "Step1";
            // 
            // Label35
            // 
            resources.ApplyResources(this.Label35, "Label35");
            this.Label35.Name = "Label35";
            // 
            // txtSerialNo5
            // 
            this.txtSerialNo5.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            resources.ApplyResources(this.txtSerialNo5, "txtSerialNo5");
            this.txtSerialNo5.Name = "txtSerialNo5";
            this.txtSerialNo5.DoubleClick += new System.EventHandler(this.txtSerialNo_Click);
            this.txtSerialNo5.TextChanged += new System.EventHandler(this.txtSerialNo_TextChanged);
            this.txtSerialNo5.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtSerialNo_KeyDown);
            // 
            // txtSerialNo4
            // 
            this.txtSerialNo4.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            resources.ApplyResources(this.txtSerialNo4, "txtSerialNo4");
            this.txtSerialNo4.Name = "txtSerialNo4";
            this.txtSerialNo4.DoubleClick += new System.EventHandler(this.txtSerialNo_Click);
            this.txtSerialNo4.TextChanged += new System.EventHandler(this.txtSerialNo_TextChanged);
            this.txtSerialNo4.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtSerialNo_KeyDown);
            // 
            // txtSerialNo3
            // 
            this.txtSerialNo3.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            resources.ApplyResources(this.txtSerialNo3, "txtSerialNo3");
            this.txtSerialNo3.Name = "txtSerialNo3";
            this.txtSerialNo3.DoubleClick += new System.EventHandler(this.txtSerialNo_Click);
            this.txtSerialNo3.TextChanged += new System.EventHandler(this.txtSerialNo_TextChanged);
            this.txtSerialNo3.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtSerialNo_KeyDown);
            // 
            // txtSerialNo2
            // 
            this.txtSerialNo2.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            resources.ApplyResources(this.txtSerialNo2, "txtSerialNo2");
            this.txtSerialNo2.Name = "txtSerialNo2";
            this.txtSerialNo2.DoubleClick += new System.EventHandler(this.txtSerialNo_Click);
            this.txtSerialNo2.TextChanged += new System.EventHandler(this.txtSerialNo_TextChanged);
            this.txtSerialNo2.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtSerialNo_KeyDown);
            // 
            // txtSerialNo1
            // 
            this.txtSerialNo1.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            resources.ApplyResources(this.txtSerialNo1, "txtSerialNo1");
            this.txtSerialNo1.Name = "txtSerialNo1";
            this.txtSerialNo1.DoubleClick += new System.EventHandler(this.txtSerialNo_Click);
            this.txtSerialNo1.TextChanged += new System.EventHandler(this.txtSerialNo_TextChanged);
            this.txtSerialNo1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtSerialNo_KeyDown);
            // 
            // lblProductKey
            // 
            resources.ApplyResources(this.lblProductKey, "lblProductKey");
            this.lblProductKey.Name = "lblProductKey";
            // 
            // Label1
            // 
            resources.ApplyResources(this.Label1, "Label1");
            this.Label1.Name = "Label1";
            // 
            // Label2
            // 
            resources.ApplyResources(this.Label2, "Label2");
            this.Label2.Name = "Label2";
            // 
            // Label3
            // 
            resources.ApplyResources(this.Label3, "Label3");
            this.Label3.Name = "Label3";
            // 
            // Label4
            // 
            resources.ApplyResources(this.Label4, "Label4");
            this.Label4.Name = "Label4";
            // 
            // Label5
            // 
            resources.ApplyResources(this.Label5, "Label5");
            this.Label5.Name = "Label5";
            // 
            // Step2
            // 
            this.Step2.Controls.Add(this.Label19);
            this.Step2.Controls.Add(this.Link);
            this.Step2.Controls.Add(this.Label18);
            this.Step2.Controls.Add(this.radioButtonNo);
            this.Step2.Controls.Add(this.radioButtonYes);
            this.Step2.Controls.Add(this.Label17);
            this.Step2.Controls.Add(this.Label16);
            this.Step2.Controls.Add(this.Label15);
            this.Step2.Controls.Add(this.Label14);
            this.Step2.Controls.Add(this.Label13);
            this.Step2.Controls.Add(this.Label12);
            resources.ApplyResources(this.Step2, "Step2");
            this.Step2.Name = "Step2";
            // 
            // Label19
            // 
            resources.ApplyResources(this.Label19, "Label19");
            this.Label19.Name = "Label19";
            // 
            // Link
            // 
            resources.ApplyResources(this.Link, "Link");
            this.Link.LinkColor = System.Drawing.SystemColors.Highlight;
            this.Link.Name = "Link";
            this.Link.TabStop = true;
            this.Link.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.Link_LinkClicked);
            // 
            // Label18
            // 
            resources.ApplyResources(this.Label18, "Label18");
            this.Label18.Name = "Label18";
            // 
            // radioButtonNo
            // 
            resources.ApplyResources(this.radioButtonNo, "radioButtonNo");
            this.radioButtonNo.Name = "radioButtonNo";
            this.radioButtonNo.UseVisualStyleBackColor = true;
            // 
            // radioButtonYes
            // 
            resources.ApplyResources(this.radioButtonYes, "radioButtonYes");
            this.radioButtonYes.Checked = true;
            this.radioButtonYes.Name = "radioButtonYes";
            this.radioButtonYes.TabStop = true;
            this.radioButtonYes.UseVisualStyleBackColor = true;
            // 
            // Label17
            // 
            resources.ApplyResources(this.Label17, "Label17");
            this.Label17.Name = "Label17";
            // 
            // Label16
            // 
            resources.ApplyResources(this.Label16, "Label16");
            this.Label16.Name = "Label16";
            // 
            // Label15
            // 
            resources.ApplyResources(this.Label15, "Label15");
            this.Label15.Name = "Label15";
            // 
            // Label14
            // 
            resources.ApplyResources(this.Label14, "Label14");
            this.Label14.Name = "Label14";
            // 
            // Label13
            // 
            resources.ApplyResources(this.Label13, "Label13");
            this.Label13.Name = "Label13";
            // 
            // Label12
            // 
            resources.ApplyResources(this.Label12, "Label12");
            this.Label12.Name = "Label12";
            // 
            // Step3
            // 
            this.Step3.Controls.Add(this.Label21);
            this.Step3.Controls.Add(this.txtUrl);
            this.Step3.Controls.Add(this.txtEmail);
            this.Step3.Controls.Add(this.txtTelelphone);
            this.Step3.Controls.Add(this.txtOrganization);
            this.Step3.Controls.Add(this.txtLastName);
            this.Step3.Controls.Add(this.txtFirstName);
            this.Step3.Controls.Add(this.Label28);
            this.Step3.Controls.Add(this.Label27);
            this.Step3.Controls.Add(this.Label26);
            this.Step3.Controls.Add(this.Label23);
            this.Step3.Controls.Add(this.Label22);
            this.Step3.Controls.Add(this.Label20);
            this.Step3.Controls.Add(this.label24);
            this.Step3.Controls.Add(this.label25);
            this.Step3.Controls.Add(this.label29);
            resources.ApplyResources(this.Step3, "Step3");
            this.Step3.Name = "Step3";
            // 
            // Label21
            // 
            resources.ApplyResources(this.Label21, "Label21");
            this.Label21.Name = "Label21";
            // 
            // txtUrl
            // 
            resources.ApplyResources(this.txtUrl, "txtUrl");
            this.txtUrl.Name = "txtUrl";
            // 
            // txtEmail
            // 
            resources.ApplyResources(this.txtEmail, "txtEmail");
            this.txtEmail.Name = "txtEmail";
            // 
            // txtTelelphone
            // 
            resources.ApplyResources(this.txtTelelphone, "txtTelelphone");
            this.txtTelelphone.Name = "txtTelelphone";
            // 
            // txtOrganization
            // 
            resources.ApplyResources(this.txtOrganization, "txtOrganization");
            this.txtOrganization.Name = "txtOrganization";
            // 
            // txtLastName
            // 
            resources.ApplyResources(this.txtLastName, "txtLastName");
            this.txtLastName.Name = "txtLastName";
            // 
            // txtFirstName
            // 
            resources.ApplyResources(this.txtFirstName, "txtFirstName");
            this.txtFirstName.Name = "txtFirstName";
            // 
            // Label28
            // 
            resources.ApplyResources(this.Label28, "Label28");
            this.Label28.Name = "Label28";
            // 
            // Label27
            // 
            resources.ApplyResources(this.Label27, "Label27");
            this.Label27.Name = "Label27";
            // 
            // Label26
            // 
            resources.ApplyResources(this.Label26, "Label26");
            this.Label26.Name = "Label26";
            // 
            // Label23
            // 
            resources.ApplyResources(this.Label23, "Label23");
            this.Label23.Name = "Label23";
            // 
            // Label22
            // 
            resources.ApplyResources(this.Label22, "Label22");
            this.Label22.Name = "Label22";
            // 
            // Label20
            // 
            resources.ApplyResources(this.Label20, "Label20");
            this.Label20.Name = "Label20";
            // 
            // label24
            // 
            resources.ApplyResources(this.label24, "label24");
            this.label24.BackColor = System.Drawing.Color.Transparent;
            this.label24.ForeColor = System.Drawing.Color.Red;
            this.label24.Name = "label24";
            // 
            // label25
            // 
            resources.ApplyResources(this.label25, "label25");
            this.label25.BackColor = System.Drawing.Color.Transparent;
            this.label25.ForeColor = System.Drawing.Color.Red;
            this.label25.Name = "label25";
            // 
            // label29
            // 
            resources.ApplyResources(this.label29, "label29");
            this.label29.BackColor = System.Drawing.Color.Transparent;
            this.label29.ForeColor = System.Drawing.Color.Red;
            this.label29.Name = "label29";
            // 
            // Step4
            // 
            this.Step4.Controls.Add(this.Label34);
            resources.ApplyResources(this.Step4, "Step4");
            this.Step4.Name = "Step4";
            // 
            // Label34
            // 
            resources.ApplyResources(this.Label34, "Label34");
            this.Label34.Name = "Label34";
            // 
            // CancelFormButton
            // 
            this.CancelFormButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.CancelFormButton, "CancelFormButton");
            this.CancelFormButton.Name = "CancelFormButton";
            this.CancelFormButton.UseVisualStyleBackColor = true;
            this.CancelFormButton.Click += new System.EventHandler(this.CancelFormButton_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.Step2);
            this.panel1.Controls.Add(this.Step1);
            this.panel1.Controls.Add(this.Step4);
            this.panel1.Controls.Add(this.Step3);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // frmActiveMain
            // 
            this.AcceptButton = this.btnNext;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.CancelFormButton;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.CancelFormButton);
            this.Controls.Add(this.btnNext);
            this.Controls.Add(this.btnSkip);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmActiveMain";
            this.Load += new System.EventHandler(this.frmActiveMain_Load);
            this.Shown += new System.EventHandler(this.frmActiveMain_Shown);
            this.Step1.ResumeLayout(false);
            this.Step1.PerformLayout();
            this.Step2.ResumeLayout(false);
            this.Step2.PerformLayout();
            this.Step3.ResumeLayout(false);
            this.Step3.PerformLayout();
            this.Step4.ResumeLayout(false);
            this.Step4.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

		#region frmActiveMain_Load 
		/// <summary>
		/// Closes immediately if this machine already holds a matching activation hash; otherwise
		/// prepares label texts and leaves Next disabled.
		/// </summary>
		private void frmActiveMain_Load(object sender, System.EventArgs e)
		{
			try
			{
				#region  如果已经激活，则提示用户，并退出 
				if (CheckIsActive())
				{
                    MessageBox.Show(Utils.GetMessage("60096", mstrProductEdition), Utils.GetMessage("60097", mstrProductEdition), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					Close();
					return ;
				}
				#endregion  

				#region  设置用户文本 
				//用跳行符"\r\n“代替在t.register。STR中输入的跳行标记"##"
				Label1.Text=Label1.Text.Replace("##","\r\n");
				// Resource texts mark line breaks as "##" and an indent as "$$", which becomes
				// eight spaces.
				Label14.Text=Label14.Text.Replace("##","\r\n").Replace("$$","        ");
				#endregion  

				#region  显示“跳过继续” 
				btnSkip.Visible =false;
				#endregion 
				#region  设置按键状态 
				// Next is enabled only by txtSerialNo_TextChanged, once all five boxes hold five
				// characters.
				btnNext.Enabled = false;
				#endregion 
				ReplaceProductName();
			}
			catch(Exception ex)
			{
				Utils.ShowError(ex);
			}
		}
		#endregion

		#region ReplaceProductName
		/// <summary>
		/// The "elm" edition keeps the default texts. Any other edition looks up a message keyed by
		/// its lowercase name, e.g. "ERM" gives "ermProductName", and substitutes it for the
		/// default product name in four controls.
		/// </summary>
		void ReplaceProductName()
		{
			//EasyLinkMail
			if(mstrProductEdition.ToLower()=="elm") return ;
			string ProductName=Utils.GetMessage(mstrProductEdition.ToLower()+"ProductName", mstrProductEdition);
			Label13.Text=Label13.Text.Replace("EasyLinkMail",ProductName);
			Label16.Text=Label16.Text.Replace("EasyLinkMail",ProductName);
			this.radioButtonYes.Text=this.radioButtonYes.Text.Replace("EasyLinkMail",ProductName);
			this.radioButtonNo.Text=this.radioButtonNo.Text.Replace("EasyLinkMail",ProductName);
		}

		#endregion

		#region  txtSerialNo_TextChanged 
		/// <summary>
		/// Runs on every change in any serial box: disables Next while the changed box is short,
		/// moves focus forward once it is full, and enables Next when all five are full.
		/// </summary>
		private void txtSerialNo_TextChanged(object sender, System.EventArgs e)
		{
			try
			{
				if(isCopy) return;
				#region  当字符数为5时，把光标移到下一个文本 
				TextBox txt=sender as TextBox;
				// A box under five characters disables Next even if the other boxes are full.
				if (txt.Text.Length < 5) {btnNext.Enabled=false;return;}
				// All five boxes full: focus moves to Next, so Enter (the AcceptButton) continues.
				if (txtSerialNo1.Text.Length == 5 && txtSerialNo2.Text.Length == 5 && txtSerialNo3.Text.Length == 5 && txtSerialNo4.Text.Length == 5 && txtSerialNo5.Text.Length ==5 )
				{
					btnNext.Enabled=true;
					btnNext.Focus();
				}
				else
				{
					// Otherwise focus moves to the next box; box 5 has no successor, so it keeps
					// focus when it is full but an earlier box is not.
					if (txt != null) 
					{
						if (txt == txtSerialNo1) 
						{
							txtSerialNo2.Focus();
						} 
						else if (txt == txtSerialNo2) 
						{
							txtSerialNo3.Focus();
						} 
						else if (txt == txtSerialNo3) 
						{
							txtSerialNo4.Focus();
						}
						else if (txt == txtSerialNo4) 
						{
							txtSerialNo5.Focus();
						}

					}
				}
				#endregion  
			}
			catch(Exception ex)
			{
				Utils.ShowError(ex);
			}
			finally
			{
				this.isCopy=false;
			}
		}
		#endregion 
		#region  txtSerialNo_Click 
		/// <summary>
		/// Double-clicking a box selects its text so it can be retyped at once.
		/// </summary>
		private void txtSerialNo_Click(object sender, System.EventArgs e)
		{
			try
			{
				TextBox txt = sender as TextBox;
				txt.SelectAll();
			}
			catch(Exception ex)
			{
				Utils.ShowError(ex);
			}
		}
		#endregion 
		#region  GetMacAddress 

		/// <summary>
		/// Enumerates WMI network adapter configurations and returns the MAC of the first one with
		/// IPEnabled true, or an empty string if there is none. The result feeds the activation
		/// hash, so a change in adapters can make CheckIsActive fail.
		/// </summary>
		private string GetMacAddress()
		{
			//not use NetworkInterface,because .net 1.0 lack it!

			//获取NetworkAdapterConfiguration     
			ManagementClass MC = new ManagementClass("Win32_NetworkAdapterConfiguration"); 
			ManagementObjectCollection MOC = MC.GetInstances(); 
			foreach(ManagementObject M in MOC)     
			{
				if (M["IPEnabled"].ToString() == "True")
					return M["MacAddress"].ToString();
			}
			return "";
		}
		#endregion 
		#region  GetVersion 
		private int GetVersion()
		{
			if (version == 0)
			{
				string filePath = mstrProductDLL;
				System.Reflection.AssemblyName NetName = System.Reflection.AssemblyName.GetAssemblyName(filePath);
				if (NetName != null) version = NetName.Version.Major ;
			}
			return version;
		}
		#endregion 
		#region  GetEdition 
		private string GetEdition()
		{
			string Edition = this.mstrProductEdition;
			return (Edition);
		}
		#endregion 
		#region  CheckStep1 
		/// <summary>
		/// Returns true only for the master serial or a service result of 3. The two delay serials
		/// each record a one-time flag, show a message, dispose the form and return false. Any
		/// other result returns false, with a message for codes 1, 2 and 4.
		/// </summary>
		private bool CheckStep1(string serialNo)
		{
			try
			{
				// The master serial passes without contacting the service.
				if (serialNo == "<MASTER_SERIAL_NO>") return true; 
				string strActiveRegKey = mstrActiveRegKey;
				if (serialNo== "<DELAY30_SERIAL_NO>") 
				{
					// First use sets the flag to "1" and reports a 30-day extension; later uses
					// show message 60071 instead.
					if (Utils.GetStrRegVal(Registry.CurrentUser,strActiveRegKey,REG_ITEM_EXPIREDDATEDELAY1,"0") =="0") 
					{
						Utils.SetRegVal(Registry.CurrentUser,strActiveRegKey,REG_ITEM_EXPIREDDATEDELAY1,"1");
						MessageBox.Show(Utils.GetMessage("60072",mstrProductEdition).Replace("{0}","30"), Utils.GetMessage("60036", mstrProductEdition), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					}
					else
					{
						MessageBox.Show(Utils.GetMessage("60071",mstrProductEdition), Utils.GetMessage("60036", mstrProductEdition), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					}
					// Disposing the form ends the wizard here; the caller sees false and returns
					// without advancing.
					Dispose();
					return false;
				}
				if (serialNo== "<DELAY60_SERIAL_NO>") 
				{
					// Same one-time pattern as the 30-day serial, with its own flag and 60 in the
					// message.
					if (Utils.GetStrRegVal(Registry.CurrentUser,strActiveRegKey,REG_ITEM_EXPIREDDATEDELAY2,"0") =="0") 
					{
						Utils.SetRegVal(Registry.CurrentUser,strActiveRegKey,REG_ITEM_EXPIREDDATEDELAY2,"1");
						MessageBox.Show(Utils.GetMessage("60072",mstrProductEdition).Replace("{0}","60"), Utils.GetMessage("60036", mstrProductEdition), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					}
					else
					{
						MessageBox.Show(Utils.GetMessage("60071",mstrProductEdition), Utils.GetMessage("60036", mstrProductEdition), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					}
					Dispose();
					return false;
				}
				ActiveService.Service service=new ActiveService.Service();
				// The service gets the serial with this machine's MAC, the major version and the
				// edition; 3 is the only accepted result.
				int isRight=service.CheckSerialNo(serialNo,this.GetMacAddress(),this.GetVersion(),this.GetEdition());
				if(isRight==3)
				{
					return true;
				}
				else if(isRight==1)
				{
                    MessageBox.Show(Utils.GetMessage("60073", mstrProductEdition), Utils.GetMessage("60036", mstrProductEdition), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				}
				else if(isRight==2)
				{
                    MessageBox.Show(Utils.GetMessage("60074", mstrProductEdition), Utils.GetMessage("60036", mstrProductEdition), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				}
				else if(isRight==4)
				{
					MessageBox.Show(Utils.GetMessage("60098",mstrProductEdition), Utils.GetMessage("60036", mstrProductEdition), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				}
				// A result other than 1 to 4 returns false with no message.
				return false;
			}
			catch
			{
				throw;
			}
		}
		#endregion 

		#region  CheckRegistration 
		private bool CheckRegistration()
		{
			try
			{
				// True means the user chose to register in step 2.
				if (radioButtonYes.Checked) return true; else return false;
			}
			catch
			{
				throw;
			}
		}
		#endregion 

		#region  CheckForm 
		/// <summary>
		/// Requires first name, last name and email, in that order, focusing the first failing box.
		/// Organization, telephone and URL are optional.
		/// </summary>
		private bool CheckForm() 
		{
			try
			{                
				if (this.txtFirstName.Text.Trim().Equals(string.Empty)) 
				{
                    MessageBox.Show(Utils.GetMessage("60075", mstrProductEdition), Utils.GetMessage("60036", mstrProductEdition), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					txtFirstName.Focus();
					return false;
				} 
				if (this.txtLastName.Text.Trim().Equals(string.Empty)) 
				{ 
                    MessageBox.Show(Utils.GetMessage("60076", mstrProductEdition), Utils.GetMessage("60036", mstrProductEdition), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					txtLastName.Focus();
					return false;
				}
				if (this.txtEmail.Text.Trim().Equals(string.Empty)) 
				{ 
                    MessageBox.Show(Utils.GetMessage("60079", mstrProductEdition), Utils.GetMessage("60036", mstrProductEdition), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					txtEmail.Focus();
					return false;
				}
                if (!System.Text.RegularExpressions.Regex.IsMatch(txtEmail.Text.Trim(), @"^\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*$"))
				{
                    MessageBox.Show(Utils.GetMessage("60080", mstrProductEdition), Utils.GetMessage("60036", mstrProductEdition), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					txtEmail.Focus();
					return false;
				}
				return true;
			}
			catch
			{
				throw;
			}
		}
		#endregion 

		#region  SubmitForm 
		/// <summary>
		/// Sends the trimmed fields, with empty strings in the positions this form does not
		/// collect. A false result keeps the wizard on step 3.
		/// </summary>
		private bool SubmitForm()
		{
			try
			{
				string firstName=txtFirstName.Text.Trim();
				string lastName=txtLastName.Text.Trim();
				string organization=txtOrganization.Text.Trim();
				string telephone=txtTelelphone.Text.Trim();
				string email=txtEmail.Text.Trim();
				string url=txtUrl.Text.Trim();
				ActiveService.Service service=new ActiveService.Service();
				return service.Registration(this.serialNo,firstName,lastName,organization,"","",telephone,email,url,"","","","","",GetMacAddress(),this.GetVersion(),GetEdition());
			}
			catch
			{
				throw;
			}
		}
		#endregion 

		#region  btnNext_Click 
		/// <summary>
		/// Works in two phases: the first switch runs the current step and returns early on
		/// failure, so mStemp is unchanged; the second switch shows the panel for the advanced
		/// step.
		/// </summary>
		private void btnNext_Click(object sender, System.EventArgs e)
		{
			try
			{
				switch (mStemp)
				{
					#region 1 
					case 1 : 
					{
						this.serialNo=this.txtSerialNo1.Text+this.txtSerialNo2.Text+this.txtSerialNo3.Text+this.txtSerialNo4.Text+this.txtSerialNo5.Text;
						// The serial is checked first. For the ERM edition the Google App URL must
						// then be stored before the wizard moves on.
						if (!this.CheckStep1(this.serialNo)) return ;
						if(!this.SetGoogleAppURL()) return ;
						break;
					}
				
						#endregion 

						#region 2 
					case 2:
					{
						// Choosing not to register activates now and adds one step here, so with
						// the increment below the wizard goes from 2 straight to 4. Choosing to
						// register goes to 3.
						if (!this.CheckRegistration()) 
						{
							this.SetActive();
							mStemp++;
						}
						break;
					}
					#endregion 

					#region 3
					case 3 : 
					{
						if (!this.CheckForm()) return ;
						// Activation is sent and stored before submission, so it stays recorded
						// even when SubmitForm returns false and the wizard stays on step 3.
						this.SetActive();
						if (!this.SubmitForm()) return ; 
						break;
					}
						#endregion 

						#region 4 
					case 4 : 
					{
						// After Close, mStemp becomes 5, which matches no case below.
						this.Close();
						break;
					}
						#endregion 
				}

				#region  输入主序列号时，直接关闭窗口 
				// For the master serial, step 1 jumps straight to step 4 and writes only the local
				// hash, without calling the service's activation.
				if (txtSerialNo1.Text + txtSerialNo2.Text + txtSerialNo3.Text + txtSerialNo4.Text + txtSerialNo5.Text == "<MASTER_SERIAL_NO>" && mStemp == 1)
				{
					mStemp = 4;
					SetActiveReg();
				}
				else
					mStemp++ ;
				#endregion  

				#region  动作 
				// Each case shows only its own panel; steps 3 and 4 also adjust the buttons.
				switch (mStemp)
				{
					#region 1 
					case 1 :
					{
						Step1.Visible = true;
						Step2.Visible = false;
						Step3.Visible = false;
						Step4.Visible = false;
						break;
					}
						#endregion 

						#region 2 
					case  2:
					{
						Step1.Visible = false;
						Step2.Visible = true;
						Step3.Visible = false;
						Step4.Visible = false;
						break;
					}
						#endregion 

						#region 3
					case 3 : 
					{
						Step1.Visible = false;
						Step2.Visible = false;
						Step3.Visible = true;
						Step4.Visible = false;
						// Skip is offered only on the contact-form step.
						btnSkip.Visible = true;
						txtFirstName.Focus();
						break;
					}
						#endregion 

						#region 4 
					case 4 : 
					{
						Step1.Visible = false;
						Step2.Visible = false;
						Step3.Visible = false;
						Step4.Visible = true;
						btnSkip.Visible = false;
						// On the final page Next becomes the closing button: it takes text 60011
						// and Cancel's position, and Cancel is hidden.
						btnNext.Text = Utils.GetMessage("60011", mstrProductEdition);
						btnNext.Left = this.CancelFormButton.Left;
						this.CancelFormButton.Visible = false;
						break;
					}
						#endregion 
				}
				#endregion 
			}
			catch(Exception ex)
			{
				Utils.ShowError(ex);
			}
			
		}
		#endregion 


		#region  SetActiveReg 

		/// <summary>
		/// Writes the hash from GenActiveInfo as Code, which is the value CheckIsActive compares
		/// against.
		/// </summary>
		private void SetActiveReg()
		{
			#region  设置注册信息 
			string strActiveRegKey = mstrActiveRegKey;
			string strActiveInfo = GenActiveInfo();
			Utils.SetRegVal(Registry.CurrentUser, strActiveRegKey, REG_ITEM_REGCODE, strActiveInfo);
			#endregion  
		}
		#endregion 



		#region  SetGoogleAppURL 
		/// <summary>
		/// Only the exact edition string "ERM" fetches a URL for the serial. An empty reply shows
		/// message 60099 and blocks step 1; other editions pass at once.
		/// </summary>
		private bool SetGoogleAppURL()
		{
			if (mstrProductEdition != "ERM")
			{
				return true;
			}
 
			string GoogleAppURL = new ActiveService.Service().GetERMGoogleAppURL(this.serialNo);
			if (GoogleAppURL.Length > 0)
			{
				string strActiveRegKey = mstrActiveRegKey;
				Utils.SetRegVal(Registry.CurrentUser, strActiveRegKey, REG_ITEM_GOOGLE_APP_URL, GoogleAppURL);
				return true;
			}
			else
			{
                MessageBox.Show(Utils.GetMessage("60099", mstrProductEdition), Utils.GetMessage("60036", mstrProductEdition), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return false;
			}
		}
		#endregion 


		#region  CheckIsActive 
		/// <summary>
		/// A missing Code value is read as an empty string. A change in edition, assembly major
		/// version or MAC also makes the check fail.
		/// </summary>
		internal bool CheckIsActive()
		{
			string strActiveRegKey = mstrActiveRegKey;
			string strRegCode = Utils.GetStrRegVal(Registry.CurrentUser, strActiveRegKey, REG_ITEM_REGCODE,"");
			string strActiveInfo = GenActiveInfo();
			return (strActiveInfo == strRegCode);
		}
		#endregion 

		#region  GenActiveInfo 
		/// <summary>
		/// Joins edition, "V", the major version, "M" and the MAC, then hashes the result with
		/// Utils.GetMD5. For example, "ERM", 3 and "00:11:22:33:44:55" give
		/// "ERMV3M00:11:22:33:44:55".
		/// </summary>
		private string GenActiveInfo() 
		{
			string strProductEdition = GetEdition();
			int intVersion = GetVersion();
			string strMac = GetMacAddress();
			string strRegInfo = strProductEdition + "V" + intVersion + "M" + strMac;
			string strActiveInfo = Utils.GetMD5(strRegInfo);
			return strActiveInfo;
		}
		#endregion 

		#region  frmActiveMain_Shown 
		/// <summary>
		/// Focus is set in Shown rather than Load so that the first serial box receives it once the
		/// form is visible.
		/// </summary>
		private void frmActiveMain_Shown(object sender, System.EventArgs e)
		{
			try
			{
				txtSerialNo1.Focus();
			}
			catch(Exception ex)
			{
				Utils.ShowError(ex);
			}
		}
		#endregion 

		#region  SetActive 
		/// <summary>
		/// Reports activation to the service, then always writes the local hash.
		/// </summary>
		private void SetActive()
		{
			ActiveService.Service service = new ActiveService.Service();
			service.ActiveSerialNo(serialNo,GetMacAddress(),this.GetVersion(),GetEdition());
			SetActiveReg();
		}
		#endregion 

		#region  btnSkip_Click 
		/// <summary>
		/// Reachable only on step 3. It activates without submitting the form and jumps to the
		/// final page, using the same layout as case 4 of btnNext_Click; keep the two in step.
		/// </summary>
		private void btnSkip_Click(object sender, System.EventArgs e)
		{
			try
			{
				this.SetActive();
				this.mStemp=4;

				#region  动作 
				Step1.Visible = false;
				Step2.Visible = false;
				Step3.Visible = false;
				Step4.Visible = true;
				btnSkip.Visible=false;
				btnNext.Text = Utils.GetMessage("60011", mstrProductEdition);
				this.btnNext.Left = this.CancelFormButton.Left;
				this.CancelFormButton.Visible=false;
				#endregion 
			}
			catch(Exception ex)
			{
				Utils.ShowError(ex);
			}
		}
		#endregion 

		#region  Link_LinkClicked 
		/// <summary>
		/// Shows the statement dialog modally and disposes it when it closes.
		/// </summary>
		private void Link_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			//Open stmt
			using (frmStatement statement = new frmStatement())
			{
				statement.ShowDialog();
			}
		}
		#endregion 

		#region  CancelFormButton_Click 
		/// <summary>
		/// Closing here gives the Cancel result set on this button.
		/// </summary>
		private void CancelFormButton_Click(object sender, System.EventArgs e)
		{
			try
			{
				Close();
			}
			catch(Exception ex)
			{
				Utils.ShowError(ex);
			}
		}
		#endregion 

		#region  txtSerialNo_KeyDown 
		/// <summary>
		/// Handles pasting a whole serial and moving back with Backspace.
		/// </summary>
		private void txtSerialNo_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			try
			{
				#region  如果是ctrl+V 
				if (e.Control && e.KeyCode == Keys.V)
				{
					// After trimming and removing dashes, clipboard text of exactly 25 characters
					// is split into five groups of five, e.g. "ABCDE-FGHIJ-KLMNO-PQRST-UVWXY". Any
					// other length leaves the boxes to the normal paste.
					if (System.Windows.Forms.Clipboard.GetText().Trim().Replace("-","").Length ==25)
					{
						#region  复制注册码 
						this.isCopy=true;
                        string SerialNo = System.Windows.Forms.Clipboard.GetText().Trim().Replace("-", "");

						txtSerialNo1.Text = SerialNo.Substring(0,5);
						txtSerialNo2.Text = SerialNo.Substring(5,5);
						txtSerialNo3.Text = SerialNo.Substring(10,5);
						txtSerialNo4.Text = SerialNo.Substring(15,5);
						txtSerialNo5.Text = SerialNo.Substring(20,5);
						this.isCopy=false;
                        #endregion
					}
				}
				#endregion

				#region  backspace and then focus to last txt  
				// Backspace with no modifiers in an empty box moves focus to the previous box; box
				// 1 has none.
				if(e.Control==false && e.Alt==false && e.Shift==false && e.KeyValue==(int)Keys.Back)
				{
					TextBox txt=sender as TextBox;
					if(txt.Text=="")
					{
						if(txt==this.txtSerialNo2){this.txtSerialNo1.Focus();}
						else if(txt==this.txtSerialNo3){this.txtSerialNo2.Focus();}
						else if(txt==this.txtSerialNo4){this.txtSerialNo3.Focus();}
						else if(txt==this.txtSerialNo5){this.txtSerialNo4.Focus();}
					}
				}
				#endregion
			}
			catch(Exception ex)
			{
				Utils.ShowError(ex);
			}
		}
		#endregion 
	}
}
