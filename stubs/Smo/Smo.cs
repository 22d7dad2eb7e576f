// Replacement for SQL Server Management Objects (SMO): only the members that ServerConfigurator
// calls. Servers are found with the SQL Server Browser protocol (SSRP) and scripts run through
// System.Data.SqlClient.
using System;
using System.Data;
using System.Data.SqlClient;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.SqlServer.Management.Common;

namespace Microsoft.SqlServer.Management.Smo {
    public static class SmoApplication {
        private const int BrowserPort = 1434;
        private const byte ClientBroadcastEx = 0x02;
        private const byte ServerResponse = 0x05;

        // Asks the SQL Server Browsers at SQL_BROWSER_ADDRESS (the broadcast address by default)
        // for their instances and gathers the answers for a second.
        public static DataTable EnumAvailableSqlServers() {
            var table = new DataTable( "SqlServers" );
            table.Columns.Add( "Name", typeof( string ) );
            string address = Environment.GetEnvironmentVariable( "SQL_BROWSER_ADDRESS" );
            using ( var udp = new UdpClient() ) {
                udp.EnableBroadcast = true;
                udp.Client.ReceiveTimeout = 1000;
                udp.Send( new[] { ClientBroadcastEx }, 1, new IPEndPoint( IPAddress.Parse( string.IsNullOrEmpty( address ) ? "255.255.255.255" : address ), BrowserPort ) );
                DateTime end = DateTime.Now.AddSeconds( 1 );
                while ( DateTime.Now < end ) {
                    var from = new IPEndPoint( IPAddress.Any, 0 );
                    byte[] answer;
                    try {
                        answer = udp.Receive( ref from );
                    } catch ( SocketException ) {
                        break;
                    }
                    if ( answer.Length > 3 && answer[ 0 ] == ServerResponse )
                        AddInstances( table, Encoding.ASCII.GetString( answer, 3, answer.Length - 3 ) );
                }
            }
            return table;
        }

        // An answer lists instances as "ServerName;S;InstanceName;I;...;;", one after another.
        private static void AddInstances( DataTable table, string answer ) {
            foreach ( string instance in answer.Split( new[] { ";;" }, StringSplitOptions.RemoveEmptyEntries ) ) {
                string[] parts = instance.Split( ';' );
                string server = null, name = null;
                for ( int i = 0; i + 1 < parts.Length; i += 2 ) {
                    if ( parts[ i ] == "ServerName" ) server = parts[ i + 1 ];
                    if ( parts[ i ] == "InstanceName" ) name = parts[ i + 1 ];
                }
                if ( server != null )
                    table.Rows.Add( name == null || name == "MSSQLSERVER" ? server : server + @"\" + name );
            }
        }
    }

    public class Server {
        public Server( ServerConnection serverConnection ) {
            ConnectionContext = serverConnection;
        }

        public ServerConnection ConnectionContext { get; private set; }
    }
}

namespace Microsoft.SqlServer.Management.Common {
    public class ServerConnection {
        private readonly SqlConnection connection;

        public ServerConnection( SqlConnection sqlConnection ) {
            connection = sqlConnection;
        }

        // Runs the script batch by batch, split at lines that hold only GO, on the connection,
        // which is left open or closed as it was found.
        public int ExecuteNonQuery( string sqlCommand ) {
            bool wasClosed = connection.State == ConnectionState.Closed;
            int rows = 0;
            if ( wasClosed ) connection.Open();
            try {
                foreach ( string batch in Regex.Split( sqlCommand, @"^\s*GO\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase ) ) {
                    if ( batch.Trim().Length > 0 )
                        rows = new SqlCommand( batch, connection ).ExecuteNonQuery();
                }
            } finally {
                if ( wasClosed ) connection.Close();
            }
            return rows;
        }
    }
}
