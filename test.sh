#!/usr/bin/env bash
# Installs what ServerConfigurator needs (Mono, Xvfb), builds it with its stand-ins and runs the tests.
set -e
cd "$(dirname "$0")"
if ! dpkg -s mono-complete xvfb xauth >/dev/null 2>&1; then
    apt-get update
    DEBIAN_FRONTEND=noninteractive apt-get install -y mono-complete xvfb xauth
fi
dotnet build tests/ServerConfigurator.Tests.csproj
export MONO_IOMAP=all
xvfb-run -a mono "${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe" \
    tests/bin/Debug/net48/ServerConfigurator.Tests.dll -parallel none -noshadow
