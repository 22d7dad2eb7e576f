#!/usr/bin/env bash
# Builds ServerConfigurator and starts it under Mono with its stand-ins (see README.md). Their
# state is kept under run/ in this folder, so it lasts from one start to the next.
set -e
cd "$(dirname "$0")"
dotnet build src/ServerConfigurator.csproj
dotnet build stubs/SqlServer/SqlServerStandIn.csproj
export MONO_IOMAP=all SQL_BROWSER_ADDRESS=127.0.0.1
export SERVICES_DIR="$PWD/run/services" REGISTRY_DIR="$PWD/run/registry" SQLSERVER_DATA="$PWD/run/data"
mkdir -p "$SERVICES_DIR"
# The services that the main window's designer code names: installed, stopped and Manual.
for service in $(sed -n 's/.*ServiceName = "\(.*\)";/\1/p' src/frmMain.cs); do
    [ -e "$SERVICES_DIR/$service" ] || printf 'Stopped\nManual\n' > "$SERVICES_DIR/$service"
done
instances="$REGISTRY_DIR/SOFTWARE/Microsoft/Microsoft SQL Server"
if [ ! -e "$instances/InstalledInstances" ]; then
    mkdir -p "$instances"
    printf 'SQLEXPRESS\0REPORTING\0\0' > "$instances/InstalledInstances"
fi
mono stubs/SqlServer/bin/Debug/net48/SqlServerStandIn.exe sa 'StandIn#1' &
trap 'kill $!' EXIT
cd src/bin/Debug/net48
if [ -n "$DISPLAY" ]; then mono ServerConfigurator.exe; else xvfb-run -a mono ServerConfigurator.exe; fi
