// Stand-in for SQL Server and its Browser service, on 127.0.0.1 only, so that ServerConfigurator's
// own code runs through the real System.Data.SqlClient. It speaks enough TDS for one SQL login
// (no encryption, no Windows login) and plain SQL batches: CREATE DATABASE, DROP DATABASE and use
// act on folders under the data folder; every other batch is appended to the log of the session's
// current database. The Browser part answers SSRP on UDP 1434 while the SQLBrowser service in
// ServiceStore is Running, and names its server by the loopback address it listens on: Mono
// resolves the machine's own name to an outside interface, where no traffic may go.
//   usage: SqlServerStandIn.exe LOGIN PASSWORD
//   settings: SQLSERVER_PORT (1433; 0 takes a free port), SQLSERVER_DATA (folder "data"),
//             SQLSERVER_INSTANCE (SQLEXPRESS)
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

internal static class Program {
    private static string login, password, dataFolder, instance;
    private static int port;
    private static readonly object logLock = new object();

    private static int Main( string[] args ) {
        if ( args.Length != 2 ) {
            Console.Error.WriteLine( "usage: SqlServerStandIn.exe LOGIN PASSWORD" );
            return 2;
        }
        login = args[ 0 ];
        password = args[ 1 ];
        dataFolder = Setting( "SQLSERVER_DATA", "data" );
        instance = Setting( "SQLSERVER_INSTANCE", "SQLEXPRESS" );
        Directory.CreateDirectory( Path.Combine( dataFolder, "master" ) );
        var listener = new TcpListener( IPAddress.Loopback, int.Parse( Setting( "SQLSERVER_PORT", "1433" ) ) );
        listener.Start();
        port = ( ( IPEndPoint ) listener.LocalEndpoint ).Port;
        new Thread( Browser ) { IsBackground = true }.Start();
        Console.WriteLine( "SQL Server stand-in on 127.0.0.1," + port );
        while ( true ) {
            TcpClient client = listener.AcceptTcpClient();
            new Thread( () => Serve( client ) ) { IsBackground = true }.Start();
        }
    }

    private static string Setting( string name, string defaultValue ) {
        string value = Environment.GetEnvironmentVariable( name );
        return string.IsNullOrEmpty( value ) ? defaultValue : value;
    }

    #region SQL Server Browser (SSRP)
    private static void Browser() {
        UdpClient udp;
        try {
            udp = new UdpClient( new IPEndPoint( IPAddress.Loopback, 1434 ) );
        } catch ( SocketException ex ) {
            Console.Error.WriteLine( "SQL Browser not started: " + ex.Message );
            return;
        }
        while ( true ) {
            var from = new IPEndPoint( IPAddress.Any, 0 );
            byte[] request = udp.Receive( ref from );
            string[] service = ServiceStore.Read( "SQLBrowser" );
            if ( service == null || service[ 0 ] != "Running" || request.Length == 0 ) continue;
            // 2 and 3 ask for every instance, 4 for the one named after it.
            bool wanted = request[ 0 ] == 2 || request[ 0 ] == 3
                          || request[ 0 ] == 4 && string.Equals( Encoding.ASCII.GetString( request, 1, request.Length - 1 ).TrimEnd( '\0' ), instance, StringComparison.OrdinalIgnoreCase );
            if ( !wanted ) continue;
            byte[] data = Encoding.ASCII.GetBytes( "ServerName;127.0.0.1;InstanceName;" + instance + ";IsClustered;No;Version;15.0.2000.5;tcp;" + port + ";;" );
            var answer = new byte[ data.Length + 3 ];
            answer[ 0 ] = 5;
            answer[ 1 ] = ( byte ) data.Length;
            answer[ 2 ] = ( byte ) ( data.Length >> 8 );
            data.CopyTo( answer, 3 );
            udp.Send( answer, answer.Length, from );
        }
    }
    #endregion

