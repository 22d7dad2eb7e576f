/*
 * A Windows Forms window that configures the ShelterBaseServer Windows service and the SQL Browser
 * service, and keeps the server's settings in an XML DataSet file under the common application
 * data folder. The constructor makes sure the file exists and loads it into fields and controls.
 * Edits flow through change handlers into those fields, and Apply or OK rewrites the whole file
 * from the fields. The Enabled state of btnApply doubles as the unsaved-changes flag that OK,
 * closing and the start button read. Settings controls are locked while the service runs, and a
 * start or stop runs on a BackgroundWorker while the form keeps pumping messages.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Security.Principal;
using System.ServiceProcess;
using System.Text;
using System.Windows.Forms;
using Microsoft.SqlServer.Management.Smo;
using Microsoft.Win32;

#endregion

namespace ServerConfigurator {
    public class frmMain : Form {
        #region Private and protected members
        /// <summary>
        /// Full path of the settings file; CreateSettingsFile builds the same folder path
        /// separately, so the two must stay in step.
        /// </summary>
        private readonly string settingsFile = Environment.GetFolderPath( Environment.SpecialFolder.CommonApplicationData ) + @"\SBserver\SBserver.xml";
        /// <summary>
        /// These three defaults match the column defaults in CreateSettingsDataset and stay in
        /// effect when the file has no Server row.
        /// </summary>
        private bool Encrypt = true;
        private string SqlServer = "";
        private int Timeout = 5;
        /// <summary>
        /// True while GetSettings fills the controls, so ServerData_Changed ignores the change
        /// events that filling raises and Apply stays disabled.
        /// </summary>
        private bool refreshing;
        /// <summary>
        /// Toggles on each drop-down: the first opening enumerates servers and sets it, the next
        /// opening only clears it, the third enumerates again.
        /// </summary>
        private bool serversRefreshed;
        private bool Ipc;
        /// <summary>
        /// Kept in step with lstPorts.Items; SaveSettings writes this list, not the list box.
        /// </summary>
        private List<int> Ports = new List<int>();
        #endregion

        /// <summary>
        /// InitializeComponent must run first, because GetSettings writes into the controls; a
        /// missing file is created empty before it is read.
        /// </summary>
        public frmMain() {
            InitializeComponent();
            if ( !File.Exists( settingsFile ) )
                CreateSettingsFile();
            GetSettings();
        }

        /// <summary>
        /// Shows the service state, then reflects the SQL Browser's running state and start mode in
        /// the radio buttons and the combo box.
        /// </summary>
        private void frmMain_Load( object sender, EventArgs e ) {
            SetStatusDisplay();
            bool browsable = false;

            try {
                // When the SQL Browser service does not exist, Status throws
                // InvalidOperationException, so neither radio button is checked and no handler is
                // attached.
                if ( sqlBrowserController.Status == ServiceControllerStatus.Running )
                    optBrowserOn.Checked = true;
                else
                    optBrowserOff.Checked = true;
                // The handler is attached only after the initial Checked value is set, so loading
                // the form does not start or stop the service. Only optBrowserOn is subscribed;
                // choosing Off unchecks On, which raises the same event.
                optBrowserOn.CheckedChanged += BrowserStatus_Changed;
            } catch ( InvalidOperationException ) {
                browsable = false;
            }
            // get SQL Browser service startup properties
            System.Management.ManagementObject browser = new System.Management.ManagementObject( new System.Management.ManagementPath( "Win32_Service.Name='SQLBrowser'" ) );
            object startMode = null;
            try {
                // Reading the property queries WMI, which throws when no SQLBrowser service is
                // registered.
                startMode = browser[ "StartMode" ];
            } catch ( System.Management.ManagementException ) {
                // SQL Browser is not installed, for example when a remote SQL Server is used.
            }
            if ( startMode != null ) {
                string mode = startMode.ToString();
                // WMI reports "Auto", but the combo box lists "Automatic";
                // cboStartMode_SelectedIndexChanged maps it back.
                if ( mode == "Auto" )
                    cboStartMode.Text = "Automatic";
                else
                    cboStartMode.Text = mode;
                // A Disabled service cannot be started, so the On/Off buttons are greyed out for
                // it.
                browsable = ( mode != "Disabled" );
            } else {
                browsable = false;
                cboStartMode.Enabled = false;
            }
            // Subscribed after the text is set, so showing the current mode does not call
            // ChangeStartMode.
            cboStartMode.SelectedIndexChanged += this.cboStartMode_SelectedIndexChanged;
            optBrowserOff.Enabled = browsable;
            optBrowserOn.Enabled = browsable;
        }

        /// <summary>
        /// Offers to restart the stopped service on close: No closes at once, Cancel keeps the form
        /// open, and Yes falls through to start it.
        /// </summary>
        private void frmMain_FormClosing( object sender, FormClosingEventArgs e ) {
            try {
                serviceController.Refresh();
                if ( serviceController.Status == ServiceControllerStatus.Stopped ) {
                    switch ( MessageBox.Show( "ShelterBase Server is currently stopped." + Environment.NewLine + "Do you want to restart before closing?", "Start Server?",
                                              MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question ) ) {
                    case DialogResult.No:
                        return;
                    case DialogResult.Cancel:
                        e.Cancel = true;
                        return;
                    }
                    Cursor.Current = Cursors.WaitCursor;
                    serviceController.Start();
                    // WaitForStatus with no timeout blocks the UI thread until the service reports
                    // Running.
                    serviceController.WaitForStatus( ServiceControllerStatus.Running );
                    Cursor.Current = Cursors.Default;
                    if ( serviceController.Status != ServiceControllerStatus.Running ) {
                        e.Cancel = true;
                        MessageBox.Show( "Service did not start.", "Start Error", MessageBoxButtons.OK, MessageBoxIcon.Error );
                    }
                }
            } catch {
                // Any failure while checking or starting the service lets the form close anyway.
                e.Cancel = false;
            }
        }

        /// <summary>
        /// Refreshes the cached status, updates the button and group captions, and locks or unlocks
        /// the settings controls.
        /// </summary>
        private void SetStatusDisplay() {
            serviceController.Refresh();
            bool running = false;
            try {
                running = ( serviceController.Status == ServiceControllerStatus.Running );
            } catch ( InvalidOperationException ) {
                MessageBox.Show( "ShelterBase Server is not installed.  Run installation before configuring.", "Service Not Installed", MessageBoxButtons.OK, MessageBoxIcon.Error );
                Close();
            } catch ( Exception ex ) {
                MessageBox.Show( "Error connecting to ShelterBase Server." + Environment.NewLine + ex.Message, "Startup Error", MessageBoxButtons.OK, MessageBoxIcon.Error );
                Close();
            }

            if ( running ) {
                btnStatus.Text = "Stop ShelterBase Server";
                grpService.Text = "ShelterBase Server Status:  Started";
            } else {
                btnStatus.Text = "Start ShelterBase Server";
                grpService.Text = "ShelterBase Server Status:  Stopped";
            }
            // If the status read failed, running stays false, so the form shows Stopped.
            EnableChanges( running );
        }

        /// <summary>
        /// Settings can only be edited while the service is stopped. When running, Apply and OK are
        /// disabled, but nothing here enables them again when it stops.
        /// </summary>
        private void EnableChanges( bool running ) {
            grpServer.Enabled = !running;
            grpIpc.Enabled = !running;
            grpTCP.Enabled = !running;
            lblConnect.Enabled = !running;
            if ( running ) btnApply.Enabled = btnOK.Enabled = false;
        }
        #region UI Settings
        /// <summary>
        /// Loads the settings file into the fields and controls. If the file cannot be read, a
        /// fresh empty file is written and read instead; if even that fails, the fields keep their
        /// defaults.
        /// </summary>
        private void GetSettings() {
            var ds = new DataSet( "Settings" );
            try {
                ds.ReadXml( settingsFile, XmlReadMode.ReadSchema );
            } catch {
                MessageBox.Show( "Unable to read configuration file.", "File Corrupted/Missing", MessageBoxButtons.OK, MessageBoxIcon.Error );
                if ( CreateSettingsFile() ) {
                    ds.ReadXml( settingsFile, XmlReadMode.ReadSchema );
                } else {
                    return;
                }
            }
            refreshing = true;
            // The ports are read first, so the save below that adds Timeout keeps them.
            DataTable dt = ds.Tables[ "Ports" ];
            lstPorts.Items.Clear();
            Ports.Clear();
            // The file is written with its schema, so the Port column comes back typed as int and
            // this cast holds.
            foreach ( DataRow row in dt.Rows ) {
                var port = ( int ) row[ 0 ];
                Ports.Add( port );
                lstPorts.Items.Add( port );
            }
            // Set while refreshing is true, so checking the box here does not enable Apply.
            if ( Ports.Count > 0 ) chkTCP.Checked = true;
            dt = ds.Tables[ "Server" ];
            // A newly created file has no Server row, so this block is skipped and the controls
            // keep their designer values.
            if ( dt.Rows.Count > 0 ) {
                DataRow row = dt.Rows[ 0 ];
                SqlServer = ( string ) row[ "SqlServer" ];
                Ipc = ( bool ) row[ "Ipc" ];
                Encrypt = ( bool ) row[ "Encrypt" ];
                // Older files may lack the Timeout column. It is added with the default of 5, and
                // the file is rewritten at once from the fields set just above.
                if ( dt.Columns.Contains( "Timeout" ) ) {
                    Timeout = ( int ) row[ "Timeout" ];
                } else {
                    var col = new DataColumn();
                    col.ColumnName = "Timeout";
                    col.DataType = typeof( int );
                    col.DefaultValue = 5;
                    dt.Columns.Add( col );
                    Timeout = 5;
                    SaveSettings();
                }

                cboServers.Text = SqlServer;
                chkIPC.Checked = Ipc;
                chkEncrypt.Checked = Encrypt;
                txtTimeout.Text = Timeout.ToString();
            }
            refreshing = false;
        }

        /// <summary>
        /// Builds a new DataSet from the current fields rather than editing the file: one Server
        /// row and one Ports row per port. It returns whether the write succeeded.
        /// </summary>
        public bool SaveSettings() {
            DataSet ds = CreateSettingsDataset();
            DataTable dt = ds.Tables[ "Server" ];
            DataRow row = dt.NewRow();
            row[ "SqlServer" ] = SqlServer;
            row[ "Ipc" ] = Ipc;
            row[ "Encrypt" ] = Encrypt;
            row[ "Timeout" ] = Timeout;
            dt.Rows.Add( row );

            dt = ds.Tables[ "Ports" ];
            foreach ( int port in Ports ) {
                row = dt.NewRow();
                row[ 0 ] = port;
                dt.Rows.Add( row );
            }

            return WriteXML( ds );
        }

        /// <summary>
        /// Returns false only when the folder cannot be created or the write fails. The file it
        /// writes has a schema and empty tables.
        /// </summary>
        private bool CreateSettingsFile() {
            string lpath = Environment.GetFolderPath( Environment.SpecialFolder.CommonApplicationData ) + @"\SBserver";
            if ( !Directory.Exists( lpath ) ) {
                Directory.CreateDirectory( lpath );
                if ( !Directory.Exists( lpath ) ) return false;
            }
            DataSet ds = CreateSettingsDataset();
            return WriteXML( ds );
        }

        private DataSet CreateSettingsDataset() {
            var ds = new DataSet( "Settings" );
            ds.Namespace = "";
            ds.Prefix = "";
            // The DataSet locale is fixed to en-US instead of following the current culture.
            ds.Locale = new System.Globalization.CultureInfo( "en-US" );
            var dt = new DataTable( "Server" );
            DataColumn col = new DataColumn( "SqlServer", typeof( string ) );
            col.DefaultValue = "";
            dt.Columns.Add( col );
            col = new DataColumn( "Ipc", typeof( bool ) ) { DefaultValue = false };
            dt.Columns.Add( col );
            col = new DataColumn( "Encrypt", typeof( bool ) ) { DefaultValue = true };
            dt.Columns.Add( col );
            // The column defaults let a row added without a value still carry these values.
            col = new DataColumn( "Timeout", typeof( int ) ) { DefaultValue = 5 };
            dt.Columns.Add( col );
            ds.Tables.Add( dt );

            dt = new DataTable( "Ports" );
            col = new DataColumn( "Port", typeof( int ) );
            dt.Columns.Add( col );
            ds.Tables.Add( dt );
            return ds;
        }

        /// <summary>
        /// FileMode.Create truncates any existing file, so a partial write can leave it unreadable;
        /// GetSettings then recreates it. WriteSchema stores the column types that ReadSchema
        /// needs.
        /// </summary>
        private bool WriteXML( DataSet ds ) {
            try {
                using ( FileStream fs = new FileStream( settingsFile, FileMode.Create, FileAccess.Write, FileShare.None, 8192, FileOptions.WriteThrough ) ) {
                    ds.WriteXml( fs, XmlWriteMode.WriteSchema );
                    return true;
                }
            } catch {
                MessageBox.Show( "Unable to save configuration settings.", "Save Error", MessageBoxButtons.OK, MessageBoxIcon.Error );
                return false;
            }
        }

        #endregion

        #region Event Handlers - Widgets
        /// <summary>
        /// Reads the InstalledInstances value from both the 64-bit and 32-bit registry views of
        /// HKLM and prefixes each name with this machine's name.
        /// </summary>
        private static List<string> GetLocalSqlServerInstanceNames() {
            // Look in the registry to find the individual instances installed on 'this' machine
            var registryValueDataReader = new RegistryValueDataReader();
            var instances64 = registryValueDataReader.ReadRegistryValueData( RegistryHive.Wow64, Registry.LocalMachine, @"SOFTWARE\Microsoft\Microsoft SQL Server",
                                                                             "InstalledInstances" );
            var instances32 = registryValueDataReader.ReadRegistryValueData( RegistryHive.Wow6432, Registry.LocalMachine, @"SOFTWARE\Microsoft\Microsoft SQL Server",
                                                                             "InstalledInstances" );
            // combine the list of instances from 32 and 64 bit registry hives into one list
            var instancesList = new List<string>( instances64 );
            // Union removes names found in both views; for example, MSSQLSERVER listed twice
            // becomes one entry, HOST\MSSQLSERVER.
            instancesList = instancesList.Union( instances32 ).ToList();

            // qualify the instances with the 'this' local machine name 
            string machineName = Environment.MachineName + @"\";
            for ( var i = 0; i < instancesList.Count; i++ ) {
                instancesList[ i ] = machineName + instancesList[ i ];
            }
            return instancesList;
        }

        /// <summary>
        /// Adds local and network SQL Server instances to the combo box when it opens. The
        /// enumeration can be slow, so the wait cursor is shown.
        /// </summary>
        private void cboServer_DropDown( object sender, EventArgs e ) {
            // fill available SQL server list
            if ( serversRefreshed ) {
                serversRefreshed = false;
                return;
            }
            Cursor.Current = Cursors.WaitCursor;
            // add any local sql servers to the list
            var serverList = GetLocalSqlServerInstanceNames();
            // add any networked sql servers to the list
            foreach ( DataRow row in SmoApplication.EnumAvailableSqlServers().Rows ) {
                serverList.Add( row[ "Name" ].ToString() );
            }
            // then add them all to the combo box
            foreach ( var server in serverList ) {
                // Names already present, including ones added on earlier openings, are not added
                // again.
                if ( cboServers.FindStringExact( server ) == -1 ) cboServers.Items.Add( server );
            }
            serversRefreshed = true;
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Shared handler for the server, encrypt, IPC, timeout and TCP controls, matched on
        /// control Name. chkTCP has no case, so it only enables Apply; TCP use is saved only
        /// through the Ports list.
        /// </summary>
        private void ServerData_Changed( object sender, EventArgs e ) {
            // just to track changes and enable apply button
            if ( refreshing ) return;
            var control = sender as Control;
            if ( sender == null ) return;
            switch ( control.Name ) {
            case "cboServers":
                SqlServer = cboServers.Text.Trim();
                break;
            case "chkEncrypt":
                Encrypt = chkEncrypt.Checked;
                break;
            case "chkIPC":
                Ipc = chkIPC.Checked;
                break;
            case "txtTimeout":
                int timeout;
                // A blank or non-numeric entry gives 5: "" gives 5, "ab" gives 5 and "12" gives
                // 12. MaxLength 2 allows at most two characters, so "-1" parses to -1.
                Timeout = txtTimeout.Text.Trim().Length == 0 ? 5 : ( int.TryParse( txtTimeout.Text.Trim(), out timeout ) ? timeout : 5 );
                break;
            }
            btnApply.Enabled = true;
        }

        private void txtPort_ValueChanged( object sender, EventArgs e ) {
            // don't let them add a duplicate port cause that'd be dumb
            var port = ( int ) txtPort.Value;
            // Add is disabled while the spinner value is already in the list.
            btnAddPort.Enabled = !Ports.Contains( port );
        }

        private void btnAddPort_Click( object sender, EventArgs e ) {
            var port = ( int ) txtPort.Value;
            if ( !Ports.Contains( port ) ) {
                lstPorts.Items.Add( port );
                Ports.Add( port );
                btnApply.Enabled = true;
            }
            // Disabled even after a successful add, because the current value is now in the list.
            btnAddPort.Enabled = false;
        }

        private void btnRemovePort_Click( object sender, EventArgs e ) {
            if ( lstPorts.SelectedIndex == -1 ) {
                btnRemovePort.Enabled = false;
                return;
            }
            // The item is removed from both the field list and the list box so they stay in step.
            var port = ( int ) lstPorts.SelectedItem;
            Ports.Remove( port );
            lstPorts.Items.Remove( lstPorts.SelectedItem );
            btnApply.Enabled = true;
        }

        private void lstPorts_SelectedIndexChanged( object sender, EventArgs e ) {
            btnRemovePort.Enabled = ( lstPorts.SelectedIndex != -1 );
        }

        /// <summary>
        /// Stops a running service, or starts a stopped one after offering to save pending edits.
        /// The finally block resets the cursor on every path, including Cancel.
        /// </summary>
        private void btnStatus_Click( object sender, EventArgs e ) {
            Cursor.Current = Cursors.WaitCursor;
            UseWaitCursor = true;
            serviceController.Refresh();
            bool running = ( serviceController.Status == ServiceControllerStatus.Running );
            try {
                if ( running ) {
                    DisplayProgress( true );
                } else {
                    if ( btnApply.Enabled ) {
                        // prompt to save changes first
                        UseWaitCursor = false;
                        Cursor.Current = Cursors.Default;
                        switch ( MessageBox.Show( "Do you want to apply configuration changes before starting the server?", "Save/Apply Changes?",
                                                  MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question ) ) {
                        case DialogResult.Cancel:
                            return;
                        case DialogResult.No:
                            Cursor.Current = Cursors.WaitCursor;
                            UseWaitCursor = true;
                            // No discards the edits by reloading the file into the fields and
                            // controls before starting.
                            GetSettings();
                            btnApply.Enabled = false;
                            break;
                        case DialogResult.Yes:
                            if ( SaveSettings() ) {
                                Cursor.Current = Cursors.WaitCursor;
                                UseWaitCursor = true;
                                btnApply.Enabled = false;
                            } else {
                                // A failed save aborts the start, so the service never runs with
                                // settings other than the ones on screen.
                                return;
                            }
                            break;
                        }
                    }
                    DisplayProgress( false );
                }
            } catch ( Exception ex ) {
                MessageBox.Show( ex.Message, "Error Starting/Stopping Server", MessageBoxButtons.OK, MessageBoxIcon.Error );
            } finally {
                UseWaitCursor = false;
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// The running flag means the service is running now and is passed to the worker as the
        /// stop request. The form is disabled while DoEvents keeps the marquee moving; afterward
        /// SetStatusDisplay reads the new state.
        /// </summary>
        private void DisplayProgress( bool running ) {
            // shut off the stop/start button so they can't click it again
            pbStatus.Visible = true;
            btnStatus.Visible = false;
            Enabled = false;
            // Disable form and show progress bar while waiting for service start/stop
            backgroundWorker.RunWorkerAsync( running );
            while ( backgroundWorker.IsBusy ) Application.DoEvents();
            //reenable the button and hide the progress bar
            btnStatus.Visible = true;
            pbStatus.Visible = false;
            SetStatusDisplay();
            Enabled = true;
            UseWaitCursor = false;
            Cursor.Current = Cursors.Default;

        }

        private void backgroundWorker_DoWork( object sender, DoWorkEventArgs e ) {
            // In a thread so the marquee will actually work while waiting
            if ( (bool) e.Argument ) {
                serviceController.Stop();
                serviceController.WaitForStatus( ServiceControllerStatus.Stopped );
            } else {
                serviceController.Start();
                serviceController.WaitForStatus( ServiceControllerStatus.Running );
            }
        }

        private void backgroundWorker_RunWorkerCompleted( object sender, RunWorkerCompletedEventArgs e ) {
            // An exception from DoWork is delivered here rather than thrown, so failed starts and
            // stops are reported only through this box.
            if ( e.Error != null )
                MessageBox.Show( "Error starting/stopping ShelterBase Server." + Environment.NewLine + e.Error.ToString(), "Error", MessageBoxButtons.OK,
                                 MessageBoxIcon.Error );
        }

        /// <summary>
        /// Sets the SQL Browser start mode through WMI and greys out On/Off when the mode is
        /// Disabled.
        /// </summary>
        private void cboStartMode_SelectedIndexChanged( object sender, EventArgs e ) {
            if ( cboStartMode.SelectedIndex == -1 ) return;
            try {
                System.Management.ManagementObject browser = new System.Management.ManagementObject( new System.Management.ManagementPath( "Win32_Service.Name='SQLBrowser'" ) );
                string newMode = ( cboStartMode.Text == "Automatic" ? "Auto" : cboStartMode.Text );
                object[] paramList = new object[] { newMode };
                // ChangeStartMode reports failure, such as access denied, by a nonzero return code.
                object result = browser.InvokeMethod( "ChangeStartMode", paramList );
                // The WMI method returns a uint32 code; a nonzero code is raised as an exception
                // so the message box below shows it.
                if ( ( uint ) result != 0 )
                    throw new System.Management.ManagementException( "ChangeStartMode returned " + result + "." );
                var browsable = ( newMode != "Disabled" );
                optBrowserOff.Enabled = browsable;
                optBrowserOn.Enabled = browsable;
            } catch ( Exception ex ) {
                MessageBox.Show( "Error changing SQL Browser startup type." + Environment.NewLine + ex.Message, "Error", MessageBoxButtons.OK,
                                 MessageBoxIcon.Error );
            }
        }

        /// <summary>
        /// Runs for both radio buttons, because only optBrowserOn is subscribed and its Checked
        /// state changes either way.
        /// </summary>
        private void BrowserStatus_Changed( object sender, EventArgs e ) {
            try {
                if ( optBrowserOn.Checked ) {
                    sqlBrowserController.Start();
                } else {
                    sqlBrowserController.Stop();
                }
            } catch ( Exception ex ) {
                MessageBox.Show( "Error starting/stopping SQL Browser." + Environment.NewLine + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error );
            }
        }

        /// <summary>
        /// Clicking OK with pending edits saves first; the form stays open when the save fails.
        /// </summary>
        private void btnOK_Click( object sender, EventArgs e ) {
            if ( btnApply.Enabled ) {
                btnApply_Click( sender, e );
                if ( btnApply.Enabled ) return; // if it didn't save apparently they canceled so don't close
            }
            Close();
        }

        private void btnCancel_Click( object sender, EventArgs e ) {
            Close();
        }

        private void btnApply_Click( object sender, EventArgs e ) {
            // Apply stays enabled when the save fails, which marks the edits as still unsaved.
            btnApply.Enabled = !SaveSettings();
        }

        private void mnuFile_Click( object sender, EventArgs e ) {
            // Create ShelterBase is offered only while the service reports Running.
            mnuFileCreateShelterBase.Enabled = serviceController.Status == ServiceControllerStatus.Running;
        }

        private void mnuFileCreateShelterBase_Click( object sender, EventArgs e ) {
            // Uses the server name last loaded or edited, which may not be saved yet.
            if ( SqlServer.Length == 0 ) {
                MessageBox.Show( "A SQL Server instance has not been selected on which" + Environment.NewLine + "to create ShelterBase.  Stop the ShelterBase server," + Environment.NewLine + "select and 'Apply' the desired instance, then restart" + Environment.NewLine + "this service to create the database.",
                   "Select SQL Server", MessageBoxButtons.OK, MessageBoxIcon.Warning );
            } else {
                var frm = new frmCreateDB() {
                    ServerName = SqlServer
                };
                frm.ShowDialog( this );
            }
        }

        private void mnuHelpAbout_Click( object sender, EventArgs e ) {
            var frm = new frmAbout();
            frm.ShowDialog();
        }
        #endregion

        #region Registry stuff
        /// <summary>
        /// Reads a multi-string registry value from a chosen 64-bit or 32-bit registry view through
        /// advapi32, which the RegistryKey API of the framework used here cannot select.
        /// </summary>
        private class RegistryValueDataReader {
            private static readonly int KEY_WOW64_32KEY = 0x0200;
            private static readonly int KEY_WOW64_64KEY = 0x0100;
            private static readonly UIntPtr HKEY_LOCAL_MACHINE = ( UIntPtr ) 0x80000002;
            private static readonly int KEY_QUERY_VALUE = 0x0001;

            [DllImport( "advapi32.dll", CharSet = CharSet.Unicode )]
            private static extern int RegOpenKeyEx( UIntPtr hKey, string subKey, uint options, int sam, out IntPtr phkResult );
            [DllImport( "advapi32.dll", SetLastError = true )]
            private static extern int RegQueryValueEx( IntPtr hKey, string lpValueName, int lpReserved, out uint lpType, IntPtr lpData, ref uint lpcbData );
            [DllImport( "advapi32.dll" )]
            private static extern int RegCloseKey( IntPtr hKey );

            private static int GetRegistryHiveKey( RegistryHive registryHive ) {
                // Any value other than Wow64 selects the 32-bit view.
                return registryHive == RegistryHive.Wow64 ? KEY_WOW64_64KEY : KEY_WOW64_32KEY;
            }

            private static UIntPtr GetRegistryKeyUIntPtr( RegistryKey registry ) {
                // Only LocalMachine is mapped; any other key gives a zero handle, and the open
                // then fails and returns no values.
                return registry == Registry.LocalMachine ? HKEY_LOCAL_MACHINE : UIntPtr.Zero;
            }

            public List<string> ReadRegistryValueData( RegistryHive registryHive, RegistryKey registryKey, string subKey, string valueName ) {
                List<string> valueData = new List<string>();

                var registryHiveKey = GetRegistryHiveKey( registryHive );

                IntPtr windowsKey;
                // The view flag is combined with query access; if the open fails, the method
                // returns an empty list.
                if ( RegOpenKeyEx( GetRegistryKeyUIntPtr( registryKey ), subKey, 0, ( KEY_QUERY_VALUE | registryHiveKey ), out windowsKey ) == 0 ) {
                    // Find Registry Value length as value data is unknown (just need to put in a big byte array for registry data to bind to)
                    uint dataLength = 0x00;
                    uint type;
                    // The first call passes no buffer, so only the data size is written to
                    // dataLength.
                    RegQueryValueEx( windowsKey, valueName, 0, out type, IntPtr.Zero, ref dataLength );

                    // Find the registry information and save it to lpData
                    byte[] registryData = new byte[dataLength];
                    byte[] valueDataByte = new byte[dataLength];
                    // The buffer is pinned so its address stays fixed while native code writes
                    // into it.
                    GCHandle registryHandle = GCHandle.Alloc( registryData, GCHandleType.Pinned );
                    try {
                        RegQueryValueEx( windowsKey, valueName, 0, out type, registryHandle.AddrOfPinnedObject(), ref dataLength );
                    } finally {
                        registryHandle.Free();
                    }

                    // Splits the zero-separated bytes into strings: bytes A,B,0,C,0,0 give "AB"
                    // and "C". Empty segments are skipped, and bytes after the last zero are not
                    // added.
                    var index = 0;
                    var position = 0;
                    // For each Byte
                    while ( index < registryData.Length ) {
                        // Check for a terminating 'hex/ascii' char
                        if ( registryData[index] == 0x0 ) {
                            position = 0;
                            // Each segment buffer is as long as the whole value, so its trailing
                            // zero bytes are trimmed after decoding.
                            var value = Encoding.Default.GetString( valueDataByte ).Trim( '\0' );
                            if ( !string.IsNullOrEmpty( value ) ) valueData.Add( value );
                            valueDataByte = new byte[dataLength];
                        } else {
                            valueDataByte[position++] = registryData[index];
                        }

                        index++;
                    }
                    RegCloseKey( windowsKey );
                }

                return valueData;
            }
        }

        /// <summary>
        /// Selects which registry view ReadRegistryValueData opens.
        /// </summary>
        private enum RegistryHive {
            Wow64 = 0,
            Wow6432 = 1
        }
        #endregion

        #region Windows Form Designer generated code
        private IContainer components;
        private GroupBox grpServer;
        private Label label6;
        private Label label1;
        private Label label3;
        private Label label4;
        private ComboBox cboServers;
        private MenuStrip menuStrip;
        private ToolStripMenuItem mnuFile;
        private ToolStripMenuItem mnuFileCreateShelterBase;
        private ToolStripMenuItem mnuFileExit;
        private ToolStripMenuItem mnuHelp;
        private ToolStripMenuItem mnuHelpAbout;
        private GroupBox grpService;
        private ProgressBar pbStatus;
        private Button btnStatus;
        private Label label5;
        private GroupBox grpTCP;
        private CheckBox chkTCP;
        private ListBox lstPorts;
        private Button btnRemovePort;
        private Button btnAddPort;
        private Label label2;
        private GroupBox grpIpc;
        private CheckBox chkIPC;
        private Label lblConnect;
        private Button btnOK;
        private Button btnCancel;
        private Button btnApply;
        private TextBox txtTimeout;
        private NumericUpDown txtPort;
        /// <summary>
        /// Bound in InitializeComponent to the ShelterBaseServer service, and used by all start,
        /// stop and status code.
        /// </summary>
        private ServiceController serviceController;
        private BackgroundWorker backgroundWorker;
        private RadioButton optBrowserOff;
        private RadioButton optBrowserOn;
        /// <summary>
        /// Bound to the SQLBrowser service; Status throws when that service is absent, which
        /// frmMain_Load handles.
        /// </summary>
        private ServiceController sqlBrowserController;
        private Label label7;
        private ComboBox cboStartMode;
        private Label label8;
        private CheckBox chkEncrypt;

        protected override void Dispose( bool disposing ) {
            if ( disposing && components != null ) {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Creates the controls, sets their layout, names the two services and wires every event
        /// handler except BrowserStatus_Changed and cboStartMode_SelectedIndexChanged, which
        /// frmMain_Load attaches. ServerData_Changed relies on the Name values set here.
        /// </summary>
        private void InitializeComponent() {
            var resources = new ComponentResourceManager( typeof( frmMain ) );
            grpServer = new GroupBox();
            optBrowserOff = new RadioButton();
            label8 = new Label();
            cboStartMode = new ComboBox();
            label7 = new Label();
            optBrowserOn = new RadioButton();
            txtTimeout = new TextBox();
            label6 = new Label();
            label1 = new Label();
            label3 = new Label();
            label4 = new Label();
            cboServers = new ComboBox();
            menuStrip = new MenuStrip();
            mnuFile = new ToolStripMenuItem();
            mnuFileCreateShelterBase = new ToolStripMenuItem();
            mnuFileExit = new ToolStripMenuItem();
            mnuHelp = new ToolStripMenuItem();
            mnuHelpAbout = new ToolStripMenuItem();
            grpService = new GroupBox();
            btnStatus = new Button();
            label5 = new Label();
            pbStatus = new ProgressBar();
            grpTCP = new GroupBox();
            chkEncrypt = new CheckBox();
            txtPort = new NumericUpDown();
            chkTCP = new CheckBox();
            lstPorts = new ListBox();
            btnRemovePort = new Button();
            btnAddPort = new Button();
            label2 = new Label();
            grpIpc = new GroupBox();
            chkIPC = new CheckBox();
            lblConnect = new Label();
            btnOK = new Button();
            btnCancel = new Button();
            btnApply = new Button();
            serviceController = new ServiceController();
            backgroundWorker = new BackgroundWorker();
            sqlBrowserController = new ServiceController();
            grpServer.SuspendLayout();
            menuStrip.SuspendLayout();
            grpService.SuspendLayout();
            grpTCP.SuspendLayout();
            ( ( ISupportInitialize ) txtPort ).BeginInit();
            grpIpc.SuspendLayout();
            SuspendLayout();
            //
            // grpServer
            //
            grpServer.Controls.Add( optBrowserOff );
            grpServer.Controls.Add( label8 );
            grpServer.Controls.Add( cboStartMode );
            grpServer.Controls.Add( label7 );
            grpServer.Controls.Add( optBrowserOn );
            grpServer.Controls.Add( txtTimeout );
            grpServer.Controls.Add( label6 );
            grpServer.Controls.Add( label1 );
            grpServer.Controls.Add( label3 );
            grpServer.Controls.Add( label4 );
            grpServer.Controls.Add( cboServers );
            grpServer.Location = new Point( 6, 158 );
            grpServer.Name = "grpServer";
            grpServer.Size = new Size( 327, 188 );
            grpServer.TabIndex = 1;
            grpServer.TabStop = false;
            grpServer.Text = "SQL Server Connection";
            //
            // optBrowserOff
            //
            optBrowserOff.AutoSize = true;
            optBrowserOff.CheckAlign = ContentAlignment.MiddleRight;
            optBrowserOff.Location = new Point( 272, 95 );
            optBrowserOff.Name = "optBrowserOff";
            optBrowserOff.Size = new Size( 39, 17 );
            optBrowserOff.TabIndex = 5;
            optBrowserOff.TabStop = true;
            optBrowserOff.Text = "Off";
            optBrowserOff.TextAlign = ContentAlignment.MiddleRight;
            optBrowserOff.UseVisualStyleBackColor = true;
            //
            // label8
            //
            label8.AutoSize = true;
            label8.Location = new Point( 8, 97 );
            label8.Name = "label8";
            label8.Size = new Size( 106, 13 );
            label8.TabIndex = 2;
            label8.Text = "SQL Browser Startup";
            label8.TextAlign = ContentAlignment.TopRight;
            //
            // cboStartMode
            //
            cboStartMode.DropDownStyle = ComboBoxStyle.DropDownList;
            cboStartMode.FormattingEnabled = true;
            cboStartMode.Items.AddRange( new object[] { "Automatic", "Manual", "Disabled" } );
            cboStartMode.Location = new Point( 116, 93 );
            cboStartMode.Name = "cboStartMode";
            cboStartMode.Size = new Size( 109, 21 );
            cboStartMode.TabIndex = 3;
            //
            // label7
            //
            label7.Font = new Font( "Microsoft Sans Serif", 8.25F, FontStyle.Italic, GraphicsUnit.Point, ( byte ) 0 );
            label7.ForeColor = Color.FromArgb( 128, 128, 255 );
            label7.Location = new Point( 8, 55 );
            label7.Name = "label7";
            label7.Size = new Size( 306, 34 );
            label7.TabIndex = 1;
            label7.Text = "Note:  SQL Browser must be enabled to browse for SQL Server on this machine (enabling requires Administrator).";
            //
            // optBrowserOn
            //
            optBrowserOn.AutoSize = true;
            optBrowserOn.Location = new Point( 229, 95 );
            optBrowserOn.Name = "optBrowserOn";
            optBrowserOn.RightToLeft = RightToLeft.Yes;
            optBrowserOn.Size = new Size( 39, 17 );
            optBrowserOn.TabIndex = 4;
            optBrowserOn.TabStop = true;
            optBrowserOn.Text = "On";
            optBrowserOn.TextAlign = ContentAlignment.MiddleRight;
            optBrowserOn.UseVisualStyleBackColor = true;
            //
            // txtTimeout
            //
            txtTimeout.Location = new Point( 116, 160 );
            txtTimeout.MaxLength = 2;
            txtTimeout.Name = "txtTimeout";
            txtTimeout.Size = new Size( 36, 20 );
            txtTimeout.TabIndex = 9;
            txtTimeout.TextChanged += ServerData_Changed;
            //
            // label6
            //
            label6.AutoSize = true;
            label6.Location = new Point( 158, 164 );
            label6.Name = "label6";
            label6.Size = new Size( 76, 13 );
            label6.TabIndex = 10;
            label6.Text = "sec (Default 5)";
            label6.TextAlign = ContentAlignment.TopRight;
            //
            // label1
            //
            label1.AutoSize = true;
            label1.Location = new Point( 69, 164 );
            label1.Name = "label1";
            label1.Size = new Size( 45, 13 );
            label1.TabIndex = 8;
            label1.Text = "Timeout";
            label1.TextAlign = ContentAlignment.TopRight;
            //
            // label3
            //
            label3.Font = new Font( "Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ( byte ) 0 );
            label3.ForeColor = Color.FromArgb( 128, 128, 255 );
            label3.Location = new Point( 8, 21 );
            label3.Name = "label3";
            label3.Size = new Size( 306, 34 );
            label3.TabIndex = 0;
            label3.Text = "Enter the Computer Name (or IP) \\ SQL Instance name, or select dropdown to browse network and this computer";
            //
            // label4
            //
            label4.AutoSize = true;
            label4.Location = new Point( 8, 132 );
            label4.Name = "label4";
            label4.Size = new Size( 106, 13 );
            label4.TabIndex = 6;
            label4.Text = "SQL Server Instance";
            label4.TextAlign = ContentAlignment.TopRight;
            //
            // cboServers
            //
            cboServers.FormattingEnabled = true;
            cboServers.Location = new Point( 116, 127 );
            cboServers.Name = "cboServers";
            cboServers.Size = new Size( 195, 21 );
            cboServers.TabIndex = 7;
            cboServers.DropDown += cboServer_DropDown;
            cboServers.TextChanged += ServerData_Changed;
            //
            // menuStrip
            //
            menuStrip.Items.AddRange( new ToolStripItem[] { mnuFile, mnuHelp } );
            menuStrip.Location = new Point( 0, 0 );
            menuStrip.Name = "menuStrip";
            menuStrip.Size = new Size( 665, 24 );
            menuStrip.TabIndex = 10;
            menuStrip.Text = "menuStrip1";
            //
            // mnuFile
            //
            mnuFile.DropDownItems.AddRange( new ToolStripItem[] { mnuFileCreateShelterBase, mnuFileExit } );
            mnuFile.Name = "mnuFile";
            mnuFile.Size = new Size( 37, 20 );
            mnuFile.Text = "&File";
            mnuFile.Click += mnuFile_Click;
            //
            // mnuFileCreateShelterBase
            //
            mnuFileCreateShelterBase.Image = ( Image ) resources.GetObject( "mnuFileCreateShelterBase.Image" );
            mnuFileCreateShelterBase.Name = "mnuFileCreateShelterBase";
            mnuFileCreateShelterBase.Size = new Size( 180, 22 );
            mnuFileCreateShelterBase.Text = "Create ShelterBase...";
            mnuFileCreateShelterBase.Click += mnuFileCreateShelterBase_Click;
            //
            // mnuFileExit
            //
            mnuFileExit.Name = "mnuFileExit";
            mnuFileExit.Size = new Size( 180, 22 );
            mnuFileExit.Text = "Exit";
            mnuFileExit.Click += btnCancel_Click;
            //
            // mnuHelp
            //
            mnuHelp.DropDownItems.AddRange( new ToolStripItem[] { mnuHelpAbout } );
            mnuHelp.Name = "mnuHelp";
            mnuHelp.Size = new Size( 44, 20 );
            mnuHelp.Text = "&Help";
            //
            // mnuHelpAbout
            //
            mnuHelpAbout.Name = "mnuHelpAbout";
            mnuHelpAbout.Size = new Size( 116, 22 );
            mnuHelpAbout.Text = "About...";
            mnuHelpAbout.Click += mnuHelpAbout_Click;
            //
            // grpService
            //
            grpService.Controls.Add( btnStatus );
            grpService.Controls.Add( label5 );
            grpService.Controls.Add( pbStatus );
            grpService.Location = new Point( 4, 27 );
            grpService.Name = "grpService";
            grpService.Size = new Size( 329, 117 );
            grpService.TabIndex = 0;
            grpService.TabStop = false;
            grpService.Text = "ShelterBase Server Status:";
            //
            // btnStatus
            //
            btnStatus.Location = new Point( 18, 66 );
            btnStatus.Name = "btnStatus";
            btnStatus.Size = new Size( 298, 36 );
            btnStatus.TabIndex = 1;
            btnStatus.Text = "Start/Stop";
            btnStatus.UseVisualStyleBackColor = true;
            btnStatus.Click += btnStatus_Click;
            //
            // label5
            //
            label5.Font = new Font( "Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ( byte ) 0 );
            label5.ForeColor = Color.FromArgb( 128, 128, 255 );
            label5.Location = new Point( 15, 27 );
            label5.Name = "label5";
            label5.Size = new Size( 299, 39 );
            label5.TabIndex = 0;
            label5.Text = "Changes to the ShelterBase Server configuration can only be made when the service is stopped.";
            //
            // pbStatus
            //
            pbStatus.Location = new Point( 18, 73 );
            pbStatus.Maximum = 200;
            pbStatus.Name = "pbStatus";
            pbStatus.Size = new Size( 298, 23 );
            pbStatus.Style = ProgressBarStyle.Marquee;
            pbStatus.TabIndex = 2;
            pbStatus.Visible = false;
            //
            // grpTCP
            //
            grpTCP.Controls.Add( chkEncrypt );
            grpTCP.Controls.Add( txtPort );
            grpTCP.Controls.Add( chkTCP );
            grpTCP.Controls.Add( lstPorts );
            grpTCP.Controls.Add( btnRemovePort );
            grpTCP.Controls.Add( btnAddPort );
            grpTCP.Controls.Add( label2 );
            grpTCP.Location = new Point( 355, 158 );
            grpTCP.Name = "grpTCP";
            grpTCP.Size = new Size( 303, 188 );
            grpTCP.TabIndex = 4;
            grpTCP.TabStop = false;
            grpTCP.Text = "LAN/VPN Clients (TCP)";
            //
            // chkEncrypt
            //
            chkEncrypt.AutoSize = true;
            chkEncrypt.Location = new Point( 26, 162 );
            chkEncrypt.Name = "chkEncrypt";
            chkEncrypt.Size = new Size( 178, 17 );
            chkEncrypt.TabIndex = 20;
            chkEncrypt.Text = "Domain controller authentication";
            chkEncrypt.UseVisualStyleBackColor = true;
            chkEncrypt.CheckedChanged += ServerData_Changed;
            //
            // txtPort
            //
            txtPort.Location = new Point( 54, 77 );
            txtPort.Maximum = new decimal( new int[] { 65535, 0, 0, 0 } );
            txtPort.Minimum = new decimal( new int[] { 1, 0, 0, 0 } );
            txtPort.Name = "txtPort";
            txtPort.Size = new Size( 61, 20 );
            txtPort.TabIndex = 2;
            txtPort.Value = new decimal( new int[] { 8000, 0, 0, 0 } );
            txtPort.ValueChanged += txtPort_ValueChanged;
            //
            // chkTCP
            //
            chkTCP.AutoSize = true;
            chkTCP.Location = new Point( 26, 36 );
            chkTCP.Name = "chkTCP";
            chkTCP.Size = new Size( 243, 17 );
            chkTCP.TabIndex = 0;
            chkTCP.Text = "Clients connect via local area network or VPN";
            chkTCP.UseVisualStyleBackColor = true;
            chkTCP.CheckedChanged += ServerData_Changed;
            //
            // lstPorts
            //
            lstPorts.FormattingEnabled = true;
            lstPorts.Location = new Point( 222, 76 );
            lstPorts.Name = "lstPorts";
            lstPorts.Size = new Size( 67, 56 );
            lstPorts.Sorted = true;
            lstPorts.TabIndex = 4;
            lstPorts.SelectedIndexChanged += lstPorts_SelectedIndexChanged;
            //
            // btnRemovePort
            //
            btnRemovePort.Enabled = false;
            btnRemovePort.Location = new Point( 128, 109 );
            btnRemovePort.Name = "btnRemovePort";
            btnRemovePort.Size = new Size( 75, 23 );
            btnRemovePort.TabIndex = 5;
            btnRemovePort.Text = "<< Remove";
            btnRemovePort.UseVisualStyleBackColor = true;
            btnRemovePort.Click += btnRemovePort_Click;
            //
            // btnAddPort
            //
            btnAddPort.Location = new Point( 128, 76 );
            btnAddPort.Name = "btnAddPort";
            btnAddPort.Size = new Size( 75, 23 );
            btnAddPort.TabIndex = 3;
            btnAddPort.Text = "Add >>";
            btnAddPort.UseVisualStyleBackColor = true;
            btnAddPort.Click += btnAddPort_Click;
            //
            // label2
            //
            label2.AutoSize = true;
            label2.Location = new Point( 24, 81 );
            label2.Name = "label2";
            label2.Size = new Size( 26, 13 );
            label2.TabIndex = 1;
            label2.Text = "Port";
            //
            // grpIpc
            //
            grpIpc.Controls.Add( chkIPC );
            grpIpc.Location = new Point( 355, 66 );
            grpIpc.Name = "grpIpc";
            grpIpc.Size = new Size( 303, 78 );
            grpIpc.TabIndex = 3;
            grpIpc.TabStop = false;
            grpIpc.Text = "Local Clients (IPC/Named Pipe)";
            //
            // chkIPC
            //
            chkIPC.AutoSize = true;
            chkIPC.Location = new Point( 26, 37 );
            chkIPC.Name = "chkIPC";
            chkIPC.Size = new Size( 184, 17 );
            chkIPC.TabIndex = 0;
            chkIPC.Text = "Client is installed on this computer";
            chkIPC.UseVisualStyleBackColor = true;
            chkIPC.CheckedChanged += ServerData_Changed;
            //
            // lblConnect
            //
            lblConnect.AutoSize = true;
            lblConnect.Enabled = false;
            lblConnect.ForeColor = Color.FromArgb( 128, 128, 255 );
            lblConnect.Location = new Point( 352, 39 );
            lblConnect.Name = "lblConnect";
            lblConnect.Size = new Size( 196, 13 );
            lblConnect.TabIndex = 2;
            lblConnect.Text = "Select how clients will connect to server";
            //
            // btnOK
            //
            btnOK.Location = new Point( 408, 358 );
            btnOK.Name = "btnOK";
            btnOK.Size = new Size( 75, 23 );
            btnOK.TabIndex = 17;
            btnOK.Text = "&OK";
            btnOK.UseVisualStyleBackColor = true;
            btnOK.Click += btnOK_Click;
            //
            // btnCancel
            //
            btnCancel.Location = new Point( 495, 358 );
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size( 75, 23 );
            btnCancel.TabIndex = 18;
            btnCancel.Text = "&Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            btnCancel.Click += btnCancel_Click;
            //
            // btnApply
            //
            btnApply.Enabled = false;
            btnApply.Location = new Point( 583, 358 );
            btnApply.Name = "btnApply";
            btnApply.Size = new Size( 75, 23 );
            btnApply.TabIndex = 19;
            btnApply.Text = "&Apply";
            btnApply.UseVisualStyleBackColor = true;
            btnApply.Click += btnApply_Click;
            //
            // serviceController
            //
            serviceController.ServiceName = "ShelterBaseServer";
            //
            // backgroundWorker
            //
            backgroundWorker.DoWork += backgroundWorker_DoWork;
            backgroundWorker.RunWorkerCompleted += backgroundWorker_RunWorkerCompleted;
            //
            // sqlBrowserController
            //
            sqlBrowserController.ServiceName = "SQLBrowser";
            //
            // frmMain
            //
            AutoScaleDimensions = new SizeF( 6F, 13F );
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size( 665, 393 );
            Controls.Add( grpServer );
            Controls.Add( menuStrip );
            Controls.Add( grpService );
            Controls.Add( grpTCP );
            Controls.Add( grpIpc );
            Controls.Add( lblConnect );
            Controls.Add( btnOK );
            Controls.Add( btnCancel );
            Controls.Add( btnApply );
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Icon = ( Icon ) resources.GetObject( "$this.Icon" );
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmMain";
            Text = "ShelterBase Server Configuration";
            FormClosing += frmMain_FormClosing;
            Load += frmMain_Load;
            grpServer.ResumeLayout( false );
            grpServer.PerformLayout();
            menuStrip.ResumeLayout( false );
            menuStrip.PerformLayout();
            grpService.ResumeLayout( false );
            grpTCP.ResumeLayout( false );
            grpTCP.PerformLayout();
            ( ( ISupportInitialize ) txtPort ).EndInit();
            grpIpc.ResumeLayout( false );
            grpIpc.PerformLayout();
            ResumeLayout( false );
            PerformLayout();
        }
        #endregion
    }
}
