using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace ServerConfigurator.Tests {
    // File > Create database against the SQL Server stand-in, selected and applied in the main
    // window, with the server service started.
    public class CreateDatabaseTests : Ui {
        private string createText, finishText;

        /// <summary>
        /// Settings are applied before btnStatus starts the service, since starting with unapplied
        /// edits first asks Save/Apply Changes?.
        /// </summary>
        public CreateDatabaseTests() {
            string server = StartSqlServer();
            Open( "Stopped" );
            Find<ComboBox>( "cboServers" ).Text = server;
            Find<Button>( "btnApply" ).PerformClick();
            Find<Button>( "btnStatus" ).PerformClick();
        }

        // Opens File > Create (the menu's first item), logs in as sa and, when that succeeds, goes
        // Next and Create; each later dialog gets the next answer.
        private List<string> Create( string user, string password, params object[] answers ) {
            Action<Form> wizard = form => {
                Find<TextBox>( form, "txtUserName" ).Text = user;
                Find<TextBox>( form, "txtPassword" ).Text = password;
                Find<Button>( form, "btnLogIn" ).PerformClick();
                // btnNext is expected to be enabled only after a successful login; after a failed
                // one the wizard is just closed.
                if ( Find<Button>( form, "btnNext" ).Enabled ) {
                    Find<Button>( form, "btnNext" ).PerformClick();
                    Find<Button>( form, "btnCreate" ).PerformClick();
                }
                createText = Find<Button>( form, "btnCreate" ).Text;
                finishText = Find<Button>( form, "btnCancel2" ).Text;
                form.Close();
            };
            Menu( "mnuFile" ).PerformClick();
            // The wizard handler goes ahead of the given answers, so it handles the first form
            // shown.
            return Answer( Menu( "mnuFile" ).DropDownItems[ 0 ].PerformClick, new object[] { wizard }.Concat( answers ).ToArray() );
        }

        private string[] Databases() {
            // Database names are the folder names under Folder/data with master left out, so a
            // fresh server gives none.
            return Directory.GetDirectories( Path.Combine( Folder, "data" ) ).Select( Path.GetFileName ).Where( name => name != "master" ).ToArray();
        }

        private string Log() {
            return File.ReadAllText( Path.Combine( Folder, "data", Databases().Single(), "log.sql" ) );
        }

        [Fact]
        public void CreateLogsInCreatesTheDatabaseAndRunsTheScriptInsideIt() {
            Assert.Single( Create( "sa", "pw" ) );
            Assert.EndsWith( "created!", createText );
            Assert.Equal( "Finish", finishText );
            Assert.Single( Databases() );
            Assert.Contains( "CREATE TABLE", Log() );
            Assert.Contains( "CREATE PROCEDURE", Log() );
            // Batches land in the session's current database, so no log in master shows the wizard
            // switched to the new database before running the script.
            Assert.False( File.Exists( Path.Combine( Folder, "data", "master", "log.sql" ) ) );
        }

        [Fact]
        public void WrongPasswordSaysLoginFailedAndBlankUserCannotLogIn() {
            Assert.Equal( "Error: 18456", Create( "sa", "wrong", DialogResult.OK ).Last() );
            Assert.Empty( Databases() );
            Action<Form> blank = form => {
                Find<TextBox>( form, "txtUserName" ).Text = " ";
                finishText = Find<Button>( form, "btnLogIn" ).Enabled.ToString();
                form.Close();
            };
            Answer( Menu( "mnuFile" ).DropDownItems[ 0 ].PerformClick, blank );
            Assert.Equal( "False", finishText );
        }

        [Fact]
        public void CreatingAgainOffersToDropAndRecreateTheDatabase() {
            Create( "sa", "pw" );
            List<string> captions = Create( "sa", "pw", DialogResult.No );
            Assert.StartsWith( "Delete Existing", captions.Last() );
            Assert.False( createText.EndsWith( "created!" ) );

            captions = Create( "sa", "pw", DialogResult.Yes, DialogResult.OK );
            Assert.StartsWith( "Deleted Existing", captions.Last() );
            Assert.EndsWith( "created!", createText );
            // Dropping deletes the folder with its log, so one CREATE TABLE left shows a fresh
            // log: a log with one match splits into two pieces, leaving one after Skip(1).
            Assert.Single( Log().Split( new[] { "CREATE TABLE" }, StringSplitOptions.None ).Skip( 1 ) );
        }

        [Fact]
        public void MissingScriptOffersToLocateIt() {
            // With the current directory at Folder the script is expected not to be found; No to
            // Locate SQL Script? still leaves the database created.
            Environment.CurrentDirectory = Folder;
            Assert.Equal( "Locate SQL Script?", Create( "sa", "pw", DialogResult.No ).Last() );
            Assert.Single( Databases() );
        }
    }
}
