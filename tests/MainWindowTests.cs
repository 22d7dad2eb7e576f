using System.IO;
using System.Windows.Forms;
using Xunit;

namespace ServerConfigurator.Tests {
    public class MainWindowTests : Ui {
        [Fact]
        public void StartWritesMissingSettingsAndShowsStoppedService() {
            Assert.Empty( Open( "Stopped" ) );
            Assert.True( File.Exists( SettingsFile ) );
            Assert.EndsWith( "Stopped", Find<GroupBox>( "grpService" ).Text );
            Assert.True( Find<GroupBox>( "grpServer" ).Enabled );
        }

        [Fact]
        public void HelpAboutShowsAboutBox() {
            Open( "Stopped" );
            Assert.Equal( new[] { "About" }, Answer( Menu( "mnuHelpAbout" ).PerformClick, DialogResult.OK ) );
        }
    }
}
