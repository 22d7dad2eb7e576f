// Stand-in for WMI's Win32_Service objects: only the members that ServerConfigurator calls. The
// start mode is kept with the service's status in ServiceStore.
using System;
using System.Text.RegularExpressions;

namespace System.Management {
    public class ManagementPath {
        public ManagementPath( string path ) {
            Path = path;
        }

        public string Path { get; set; }
    }

    // WMI's error: thrown, as on Windows, when the object that a path names does not exist or a
    // method call fails.
    public class ManagementException : SystemException {
        public ManagementException( string message ) : base( message ) {
        }
    }

    public class ManagementObject {
        private readonly string serviceName;

        // Takes a path of the form Win32_Service.Name='X'.
        public ManagementObject( ManagementPath path ) {
            serviceName = Regex.Match( path.Path, @"^Win32_Service\.Name='([^']*)'$" ).Groups[ 1 ].Value;
        }

        // Throws ManagementException for a service that is not installed.
        public object this[ string propertyName ] {
            get {
                return propertyName == "StartMode" ? Record()[ 1 ] : null;
            }
        }

        public object InvokeMethod( string methodName, object[] args ) {
            string[] record = Record();
            if ( methodName != "ChangeStartMode" )
                throw new ManagementException( "Invalid method" );
            ServiceStore.Write( serviceName, record[ 0 ], ( string ) args[ 0 ] );
            return 0u;
        }

        private string[] Record() {
            string[] record = ServiceStore.Read( serviceName );
            if ( record == null )
                throw new ManagementException( "Not found" );
            return record;
        }
    }
}
