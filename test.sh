#!/usr/bin/env bash
# Restores and builds everything, then runs the tests under Mono inside Xvfb; exits non-zero when anything fails.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build examples/Start/Start.csproj
dotnet build tests/CS_Trimming_steel_Net_m036.Tests/CS_Trimming_steel_Net_m036.Tests.csproj
packages=$(dotnet nuget locals global-packages --list | sed 's/^global-packages: //')
MONO_IOMAP=all xvfb-run -a mono "$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" \
    tests/CS_Trimming_steel_Net_m036.Tests/bin/Debug/net48/CS_Trimming_steel_Net_m036.Tests.dll "$@"
