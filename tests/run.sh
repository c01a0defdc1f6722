#!/usr/bin/env bash
# Builds everything (NetworkAPI.slnx) and runs the tests under Mono, on a virtual display when
# none is set. Ends with a line "N passed, N failed"; exits non-zero on any failure.
set -u
cd "$(dirname "$0")/.."
dotnet build NetworkAPI.slnx -nologo -v q || exit 1
if [ -z "${DISPLAY:-}" ]; then
    export DISPLAY=:97
    Xvfb "$DISPLAY" -screen 0 1280x1024x24 >/dev/null 2>&1 &
    xvfb=$!
    trap 'kill $xvfb' EXIT
    sleep 2
fi
runner=$(ls ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe)
mono "$runner" tests/bin/Debug/net48/Tests.exe -parallel none -noshadow -xml tests/results.xml
rc=$?
total=$(grep -o 'total="[0-9]*"' tests/results.xml | head -1 | grep -o '[0-9]*')
failed=$(grep -o 'failed="[0-9]*"' tests/results.xml | head -1 | grep -o '[0-9]*')
errors=$(grep -o 'errors="[0-9]*"' tests/results.xml | head -1 | grep -o '[0-9]*')
echo "$((total - failed)) passed, $((failed + errors)) failed"
exit $rc
