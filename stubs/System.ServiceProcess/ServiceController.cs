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

        public void Start() {
            ServiceStore.Write( ServiceName, ServiceControllerStatus.Running.ToString(), Record()[ 1 ] );
        }

        public void Stop() {
            ServiceStore.Write( ServiceName, ServiceControllerStatus.Stopped.ToString(), Record()[ 1 ] );
        }

        public void WaitForStatus( ServiceControllerStatus desiredStatus ) {
            while ( Status != desiredStatus )
                Thread.Sleep( 250 );
        }

        private string[] Record() {
            string[] record = ServiceStore.Read( ServiceName );
            if ( record == null )
                throw new InvalidOperationException( "Service " + ServiceName + " was not found on computer '.'." );
            return record;
        }
    }
}
