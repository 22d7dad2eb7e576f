// Stand-in for the Windows service manager's ServiceController: only the members that
// ServerConfigurator calls. The state of each service lasts between runs in ServiceStore.
using System;
using System.ComponentModel;
using System.Threading;

namespace System.ServiceProcess {
    public enum ServiceControllerStatus {
        Stopped = 1,
        StartPending = 2,
        StopPending = 3,
        Running = 4,
        ContinuePending = 5,
        PausePending = 6,
        Paused = 7
    }

    public class ServiceController : Component {
        public string ServiceName { get; set; }

        // Throws InvalidOperationException for a service that is not installed, as on Windows.
        public ServiceControllerStatus Status {
            get {
                return ( ServiceControllerStatus ) Enum.Parse( typeof( ServiceControllerStatus ), Record()[ 0 ] );
            }
        }

        // The status is read afresh each time, so there is nothing cached to refresh.
        public void Refresh() {
        }

        // Starting a running service or stopping a stopped one throws, as on Windows.
        public void Start() {
            Change( ServiceControllerStatus.Running, "start" );
        }

        public void Stop() {
            Change( ServiceControllerStatus.Stopped, "stop" );
        }

        public void WaitForStatus( ServiceControllerStatus desiredStatus ) {
            while ( Status != desiredStatus )
                Thread.Sleep( 250 );
        }

        private void Change( ServiceControllerStatus status, string verb ) {
            string[] record = Record();
            if ( record[ 0 ] == status.ToString() )
                throw new InvalidOperationException( "Cannot " + verb + " service " + ServiceName + " on computer '.': it is already " + record[ 0 ] + "." );
            ServiceStore.Write( ServiceName, status.ToString(), record[ 1 ] );
        }

        private string[] Record() {
            string[] record = ServiceStore.Read( ServiceName );
            if ( record == null )
                throw new InvalidOperationException( "Service " + ServiceName + " was not found on computer '.'." );
            return record;
        }
    }
}
