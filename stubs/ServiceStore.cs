// Stand-in for the Windows service manager's records, shared by the System.ServiceProcess and
// System.Management stand-ins and the SQL Server stand-in. Each installed service is one file in
// the folder named by SERVICES_DIR, holding two lines: its status and its start mode.
using System;
using System.IO;

internal static class ServiceStore {
    public static string Folder {
        get {
            string dir = Environment.GetEnvironmentVariable( "SERVICES_DIR" );
            return string.IsNullOrEmpty( dir ) ? Path.Combine( Path.GetTempPath(), "services" ) : dir;
        }
    }

    // Null when the service is not installed.
    public static string[] Read( string serviceName ) {
        string file = Path.Combine( Folder, serviceName ?? "" );
        return File.Exists( file ) ? File.ReadAllLines( file ) : null;
    }

    public static void Write( string serviceName, string status, string startMode ) {
        File.WriteAllLines( Path.Combine( Folder, serviceName ), new[] { status, startMode } );
    }
}
