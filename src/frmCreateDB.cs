using Microsoft.SqlServer.Management.Common;
using Microsoft.SqlServer.Management.Smo;
using System;
using System.IO;
using System.Data.SqlClient;
using System.Windows.Forms;


namespace ServerConfigurator
{
    public partial class frmCreateDB : System.Windows.Forms.Form 
    {
        /// <summary>
        /// Shared by Login, CreateDatabase and CreateTables; it is replaced on each Login, so the
        /// create step uses the credentials of the last login attempt.
        /// </summary>
        private System.Data.SqlClient.SqlConnection conn;
        private string serverName;

        #region WinForms Component Designer Support

        /// <summary>
        /// Write-only; must be set before Login, otherwise the data source is an empty string and
        /// the login fails.
        /// </summary>
        public string ServerName
        {
            set
            {
                serverName = value;
                this.Text = "Create ShelterBase on " + serverName;
                btnCreate.Text = "Create ShelterBase on " + serverName;
            }
        }
        #endregion

        public frmCreateDB()
        {
            InitializeComponent();
        }

        private void chkUseWindows_CheckedChanged(object sender, System.EventArgs e)
        {
            // Enable/disable login info based on Windows authentication check.
            bool bEnable =  !chkUseWindows.Checked;
            lblPassword.Enabled = bEnable;
            lblUser.Enabled = bEnable;
            txtPassword.Enabled = bEnable;
            txtUserName.Enabled = bEnable;
            EnableLogin(sender, e);
        }

        // Enable "Log In" button when SSPI checked or user name entered.
        private void EnableLogin(object sender, System.EventArgs e)
        {
            // Whitespace-only user names do not count, but an empty password is allowed for server
            // logins.
            btnLogIn.Enabled = (chkUseWindows.Checked == true || txtUserName.Text.Trim().Length > 0);
        }

        private void btnLogIn_Click(object sender, System.EventArgs e)
        {
            // Next stays enabled only while the latest login attempt succeeded; a failed retry
            // disables it again.
            bool result = Login(chkUseWindows.Checked, txtUserName.Text, txtPassword.Text);
            lblLogIn.Visible = result;
            btnNext.Enabled = result;
        }


