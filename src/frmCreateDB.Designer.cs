using System.ComponentModel;
using System.Resources;

namespace ServerConfigurator
{
    partial class frmCreateDB
    {
        private System.Windows.Forms.GroupBox grpStep1;
        private System.Windows.Forms.Button btnCancel1;
        private System.Windows.Forms.Label lblLogIn;
        private System.Windows.Forms.Button btnNext;
        private System.Windows.Forms.CheckBox chkUseWindows;
        private System.Windows.Forms.Button btnLogIn;
        private System.Windows.Forms.TextBox txtPassword;
        private System.Windows.Forms.Label lblPassword;
        private System.Windows.Forms.TextBox txtUserName;
        private System.Windows.Forms.Label lblUser;
        private System.Windows.Forms.GroupBox grpStep2;
        private System.Windows.Forms.Button btnCancel2;
        private System.Windows.Forms.Button btnCreate;
        private System.Windows.Forms.Button btnBack;
        private System.Windows.Forms.OpenFileDialog dlgOpen;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null; 
        
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
                if( components != null )
                    components.Dispose();
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmCreateDB));
            this.grpStep1 = new System.Windows.Forms.GroupBox();
            this.btnCancel1 = new System.Windows.Forms.Button();
            this.lblLogIn = new System.Windows.Forms.Label();
            this.btnNext = new System.Windows.Forms.Button();
            this.chkUseWindows = new System.Windows.Forms.CheckBox();
            this.btnLogIn = new System.Windows.Forms.Button();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.lblPassword = new System.Windows.Forms.Label();
            this.txtUserName = new System.Windows.Forms.TextBox();
            this.lblUser = new System.Windows.Forms.Label();
            this.grpStep2 = new System.Windows.Forms.GroupBox();
            this.btnCancel2 = new System.Windows.Forms.Button();
            this.btnCreate = new System.Windows.Forms.Button();
            this.btnBack = new System.Windows.Forms.Button();
            this.dlgOpen = new System.Windows.Forms.OpenFileDialog();
            this.grpStep1.SuspendLayout();
            this.grpStep2.SuspendLayout();
            this.SuspendLayout();
            //
            // grpStep1
            //
            this.grpStep1.Controls.Add(this.btnCancel1);
            this.grpStep1.Controls.Add(this.lblLogIn);
            this.grpStep1.Controls.Add(this.btnNext);
            this.grpStep1.Controls.Add(this.chkUseWindows);
            this.grpStep1.Controls.Add(this.btnLogIn);
            this.grpStep1.Controls.Add(this.txtPassword);
            this.grpStep1.Controls.Add(this.lblPassword);
            this.grpStep1.Controls.Add(this.txtUserName);
            this.grpStep1.Controls.Add(this.lblUser);
            this.grpStep1.Location = new System.Drawing.Point(22, 18);
            this.grpStep1.Name = "grpStep1";
            this.grpStep1.Size = new System.Drawing.Size(397, 156);
            this.grpStep1.TabIndex = 13;
            this.grpStep1.TabStop = false;
            this.grpStep1.Text = "Step 1:  Log in to server";
            //
            // btnCancel1
            //
            this.btnCancel1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel1.Location = new System.Drawing.Point(310, 118);
            this.btnCancel1.Name = "btnCancel1";
            this.btnCancel1.Size = new System.Drawing.Size(73, 28);
            this.btnCancel1.TabIndex = 27;
            this.btnCancel1.Text = "&Cancel";
            this.btnCancel1.UseVisualStyleBackColor = true;
            //
            // lblLogIn
            //
            this.lblLogIn.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLogIn.Location = new System.Drawing.Point(7, 122);
            this.lblLogIn.Name = "lblLogIn";
            this.lblLogIn.Size = new System.Drawing.Size(207, 21);
            this.lblLogIn.TabIndex = 26;
            this.lblLogIn.Text = "Log in successful.  Click Next to continue.";
            this.lblLogIn.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblLogIn.Visible = false;
            //
            // btnNext
            //
            this.btnNext.Enabled = false;
            this.btnNext.Location = new System.Drawing.Point(223, 118);
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new System.Drawing.Size(73, 28);
            this.btnNext.TabIndex = 23;
            this.btnNext.Text = "&Next >";
            this.btnNext.Click += new System.EventHandler(this.btnNextBack_Click);
            //
            // chkUseWindows
            //
            this.chkUseWindows.AutoSize = true;
            this.chkUseWindows.Location = new System.Drawing.Point(223, 37);
            this.chkUseWindows.Name = "chkUseWindows";
            this.chkUseWindows.Size = new System.Drawing.Size(120, 17);
            this.chkUseWindows.TabIndex = 22;
            this.chkUseWindows.Text = "Use &Windows log in";
            this.chkUseWindows.CheckedChanged += new System.EventHandler(this.chkUseWindows_CheckedChanged);
            //
            // btnLogIn
            //
            this.btnLogIn.Enabled = false;
            this.btnLogIn.Location = new System.Drawing.Point(223, 62);
            this.btnLogIn.Name = "btnLogIn";
            this.btnLogIn.Size = new System.Drawing.Size(160, 28);
            this.btnLogIn.TabIndex = 21;
            this.btnLogIn.Text = "&Log In";
            this.btnLogIn.Click += new System.EventHandler(this.btnLogIn_Click);
            //
            // txtPassword
            //
            this.txtPassword.Location = new System.Drawing.Point(80, 69);
            this.txtPassword.MaxLength = 50;
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.Size = new System.Drawing.Size(125, 20);
            this.txtPassword.TabIndex = 19;
            //
            // lblPassword
            //
            this.lblPassword.Location = new System.Drawing.Point(20, 69);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Size = new System.Drawing.Size(53, 14);
            this.lblPassword.TabIndex = 18;
            this.lblPassword.Text = "&Password";
            this.lblPassword.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // txtUserName
            //
            this.txtUserName.Location = new System.Drawing.Point(80, 35);
            this.txtUserName.MaxLength = 50;
            this.txtUserName.Name = "txtUserName";
            this.txtUserName.Size = new System.Drawing.Size(125, 20);
            this.txtUserName.TabIndex = 17;
            this.txtUserName.TextChanged += new System.EventHandler(this.EnableLogin);
            //
            // lblUser
            //
            this.lblUser.Location = new System.Drawing.Point(13, 35);
            this.lblUser.Name = "lblUser";
            this.lblUser.Size = new System.Drawing.Size(60, 20);
            this.lblUser.TabIndex = 16;
            this.lblUser.Text = "&User Name";
            this.lblUser.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // grpStep2
            //
            this.grpStep2.Controls.Add(this.btnCancel2);
            this.grpStep2.Controls.Add(this.btnCreate);
            this.grpStep2.Controls.Add(this.btnBack);
            this.grpStep2.Location = new System.Drawing.Point(22, 18);
            this.grpStep2.Name = "grpStep2";
            this.grpStep2.Size = new System.Drawing.Size(397, 156);
            this.grpStep2.TabIndex = 14;
            this.grpStep2.TabStop = false;
            this.grpStep2.Text = "Step 2:  Create ShelterBase Database";
            this.grpStep2.Visible = false;
            //
            // btnCancel2
            //
            this.btnCancel2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel2.Location = new System.Drawing.Point(310, 118);
            this.btnCancel2.Name = "btnCancel2";
            this.btnCancel2.Size = new System.Drawing.Size(73, 28);
            this.btnCancel2.TabIndex = 30;
            this.btnCancel2.Text = "&Cancel";
            this.btnCancel2.UseVisualStyleBackColor = true;
            //
            // btnCreate
            //
            this.btnCreate.Location = new System.Drawing.Point(23, 48);
            this.btnCreate.Name = "btnCreate";
            this.btnCreate.Size = new System.Drawing.Size(360, 42);
            this.btnCreate.TabIndex = 29;
            this.btnCreate.Text = "Create &ShelterBase on Server";
            this.btnCreate.Click += new System.EventHandler(this.btnCreate_Click);
            //
            // btnBack
            //
            this.btnBack.Location = new System.Drawing.Point(223, 118);
            this.btnBack.Name = "btnBack";
            this.btnBack.Size = new System.Drawing.Size(74, 28);
            this.btnBack.TabIndex = 28;
            this.btnBack.Text = "< &Back";
            this.btnBack.Click += new System.EventHandler(this.btnNextBack_Click);
            //
            // dlgOpen
            //
            this.dlgOpen.FileName = "openFileDialog1";
            //
            // frmCreateDB
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(439, 194);
            this.Controls.Add(this.grpStep2);
            this.Controls.Add(this.grpStep1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmCreateDB";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Create ShelterBase";
            this.grpStep1.ResumeLayout(false);
            this.grpStep1.PerformLayout();
            this.grpStep2.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
