/*
 * Shows a fixed-size About dialog, centred on the form that opens it, naming the executing
 * assembly and its version; OK or the Enter key closes it.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace ServerConfigurator {
    public class frmAbout : Form {
        public frmAbout() {
            InitializeComponent();
            AssemblyName name = Assembly.GetExecutingAssembly().GetName();
            lblProduct.Text = name.Name;
            lblVersion.Text = "Version " + name.Version;
        }

        private void btnOK_Click( object sender, EventArgs e ) {
            Close();
        }

        #region Windows Form Designer generated code
        private Label lblProduct;
        private Label lblVersion;
        private Button btnOK;

        private void InitializeComponent() {
            lblProduct = new Label();
            lblVersion = new Label();
            btnOK = new Button();
            SuspendLayout();
            //
            // lblProduct
            //
            lblProduct.AutoSize = true;
            lblProduct.Location = new Point( 12, 15 );
            lblProduct.Name = "lblProduct";
            lblProduct.Size = new Size( 100, 13 );
            lblProduct.TabIndex = 0;
            //
            // lblVersion
            //
            lblVersion.AutoSize = true;
            lblVersion.Location = new Point( 12, 38 );
            lblVersion.Name = "lblVersion";
            lblVersion.Size = new Size( 100, 13 );
            lblVersion.TabIndex = 1;
            //
            // btnOK
            //
            btnOK.Location = new Point( 197, 66 );
            btnOK.Name = "btnOK";
            btnOK.Size = new Size( 75, 23 );
            btnOK.TabIndex = 2;
            btnOK.Text = "&OK";
            btnOK.UseVisualStyleBackColor = true;
            btnOK.Click += btnOK_Click;
            //
            // frmAbout
            //
            AcceptButton = btnOK;
            AutoScaleDimensions = new SizeF( 6F, 13F );
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size( 284, 101 );
            Controls.Add( lblProduct );
            Controls.Add( lblVersion );
            Controls.Add( btnOK );
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmAbout";
            StartPosition = FormStartPosition.CenterParent;
            Text = "About";
            ResumeLayout( false );
            PerformLayout();
        }
        #endregion
    }
}
