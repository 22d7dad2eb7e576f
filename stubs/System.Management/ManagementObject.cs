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

    public class ManagementObject {
        private readonly string serviceName;

        // Takes a path of the form Win32_Service.Name='X'.
        public ManagementObject( ManagementPath path ) {
            serviceName = Regex.Match( path.Path, @"^Win32_Service\.Name='([^']*)'$" ).Groups[ 1 ].Value;
        }

        // Gives null for a service that is not installed.
        public object this[ string propertyName ] {
            get {
                string[] record = ServiceStore.Read( serviceName );
                return record != null && propertyName == "StartMode" ? record[ 1 ] : null;
            }
        }

        public object InvokeMethod( string methodName, object[] args ) {
            string[] record = ServiceStore.Read( serviceName );
            if ( methodName != "ChangeStartMode" || record == null )
                throw new InvalidOperationException( "Not found" );
            ServiceStore.Write( serviceName, record[ 0 ], ( string ) args[ 0 ] );
            return 0u;
        }
    }
}
