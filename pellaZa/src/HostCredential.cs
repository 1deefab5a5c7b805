/*
 * Modal dialog that asks for a username and password for one host. QueryConnectionInfos shows it
 * after an InvalidLogin fault. On OK, it writes the trimmed username and the untrimmed password
 * into the owning AddHostFromSCVMMWizard's NewCredential properties and returns DialogResult.OK.
 * Cancel returns Cancel and writes nothing. OK stays disabled whenever the username is empty or
 * whitespace.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace pellaZa
{
    public class HostCredential : Form
    {
        #region メンバー宣言

        private Button mBtnOk;
        private Button mBtnCancel;
        private Label mHostCredentialLabel;
        private GroupBox mCredentialGroupBox;
        private TextBox mTextBoxPassword;
        private TextBox mTextBoxUsername;
        private Label mPasswordLabel;
        private Label mUsernameLabel;
        private System.ComponentModel.IContainer components = null;

        #endregion

        #region コンストラクタ

        public HostCredential(string hostUrl)
        {
            InitializeComponent();
            mHostCredentialLabel.Text = String.Format(PluginResource.AddHostsFromSCVMMWizard_HostCredentialLabelParam, hostUrl);
        }

        #endregion

        #region メソッド

        #region [Event Handler] mBtnOk_Click(イベントハンドラ)

        /// <summary>
        /// Owner must be an AddHostFromSCVMMWizard, which ShowDialog(this) in the wizard ensures;
        /// otherwise this cast throws. Setting DialogResult closes the modal dialog.
        /// </summary>
        private void mBtnOk_Click(object sender, EventArgs e)
        {
            ((AddHostFromSCVMMWizard) Owner).NewCredentialUsername = mTextBoxUsername.Text.Trim();
            ((AddHostFromSCVMMWizard) Owner).NewCredentialPassword = mTextBoxPassword.Text;
            DialogResult = DialogResult.OK;
        }
        #endregion

        private void mBtnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Sets the first enabled state of OK, since TextChanged has not fired for the initial
        /// text.
        /// </summary>
        private void HostCredential_Load(object sender, EventArgs e)
        {
            mTextBoxUsername.Focus();
            mTextBoxUsername.Select();

            if (mTextBoxUsername.Text.Trim() == String.Empty)
            {
                this.mBtnOk.Enabled = false;
            }
            else
            {
                this.mBtnOk.Enabled = true;
            }
        }

        /// <summary>
        /// Keeps OK in step with the username text, so a whitespace-only name cannot be submitted.
        /// The password may be empty.
        /// </summary>
        private void mTextBoxUsername_TextChanged(object sender, EventArgs e)
        {
            if (mTextBoxUsername.Text.Trim() == String.Empty)
            {
                this.mBtnOk.Enabled = false;
            }
            else
            {
                this.mBtnOk.Enabled = true;
            }
        }

        #region Windows フォーム デザイナで生成されたコード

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof (HostCredential));
            this.mBtnOk = new System.Windows.Forms.Button();
            this.mBtnCancel = new System.Windows.Forms.Button();
            this.mHostCredentialLabel = new System.Windows.Forms.Label();
            this.mCredentialGroupBox = new System.Windows.Forms.GroupBox();
            this.mTextBoxPassword = new System.Windows.Forms.TextBox();
            this.mTextBoxUsername = new System.Windows.Forms.TextBox();
            this.mPasswordLabel = new System.Windows.Forms.Label();
            this.mUsernameLabel = new System.Windows.Forms.Label();
            this.mCredentialGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // mBtnOk
            // 
            resources.ApplyResources(this.mBtnOk, "mBtnOk");
            this.mBtnOk.Name = "mBtnOk";
            this.mBtnOk.UseVisualStyleBackColor = true;
            this.mBtnOk.Click += new System.EventHandler(this.mBtnOk_Click);
            // 
            // mBtnCancel
            // 
            resources.ApplyResources(this.mBtnCancel, "mBtnCancel");
            this.mBtnCancel.Name = "mBtnCancel";
            this.mBtnCancel.UseVisualStyleBackColor = true;
            this.mBtnCancel.Click += new System.EventHandler(this.mBtnCancel_Click);
            // 
            // mHostCredentialLabel
            // 
            resources.ApplyResources(this.mHostCredentialLabel, "mHostCredentialLabel");
            this.mHostCredentialLabel.Name = "mHostCredentialLabel";
            // 
            // mCredentialGroupBox
            // 
            this.mCredentialGroupBox.Controls.Add(this.mTextBoxPassword);
            this.mCredentialGroupBox.Controls.Add(this.mTextBoxUsername);
            this.mCredentialGroupBox.Controls.Add(this.mPasswordLabel);
            this.mCredentialGroupBox.Controls.Add(this.mUsernameLabel);
            resources.ApplyResources(this.mCredentialGroupBox, "mCredentialGroupBox");
            this.mCredentialGroupBox.Name = "mCredentialGroupBox";
            this.mCredentialGroupBox.TabStop = false;
            // 
            // mTextBoxPassword
            // 
            resources.ApplyResources(this.mTextBoxPassword, "mTextBoxPassword");
            this.mTextBoxPassword.Name = "mTextBoxPassword";
            this.mTextBoxPassword.UseSystemPasswordChar = true;
            // 
            // mTextBoxUsername
            // 
            resources.ApplyResources(this.mTextBoxUsername, "mTextBoxUsername");
            this.mTextBoxUsername.Name = "mTextBoxUsername";
            this.mTextBoxUsername.TextChanged += new System.EventHandler(this.mTextBoxUsername_TextChanged);
            // 
            // mPasswordLabel
            // 
            resources.ApplyResources(this.mPasswordLabel, "mPasswordLabel");
            this.mPasswordLabel.Name = "mPasswordLabel";
            // 
            // mUsernameLabel
            // 
            resources.ApplyResources(this.mUsernameLabel, "mUsernameLabel");
            this.mUsernameLabel.Name = "mUsernameLabel";
            // 
            // HostCredential
            // 
            this.AcceptButton = this.mBtnOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mHostCredentialLabel);
            this.Controls.Add(this.mCredentialGroupBox);
            this.Controls.Add(this.mBtnCancel);
            this.Controls.Add(this.mBtnOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "HostCredential";
            this.Load += new System.EventHandler(this.HostCredential_Load);
            this.mCredentialGroupBox.ResumeLayout(false);
            this.mCredentialGroupBox.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
        #endregion
    }
}
