#!/bin/bash
# Builds the program and the tests, then runs the tests with Mono under Xvfb.
set -e
root=$(cd "$(dirname "$0")/../.." && pwd)
mkdir -p "$root/stubs/lib"
gcc -shared -fPIC -o "$root/stubs/lib/libshell32.so" "$root/stubs/shell32.c"
dotnet build "$root/tests/Notify2.Tests/Notify2.Tests.csproj" -nologo -v q
runner=$(ls -d ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net452)
export LD_LIBRARY_PATH=$root/stubs/lib TEMP=${TEMP:-/tmp}
cd "$root/tests/Notify2.Tests/bin/Debug/net48"
xvfb-run -a -s "-screen 0 1024x768x24" mono "$runner/xunit.console.exe" Notify2.Tests.dll
