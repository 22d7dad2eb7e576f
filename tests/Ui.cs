using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace ServerConfigurator.Tests {
    // Drives the program's forms as a person would, with the service and registry stand-ins kept
    // in a fresh folder for each test.
    public abstract class Ui : IDisposable {
        protected const string SettingsFile = "/usr/share/SBserver/SBserver.xml";
        protected readonly string Folder = Path.Combine( Path.GetTempPath(), "sc-tests-" + Guid.NewGuid().ToString( "N" ) );
        protected frmMain Main;
        private Process sqlServer;

        protected Ui() {
            Environment.SetEnvironmentVariable( "SERVICES_DIR", Path.Combine( Folder, "services" ) );
            Environment.SetEnvironmentVariable( "REGISTRY_DIR", Path.Combine( Folder, "registry" ) );
            Environment.SetEnvironmentVariable( "SQL_BROWSER_ADDRESS", "127.0.0.1" );
            Directory.CreateDirectory( Path.Combine( Folder, "services" ) );
            File.Delete( SettingsFile );
            // The program runs from the folder that holds it and CreateDB.SQL.
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
        }

        public void Dispose() {
            if ( Main != null && !Main.IsDisposed ) Answer( Main.Close, DialogResult.No );
            if ( sqlServer != null ) sqlServer.Kill();
            Directory.Delete( Folder, true );
        }

        // Registers the services that the main window's designer code names, as the start command
        // does, then opens the window.
        protected List<string> Open( string status, string browserStatus = "Stopped", string browserMode = "Manual", params object[] answers ) {
            return Answer( () => {
                Main = new frmMain();
                if ( status != null ) Register( Field<System.ServiceProcess.ServiceController>( "serviceController" ).ServiceName, status, "Manual" );
                Register( Field<System.ServiceProcess.ServiceController>( "sqlBrowserController" ).ServiceName, browserStatus, browserMode );
                Main.Show();
            }, answers );
        }

        // Starts the SQL Server stand-in on a free port with the login sa, password pw; gives the
        // data source to reach it.
        protected string StartSqlServer() {
            var start = new ProcessStartInfo( "mono", "\"" + Path.Combine( AppDomain.CurrentDomain.BaseDirectory, "SqlServerStandIn.exe" ) + "\" sa pw" ) { UseShellExecute = false, RedirectStandardOutput = true };
            start.EnvironmentVariables[ "SQLSERVER_PORT" ] = "0";
            start.EnvironmentVariables[ "SQLSERVER_DATA" ] = Path.Combine( Folder, "data" );
            sqlServer = Process.Start( start );
            return sqlServer.StandardOutput.ReadLine().Split( ' ' ).Last();
        }

        protected void Register( string service, string status, string mode ) {
            File.WriteAllLines( Path.Combine( Folder, "services", service ), new[] { status, mode } );
        }

        protected string[] Service( string field ) {
            return File.ReadAllLines( Path.Combine( Folder, "services", Field<System.ServiceProcess.ServiceController>( field ).ServiceName ) );
        }

        protected T Field<T>( string name ) {
            return ( T ) typeof( frmMain ).GetField( name, BindingFlags.NonPublic | BindingFlags.Instance ).GetValue( Main );
        }

        protected static T Find<T>( Form form, string name ) where T : Control {
            return ( T ) form.Controls.Find( name, true ).Single();
        }

        protected T Find<T>( string name ) where T : Control {
            return Find<T>( Main, name );
        }

        protected ToolStripMenuItem Menu( string name ) {
            return Find<MenuStrip>( "menuStrip" ).Items.Cast<ToolStripMenuItem>()
                .SelectMany( menu => menu.DropDownItems.Cast<ToolStripItem>().Concat( new[] { menu } ) )
                .OfType<ToolStripMenuItem>().Single( item => item.Name == name );
        }

        // Runs the action; each dialog that opens meanwhile gets the next answer, a DialogResult
        // or an Action<Form> (Cancel once the answers run out). Gives the dialogs' captions.
        protected static List<string> Answer( Action action, params object[] answers ) {
            var captions = new List<string>();
            var queue = new Queue<object>( answers );
            var handled = new HashSet<Form>();
            using ( var timer = new Timer { Interval = 50 } ) {
                timer.Tick += ( sender, e ) => {
                    foreach ( Form form in Application.OpenForms.Cast<Form>().ToList() ) {
                        if ( !form.Modal || !form.Visible || !handled.Add( form ) ) continue;
                        captions.Add( form.Text );
                        object answer = queue.Count > 0 ? queue.Dequeue() : DialogResult.Cancel;
                        if ( answer is Action<Form> )
                            form.BeginInvoke( ( Action<Form> ) answer, form );
                        else
                            form.DialogResult = ( DialogResult ) answer;
                    }
                };
                timer.Start();
                action();
                Application.DoEvents();
            }
            return captions;
        }
    }
}
