/*
 * Opens frmMain over stored service records and a settings file and checks what it shows and
 * writes back: the settings XML in SettingsFile, the service records read through Service after
 * its buttons act, and the captions of the dialogs it raises, which Open and Answer return while
 * each dialog takes the next given result.
 */
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace ServerConfigurator.Tests {
    public class MainWindowTests : Ui {
        [Fact]
        public void StartWritesMissingSettingsAndShowsStoppedService() {
            // A first start with no settings file is expected to raise no dialog and to write the
            // file itself.
            Assert.Empty( Open( "Stopped" ) );
            Assert.True( File.Exists( SettingsFile ) );
            Assert.EndsWith( "Stopped", Find<GroupBox>( "grpService" ).Text );
            Assert.True( Find<GroupBox>( "grpServer" ).Enabled );
        }

        [Fact]
        public void StartWithRunningServiceLocksSettings() {
            Open( "Running" );
            Assert.EndsWith( "Started", Find<GroupBox>( "grpService" ).Text );
            Assert.StartsWith( "Stop", Find<Button>( "btnStatus" ).Text );
            // While the service runs, the server, IPC and TCP groups are all expected disabled, so
            // no setting can be edited under a running server.
            Assert.False( Find<GroupBox>( "grpServer" ).Enabled || Find<GroupBox>( "grpIpc" ).Enabled || Find<GroupBox>( "grpTCP" ).Enabled );
        }

        [Fact]
        public void StartWithServiceNotInstalledSaysSoAndCloses() {
            // The window is expected to report the missing service and end up hidden.
            Assert.Equal( new[] { "Service Not Installed" }, Open( null, answers: DialogResult.OK ) );
            Assert.False( Main.Visible );
        }

        [Fact]
        public void StartWithUnreadableSettingsSaysSoAndWritesFreshFile() {
            File.WriteAllText( SettingsFile, "not xml" );
            // After OK on the error, the unreadable file is replaced with a fresh XML document
            // whose root is Settings.
            Assert.Equal( new[] { "File Corrupted/Missing" }, Open( "Stopped", answers: DialogResult.OK ) );
            Assert.Contains( "<Settings", File.ReadAllText( SettingsFile ) );
        }

        [Fact]
        public void ApplyWritesSettingsThatTheNextStartReadsBack() {
            Open( "Stopped" );
            Find<ComboBox>( "cboServers" ).Text = @"127.0.0.1\SQLEXPRESS";
            Find<CheckBox>( "chkIPC" ).Checked = true;
            Find<CheckBox>( "chkEncrypt" ).Checked = true;
            Find<CheckBox>( "chkEncrypt" ).Checked = false;
            Find<TextBox>( "txtTimeout" ).Text = "12";
            Find<Button>( "btnApply" ).PerformClick();
            // A successful Apply disables btnApply until the next edit.
            Assert.False( Find<Button>( "btnApply" ).Enabled );
            // Closing with the service stopped asks Start Server?; No closes without starting it.
            Answer( Main.Close, DialogResult.No );

            Open( "Stopped" );
            Assert.Equal( @"127.0.0.1\SQLEXPRESS", Find<ComboBox>( "cboServers" ).Text );
            Assert.True( Find<CheckBox>( "chkIPC" ).Checked );
            Assert.False( Find<CheckBox>( "chkEncrypt" ).Checked );
            Assert.Equal( "12", Find<TextBox>( "txtTimeout" ).Text );
        }

        [Theory]
        [InlineData( "" )]
        [InlineData( "ab" )]
        public void TimeoutBlankOrNotANumberIsSavedAsFive( string timeout ) {
            Open( "Stopped" );
            // Setting 12 first makes the later blank or non-number text a change; either is saved
            // as 5.
            Find<TextBox>( "txtTimeout" ).Text = "12";
            Find<TextBox>( "txtTimeout" ).Text = timeout;
            Find<Button>( "btnApply" ).PerformClick();
            Assert.Contains( "<Timeout>5</Timeout>", File.ReadAllText( SettingsFile ) );
        }

        [Fact]
        public void OkSavesAndClosesWhileCancelAndExitDiscardEdits() {
            Open( "Stopped" );
            Find<CheckBox>( "chkIPC" ).Checked = true;
            // OK saves before asking Start Server?, so the IPC tick is in the file even after No.
            Assert.Equal( new[] { "Start Server?" }, Answer( Find<Button>( "btnOK" ).PerformClick, DialogResult.No ) );
            Assert.False( Main.Visible );
            Assert.Contains( "<Ipc>true</Ipc>", File.ReadAllText( SettingsFile ) );

            Open( "Stopped" );
            Find<CheckBox>( "chkIPC" ).Checked = false;
            Answer( Find<Button>( "btnCancel" ).PerformClick, DialogResult.No );
            Assert.False( Main.Visible );
            Open( "Stopped" );
            Find<CheckBox>( "chkIPC" ).Checked = false;
            Answer( Menu( "mnuFileExit" ).PerformClick, DialogResult.No );
            Assert.False( Main.Visible );
            // Neither Cancel nor File > Exit saved the untick, so the file still holds the true
            // that OK wrote.
            Assert.Contains( "<Ipc>true</Ipc>", File.ReadAllText( SettingsFile ) );
        }

        [Fact]
        public void SettingsWrittenBeforeTimeoutExistedAreBroughtUpToDateKeepingPorts() {
            var settings = new DataSet( "Settings" );
            DataTable server = settings.Tables.Add( "Server" );
            server.Columns.Add( "SqlServer", typeof( string ) );
            server.Columns.Add( "Ipc", typeof( bool ) );
            server.Columns.Add( "Encrypt", typeof( bool ) );
            server.Rows.Add( "127.0.0.1", true, false );
            DataTable ports = settings.Tables.Add( "Ports" );
            ports.Columns.Add( "Port", typeof( int ) );
            ports.Rows.Add( 8100 );
            ports.Rows.Add( 8200 );
            settings.WriteXml( SettingsFile, XmlWriteMode.WriteSchema );

            Open( "Stopped" );
            settings = new DataSet();
            settings.ReadXml( SettingsFile, XmlReadMode.ReadSchema );
            // Read back with its schema, Timeout comes back as an int, which Assert.Equal needs to
            // match 5; a string "5" would fail.
            Assert.Equal( 5, settings.Tables[ "Server" ].Rows[ 0 ][ "Timeout" ] );
            Assert.Equal( new object[] { 8100, 8200 }, settings.Tables[ "Ports" ].Rows.Cast<DataRow>().Select( row => row[ 0 ] ) );
        }

        [Fact]
        public void PortsAreAddedOnceRemovedAndSavedAndTickTcpOnLoad() {
            Open( "Stopped" );
            var port = Find<NumericUpDown>( "txtPort" );
            var ports = Find<ListBox>( "lstPorts" );
            port.Value = 8100;
            Find<Button>( "btnAddPort" ).PerformClick();
            port.Value = 8200;
            Find<Button>( "btnAddPort" ).PerformClick();
            port.Value = 8300;
            port.Value = 8100;
            // btnAddPort is expected disabled while the value is a port already listed, which
            // keeps duplicates out.
            Assert.False( Find<Button>( "btnAddPort" ).Enabled );
            ports.SelectedItem = 8200;
            Find<Button>( "btnRemovePort" ).PerformClick();
            Assert.Equal( new object[] { 8100 }, ports.Items.Cast<object>() );
            Find<Button>( "btnApply" ).PerformClick();
            Answer( Main.Close, DialogResult.No );

            Open( "Stopped" );
            Assert.Equal( new object[] { 8100 }, Find<ListBox>( "lstPorts" ).Items.Cast<object>() );
            Assert.True( Find<CheckBox>( "chkTCP" ).Checked );
        }

        [Fact]
        public void StatusButtonStartsAndStopsTheService() {
            Open( "Stopped" );
            Find<Button>( "btnStatus" ).PerformClick();
            Assert.Equal( "Running", Service( "serviceController" )[ 0 ] );
            Assert.EndsWith( "Started", Find<GroupBox>( "grpService" ).Text );
            Assert.False( Find<GroupBox>( "grpServer" ).Enabled );
            Find<Button>( "btnStatus" ).PerformClick();
            Assert.Equal( "Stopped", Service( "serviceController" )[ 0 ] );
            Assert.EndsWith( "Stopped", Find<GroupBox>( "grpService" ).Text );
            Assert.True( Find<GroupBox>( "grpServer" ).Enabled );
        }

        [Fact]
        public void StartWithUnsavedEditsAsksToSaveReloadOrCancel() {
            Open( "Stopped" );
            Find<TextBox>( "txtTimeout" ).Text = "7";
            Find<Button>( "btnApply" ).PerformClick();
            var ipc = Find<CheckBox>( "chkIPC" );
            var status = Find<Button>( "btnStatus" );

            ipc.Checked = true;
            // Cancel starts nothing and keeps the edit, so btnApply stays enabled.
            Assert.Equal( new[] { "Save/Apply Changes?" }, Answer( status.PerformClick, DialogResult.Cancel ) );
            Assert.Equal( "Stopped", Service( "serviceController" )[ 0 ] );
            Assert.True( Find<Button>( "btnApply" ).Enabled );

            // No drops the edit: the saved settings are reloaded, unticking chkIPC, and the
            // service starts.
            Answer( status.PerformClick, DialogResult.No );
            Assert.Equal( "Running", Service( "serviceController" )[ 0 ] );
            Assert.False( ipc.Checked );
            Assert.Contains( "<Ipc>false</Ipc>", File.ReadAllText( SettingsFile ) );

            // This click stops the running service, so the Yes round starts it from Stopped again
            // and saves the edit first.
            status.PerformClick();
            ipc.Checked = true;
            Answer( status.PerformClick, DialogResult.Yes );
            Assert.Equal( "Running", Service( "serviceController" )[ 0 ] );
            Assert.Contains( "<Ipc>true</Ipc>", File.ReadAllText( SettingsFile ) );
        }

        [Fact]
        public void SqlBrowserOptionsStartStopItAndStartupTypeChangesItsMode() {
            Open( "Stopped", "Stopped", "Auto" );
            var startMode = Find<ComboBox>( "cboStartMode" );
            // The record's start mode Auto is shown as Automatic.
            Assert.Equal( "Automatic", startMode.Text );
            Find<RadioButton>( "optBrowserOn" ).PerformClick();
            Assert.Equal( "Running", Service( "sqlBrowserController" )[ 0 ] );
            Find<RadioButton>( "optBrowserOff" ).PerformClick();
            Assert.Equal( "Stopped", Service( "sqlBrowserController" )[ 0 ] );
            // Started elsewhere while the window shows Off: starting it again fails with a message.
            Register( Field<System.ServiceProcess.ServiceController>( "sqlBrowserController" ).ServiceName, "Running", "Auto" );
            // Starting a service that is already running throws, as in the ServiceController stub,
            // and the window reports it in a dialog captioned Error.
            Assert.Equal( new[] { "Error" }, Answer( Find<RadioButton>( "optBrowserOn" ).PerformClick, DialogResult.OK ) );

            // Selecting Manual first makes Automatic a change, which writes Auto as the record's
            // start mode.
            startMode.SelectedItem = "Manual";
            startMode.SelectedItem = "Automatic";
            Assert.Equal( "Auto", Service( "sqlBrowserController" )[ 1 ] );
            startMode.SelectedItem = "Disabled";
            Assert.Equal( "Disabled", Service( "sqlBrowserController" )[ 1 ] );
            // A Disabled start mode greys both Browser options.
            Assert.False( Find<RadioButton>( "optBrowserOn" ).Enabled || Find<RadioButton>( "optBrowserOff" ).Enabled );
        }

        [Fact]
        public void SqlBrowserDisabledOrNotInstalledGreysItsOptions() {
            Open( "Stopped", "Stopped", "Disabled" );
            Assert.False( Find<RadioButton>( "optBrowserOn" ).Enabled );
            Answer( Main.Close, DialogResult.No );
            // Deleting the SQLBrowser record leaves the Browser service not installed for the
            // fresh window.
            File.Delete( Path.Combine( Folder, "services", "SQLBrowser" ) );
            Main = new frmMain();
            Answer( Main.Show );
            Assert.False( Find<RadioButton>( "optBrowserOn" ).Enabled || Find<ComboBox>( "cboStartMode" ).Enabled );
        }

        [Fact]
        public void ClosingWithServiceStoppedAsksToStartIt() {
            Open( "Stopped" );
            // Cancel keeps the window open without starting the service.
            Assert.Equal( new[] { "Start Server?" }, Answer( Main.Close, DialogResult.Cancel ) );
            Assert.True( Main.Visible );
            Answer( Main.Close, DialogResult.Yes );
            Assert.False( Main.Visible );
            Assert.Equal( "Running", Service( "serviceController" )[ 0 ] );
        }

        [Fact]
        public void CreateDatabaseIsOfferedOnlyWhileServiceRunsAndWarnsWithoutServer() {
            Open( "Stopped" );
            Menu( "mnuFile" ).PerformClick();
            // The first File item, Create database, is disabled while the service is stopped.
            Assert.False( Menu( "mnuFile" ).DropDownItems[ 0 ].Enabled );
            Find<Button>( "btnStatus" ).PerformClick();
            Menu( "mnuFile" ).PerformClick();
            // With the service running but no server chosen, the item warns with Select SQL
            // Server.
            Assert.Equal( new[] { "Select SQL Server" }, Answer( Menu( "mnuFile" ).DropDownItems[ 0 ].PerformClick, DialogResult.OK ) );
        }

        [Fact]
        public void HelpAboutShowsAboutBox() {
            Open( "Stopped" );
            // The caption is frmAbout's Text, About.
            Assert.Equal( new[] { "About" }, Answer( Menu( "mnuHelpAbout" ).PerformClick, DialogResult.OK ) );
        }
    }
}