    #region TDS
    private static void Serve( TcpClient client ) {
        string database = "master";
        try {
            using ( client )
            using ( NetworkStream stream = client.GetStream() ) {
                byte type;
                byte[] message;
                while ( ( message = ReadMessage( stream, out type ) ) != null ) {
                    var reply = new MemoryStream();
                    if ( type == 0x12 ) {
                        // Pre-login: version 15.0.2000, encryption not supported, instance ok.
                        reply.Write( new byte[] { 0, 0, 16, 0, 6, 1, 0, 22, 0, 1, 2, 0, 23, 0, 1, 0xFF, 15, 0, 0x07, 0xD0, 0, 0, 2, 0 }, 0, 24 );
                    } else if ( type == 0x10 ) {
                        if ( !Login( message, reply ) ) {
                            Send( stream, reply );
                            return;
                        }
                    } else if ( type == 0x01 ) {
                        // Skip the ALL_HEADERS block; the rest is the batch text.
                        int headers = BitConverter.ToInt32( message, 0 );
                        database = Batch( Encoding.Unicode.GetString( message, headers, message.Length - headers ), database, reply );
                    } else {
                        Done( reply, type == 0x06 ? 0x20 : 0 );
                    }
                    Send( stream, reply );
                }
            }
        } catch ( IOException ) {
        }
    }

    private static bool Login( byte[] message, MemoryStream reply ) {
        string user = LoginString( message, 40, false );
        bool integrated = ( message[ 25 ] & 0x80 ) != 0;
        if ( integrated ) {
            Error( reply, 18452, 14, "Login failed. The login is from an untrusted domain and cannot be used with Windows authentication." );
            return false;
        }
        // The login name is compared exactly, case included, unlike SQL Server under a
        // case-insensitive server collation, where sa and SA name the same login.
        if ( user != login || LoginString( message, 44, true ) != password ) {
            Error( reply, 18456, 14, "Login failed for user '" + user + "'." );
            return false;
        }
        // Every session starts in master, whatever database the LOGIN7 message names, unlike SQL
        // Server, which switches to that database.
        EnvChange( reply, 1, "master", "" );
        // Collation: LCID 0x0409, case insensitive, sort id 52.
        reply.Write( new byte[] { 0xE3, 8, 0, 7, 5, 0x09, 0x04, 0xD0, 0, 0x34, 0 }, 0, 11 );
        byte[] name = Encoding.Unicode.GetBytes( "SQL Server stand-in" );
        var ack = new MemoryStream();
        ack.Write( new byte[] { 1, 0x74, 0, 0, 4, ( byte ) ( name.Length / 2 ) }, 0, 6 );
        ack.Write( name, 0, name.Length );
        ack.Write( new byte[] { 15, 0, 0x07, 0xD0 }, 0, 4 );
        Token( reply, 0xAD, ack.ToArray() );
        Done( reply, 0 );
        return true;
    }

    // LOGIN7 keeps each string as an offset and a length in characters; the password is
    // obfuscated by swapping the halves of each byte and XOR with 0xA5.
    private static string LoginString( byte[] message, int field, bool obfuscated ) {
        int offset = BitConverter.ToUInt16( message, field );
        var bytes = new byte[ BitConverter.ToUInt16( message, field + 2 ) * 2 ];
        Array.Copy( message, offset, bytes, 0, bytes.Length );
        for ( int i = 0; obfuscated && i < bytes.Length; i++ ) {
            int b = bytes[ i ] ^ 0xA5;
            bytes[ i ] = ( byte ) ( ( b >> 4 ) | ( b << 4 ) );
        }
        return Encoding.Unicode.GetString( bytes );
    }

    private static string Batch( string sql, string database, MemoryStream reply ) {
        // Only a batch that is exactly one CREATE DATABASE, DROP DATABASE or use statement is
        // acted on; SQL Server would also run "CREATE DATABASE x; USE x" or a CREATE DATABASE with
        // file options, which here fail the match and only go to the log.
        Match command = Regex.Match( sql, @"^\s*(CREATE\s+DATABASE|DROP\s+DATABASE|use)\s+\[?([^\]\s;]+)\]?\s*;?\s*$", RegexOptions.IgnoreCase );
        string verb = command.Groups[ 1 ].Value.ToUpperInvariant(), name = command.Groups[ 2 ].Value;
        string folder = Path.Combine( dataFolder, name );
        lock ( logLock ) {
            if ( verb.StartsWith( "CREATE" ) ) {
                if ( Directory.Exists( folder ) )
                    return Error( reply, 1801, 16, "Database '" + name + "' already exists. Choose a different database name.", database );
                Directory.CreateDirectory( folder );
            } else if ( verb.StartsWith( "DROP" ) ) {
                if ( !Directory.Exists( folder ) )
                    return Error( reply, 3701, 16, "Cannot drop the database '" + name + "', because it does not exist or you do not have permission.", database );
                Directory.Delete( folder, true );
            } else if ( verb == "USE" ) {
                if ( !Directory.Exists( folder ) )
                    return Error( reply, 911, 16, "Database '" + name + "' does not exist. Make sure that the name is entered correctly.", database );
                EnvChange( reply, 1, name, database );
                database = name;
            } else {
                // Nothing here is executed and no result set or row count comes back, so
                // SqlCommand.ExecuteNonQuery gives -1 even for an INSERT that SQL Server would
                // count.
                File.AppendAllText( Path.Combine( dataFolder, database, "log.sql" ), sql.Trim() + Environment.NewLine + "GO" + Environment.NewLine );
            }
        }
        Done( reply, 0 );
        return database;
    }

