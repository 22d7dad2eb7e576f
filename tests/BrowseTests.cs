using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace ServerConfigurator.Tests {
    public class BrowseTests : Ui {
        private string[] Browse() {
            var servers = Find<ComboBox>( "cboServers" );
            servers.DroppedDown = true;
            servers.DroppedDown = false;
            return servers.Items.Cast<string>().ToArray();
        }

        /// <summary>
        /// Values are multi-strings: names split by a NUL and ended by a double NUL, so
        /// "SQLEXPRESS\0REPORTING\0\0" holds two names.
        /// </summary>
        private void StoreInstances( string key, string value ) {
            string folder = Path.Combine( Folder, "registry", key, "Microsoft", "Microsoft SQL Server" );
            Directory.CreateDirectory( folder );
            File.WriteAllText( Path.Combine( folder, "InstalledInstances" ), value );
        }

        [Fact]
        public void BrowseListsInstalledAndNetworkInstancesOnce() {
            StoreInstances( "SOFTWARE", "SQLEXPRESS\0REPORTING\0\0" );
            StoreInstances( "SOFTWARE/WOW6432Node", "SQLEXPRESS\0\0" );
            StartSqlServer();
            Open( "Stopped", "Running" );
            string machine = Environment.MachineName + @"\";
            string[] expected = { machine + "REPORTING", machine + "SQLEXPRESS", @"127.0.0.1\SQLEXPRESS" };
            Assert.Equal( expected.OrderBy( name => name ), Browse().OrderBy( name => name ) );
            Browse();
            Assert.Equal( expected.OrderBy( name => name ), Browse().OrderBy( name => name ) );
        }

        [Fact]
        public void BrowseWithEmptyOrNoInstalledInstancesShowsTheNetworkOnly() {
            StoreInstances( "SOFTWARE", "" );
            StartSqlServer();
            Open( "Stopped", "Running" );
            Assert.Equal( new[] { @"127.0.0.1\SQLEXPRESS" }, Browse() );
            // With the registry folder gone, a missing key must act like an empty value.
            Directory.Delete( Path.Combine( Folder, "registry" ), true );
            Browse();
            Assert.Equal( new[] { @"127.0.0.1\SQLEXPRESS" }, Browse() );
        }
    }
}