        /// <summary>
        /// Only checks that the credentials can open a connection; the connection is left closed,
        /// and errors are shown to the user rather than thrown.
        /// </summary>
        public bool Login(bool sspi, string user, string pwd)
        {
            bool bLogIn = false;

            // Server is the selected server name.
            // Database just picks the server's default database.
            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder();
            builder.DataSource = serverName ?? "";
            // Five seconds keeps the wizard from hanging on an unreachable server; a slow but
            // reachable server can fail here.
            builder.ConnectTimeout = 5;
            // Pooling is off so that closing the connection really ends the server session, which
            // lets the database be dropped later without a pooled session holding it open.
            builder.Pooling = false;

            // Setup login based on type of security.
            // Integrated Security makes use of Windows SSPI.
            if (sspi == true)
                builder.IntegratedSecurity = true;
            else 
            {
                builder.UserID = user ?? "";
                builder.Password = pwd ?? "";
            }

            conn = new System.Data.SqlClient.SqlConnection(builder.ConnectionString);

            // Set mouse cursor and status bar.
            Cursor.Current = Cursors.WaitCursor;

            try
            {
                // Attempt Login.
                conn.Open();
                bLogIn = true;
                // Closing here and again in finally is harmless, since Close on a closed
                // connection does nothing.
                conn.Close();
            }
            catch (SqlException sqlEx)
            {
                // Restore the mouse cursor.
                Cursor.Current = Cursors.Default;

                // Display expanded SQL error message(s).
                string errMsg;

                // Known numbers get friendlier text; any other number shows the server's own
                // message, with the number in the title.
                switch (sqlEx.Number)
                {
                    case 17:
                        // SQL Server does not exist or access denied.
                        errMsg = "Server: '" + serverName + "' can't be found.\n"
                            + "Ensure the indicated computer is on line or\n"
                            + "select the correct server.";
                        break;

                    case 53:
                        // SQL Network Interfaces: Error Locating Server/Instance Specified.
                        errMsg = "Server: '" + serverName + "' can't be found.\n"
                            + "Ensure the indicated computer is on line or\n"
                            + "select the correct server.";
                        break;

                    case 4060:
                        // Cannot open requested database.
                        errMsg = "ShelterBase is not installed on '" + serverName + ".'\n"
                            + "Install ShelterBase or select the appropriate server.";
                        break;
                    case 18452:
                        // Login failed. User does not have server permissions.
                        errMsg = "Login failed; either incorrect user name/password,\n"
                            + "or user '" + user + "' does not have server privileges.";
                        break;

                    case 18456:
                        // Login failed. Wrong user name/password.
                        errMsg = "Login failed for user '" + user + "'.\n"
                            + "Please check spelling of user name and password.\n"
                            + "Passwords are case sensitive (check CAPS Lock).";
                        break;

                    default:
                        errMsg = sqlEx.Message;
                        break;
                }

                MessageBox.Show(errMsg, "Error: " + sqlEx.Number.ToString(),
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                bLogIn = false;
            }
            catch (Exception ex)
            {
                // Restore the mouse cursor.
                Cursor.Current = Cursors.Default;
                MessageBox.Show(ex.Message);
                bLogIn = false; 
            }
            finally
            {
                // Close the connection.
                conn.Close();

                // Restore the mouse cursor.
                Cursor.Current = Cursors.Default;
            }

            return bLogIn;
        }


        /// <summary>
        /// Both Next and Back use this handler; any sender other than btnNext counts as Back.
        /// </summary>
        private void btnNextBack_Click(object sender, System.EventArgs e)
        {
            // Switch all buttons based on which one was clicked.
            bool bNext = (sender == btnNext);
            grpStep1.Visible = !bNext;
            grpStep2.Visible = bNext;
        }

        private void btnCreate_Click(object sender, System.EventArgs e)
        {
            // Create the ShelterBase database, tables and procedures.
            Cursor.Current = Cursors.WaitCursor;
            // CreateDatabase leaves the connection closed, so it must be opened again before
            // switching databases.
            if (CreateDatabase())
            {
                // Set the connection to the ShelterBase database.
                conn.Open();
                // The connection stays open in ShelterBase until the script below has run in it.
                conn.ChangeDatabase("ShelterBase");

                // Now create tables and stored procedures.
                CreateTables();
                conn.Close();

                // Additional cleanup, once the script has run (CreateTables disables Create then).
                if (!btnCreate.Enabled)
                {
                    btnBack.Visible = false;
                    btnCancel2.Text = "Finish";
                    btnCancel2.Focus();
                }
            }
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Returns true only when a fresh ShelterBase exists; 1801 means the database already
        /// exists, and the user decides whether to drop it and create it again.
        /// </summary>
        private bool CreateDatabase()
        {
            // Create the ShelterBase database.
            bool ret = false;

            // Reused after a drop to run the same CREATE on the same connection.
            SqlCommand cmd = new SqlCommand("CREATE DATABASE ShelterBase", conn);

            // Open connection and create ShelterBase.
            try
            {
                conn.Open();
                cmd.ExecuteNonQuery();
                ret = true;
            }
            catch (SqlException sqlEx)
            {
                // The connection was opened in the try block, so it is still open for the drop
                // sequence below.
                if (sqlEx.Number == 1801)
                {
                    // ShelterBase already exists, should we delete it?
                    DialogResult answ = MessageBox.Show("ShelterBase already exists on the selected server.\n" +
                        "Do you want to delete it?",
                        "Delete Existing ShelterBase?",
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
                    // No is the default button, so pressing Enter keeps the existing database.
                    if (answ == DialogResult.Yes)
                    {
                        try
                        {
                            //First clear the connection pool
                            SqlConnection.ClearPool(conn);
                            // Select a database.
                            conn.ChangeDatabase("master");
                            // Close and open a new connection to ensure no other connections are open.
                            conn.Close();
                            // Reopening after ChangeDatabase and Close goes back to the connection
                            // string's default database, not master; the DROP fails if that
                            // default is ShelterBase.
                            conn.Open();

                            // Delete ShelterBase
                            SqlCommand cmdDel = new SqlCommand("DROP DATABASE ShelterBase", conn);
                            cmdDel.ExecuteNonQuery();

                            // Success
                            MessageBox.Show("Existing ShelterBase deleted.\nNow creating new ShelterBase.",
                                "Deleted Existing ShelterBase");

                            // Try to re-create it.
                            cmd.ExecuteNonQuery();
                            // A failure in the drop, the re-create or this switch lands in the
                            // catch below and reports it as a removal failure, even if the drop
                            // already succeeded.
                            conn.ChangeDatabase("ShelterBase");

                            // We're good.
                            ret = true;
                        }
                        catch (Exception errEx)
                        {
                            MessageBox.Show("Unable to delete existing ShelterBase.\n" +
                                errEx.Message + Environment.NewLine +
                                "If it is 'in use', Stop/Restart the service," + Environment.NewLine +
                                "then try to create ShelterBase again.",
                                "ShelterBase Removal Failed", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            ret = false;
                        }
                        // Closed here and again in finally; the second Close does nothing.
                        conn.Close();
                    }
                    else
                        ret = false;
                }
                else
                    MessageBox.Show("Unable to create ShelterBase on server.\n" + sqlEx.Message,
                        "Database Creation Failed");
            }
            catch (Exception _e)
            {
                MessageBox.Show("Unable to create ShelterBase on server.\n" +
                    _e.Message, "Database Creation Failed");
                ret = false;
            }
            finally
            {
                conn.Close();
            }

            return ret;
        }

        /// <summary>
        /// Gives up quietly, with no message, if the user declines to locate the script or cancels
        /// the dialog.
        /// </summary>
        private void CreateTables()
        {
            this.btnCreate.Text = "Creating Tables and Stored Procedures";
            // A relative path, resolved against the current working directory, not the executable
            // folder.
            string sqlScriptFile = "CreateDB.SQL";
            // Read the SQL script.
            if (!File.Exists(sqlScriptFile))
            {
                if (MessageBox.Show("Unable to find the SQL script file.\nWould you like to locate it?", 
                    "Locate SQL Script?",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    // The dialog starts in the program's folder.
                    dlgOpen.InitialDirectory = System.Windows.Forms.Application.StartupPath;
                    dlgOpen.Title = "Locate SQL Script File";
                    dlgOpen.Filter = "Script File|" + "CreateDB.SQL";
                    if (dlgOpen.ShowDialog() != DialogResult.Cancel)
                        sqlScriptFile = dlgOpen.FileName;
                    else
                        return;
                }
                else
                    return;
            }
            // Reads the whole script into memory and runs it as one batch text.
            StreamReader script = File.OpenText(sqlScriptFile);
            string sqlStr = script.ReadToEnd();
            script.Close();

            try
            {
                // Create the ServerConnection object.
                Server Svr = new Server(new ServerConnection(conn));

                // Run the script in the ShelterBase database.
                Svr.ConnectionContext.ExecuteNonQuery(sqlStr);

                // Job accomplished.
                btnCreate.Text = "ShelterBase database, tables, procedures created!";
                // Disabled only on success; after an error the button stays enabled so the script
                // can be run again.
                btnCreate.Enabled = false;
            }
            catch (SqlException sqlEx)
            {
                MessageBox.Show(sqlEx.Message);
            }
            catch (Exception _e)
            {
                MessageBox.Show(_e.Message);
            }
            finally
            {
                conn.Close();
            }
        }


    }
}