    private static string Error( MemoryStream reply, int number, byte severity, string text, string database = null ) {
        var error = new MemoryStream();
        error.Write( BitConverter.GetBytes( number ), 0, 4 );
        error.WriteByte( 1 );
        error.WriteByte( severity );
        error.Write( BitConverter.GetBytes( ( ushort ) text.Length ), 0, 2 );
        WriteUnicode( error, text );
        error.WriteByte( 0 );
        error.WriteByte( 0 );
        error.Write( BitConverter.GetBytes( 1 ), 0, 4 );
        Token( reply, 0xAA, error.ToArray() );
        Done( reply, 2 );
        return database;
    }

    private static void EnvChange( MemoryStream reply, byte type, string newValue, string oldValue ) {
        var change = new MemoryStream();
        change.WriteByte( type );
        change.WriteByte( ( byte ) newValue.Length );
        WriteUnicode( change, newValue );
        change.WriteByte( ( byte ) oldValue.Length );
        WriteUnicode( change, oldValue );
        Token( reply, 0xE3, change.ToArray() );
    }

    private static void Done( MemoryStream reply, int status ) {
        reply.WriteByte( 0xFD );
        reply.Write( BitConverter.GetBytes( ( ushort ) status ), 0, 2 );
        reply.Write( new byte[ 10 ], 0, 10 );
    }

    private static void Token( MemoryStream reply, byte token, byte[] body ) {
        reply.WriteByte( token );
        reply.Write( BitConverter.GetBytes( ( ushort ) body.Length ), 0, 2 );
        reply.Write( body, 0, body.Length );
    }

    private static void WriteUnicode( Stream stream, string text ) {
        byte[] bytes = Encoding.Unicode.GetBytes( text );
        stream.Write( bytes, 0, bytes.Length );
    }

    // A message is one or more packets, the last one marked end of message; null at end of stream.
    private static byte[] ReadMessage( Stream stream, out byte type ) {
        var message = new MemoryStream();
        var header = new byte[ 8 ];
        type = 0;
        do {
            if ( !ReadFully( stream, header, 8 ) ) return null;
            type = header[ 0 ];
            var body = new byte[ ( header[ 2 ] << 8 | header[ 3 ] ) - 8 ];
            if ( !ReadFully( stream, body, body.Length ) ) return null;
            message.Write( body, 0, body.Length );
        } while ( ( header[ 1 ] & 1 ) == 0 );
        return message.ToArray();
    }

    private static bool ReadFully( Stream stream, byte[] buffer, int count ) {
        for ( int read = 0, n; read < count; read += n )
            if ( ( n = stream.Read( buffer, read, count - read ) ) == 0 ) return false;
        return true;
    }

    // Sends the reply as tabular result packets of at most 4096 bytes.
    private static void Send( Stream stream, MemoryStream reply ) {
        byte[] data = reply.ToArray();
        int offset = 0;
        byte id = 1;
        do {
            int size = Math.Min( 4088, data.Length - offset );
            bool last = offset + size == data.Length;
            stream.Write( new byte[] { 4, ( byte ) ( last ? 1 : 0 ), ( byte ) ( ( size + 8 ) >> 8 ), ( byte ) ( size + 8 ), 0, 0x33, id++, 0 }, 0, 8 );
            stream.Write( data, offset, size );
            offset += size;
        } while ( offset < data.Length );
    }
    #endregion
}
