#!/usr/bin/env bash
# Builds the program and its tests, then runs every test under Mono on a virtual display.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build tests/TapeLabels.Tests/TapeLabels.Tests.csproj -c Release -nologo -v q
packages=$(dotnet nuget locals global-packages --list | sed -n 's/^global-packages: //p')
# Options go to a fresh settings folder, not the user's; MONO_IOMAP lets the program's
# backslash paths work under Mono.
export MONO_IOMAP=all XDG_CONFIG_HOME="$(mktemp -d)"
log="$XDG_CONFIG_HOME/xunit.log"
status=0
xvfb-run -a mono "$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" \
    tests/TapeLabels.Tests/bin/Release/net48/TapeLabels.Tests.dll -noshadow | tee "$log" || status=$?
awk -F'[:,] *' '/Total:/ { print "tests: " $2 - $4 - $6 - $8 " passed, " $4 + $6 " failed, " $8 " skipped" }' "$log"
exit $status
