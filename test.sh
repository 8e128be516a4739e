#!/bin/bash
# Builds CalnoRix, its native stand-ins, the example and the tests, then runs the tests under Xvfb with Mono.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build examples/Example/Example.csproj -nologo -v q
dotnet build tests/CalnoRix.Tests/CalnoRix.Tests.csproj -nologo -v q
runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
xvfb-run -a -s "-screen 0 1024x768x24" mono "$runner" tests/CalnoRix.Tests/bin/Debug/net48/CalnoRix.Tests.dll -parallel none -noshadow "$@"
