#!/usr/bin/env bash
# The README's test command: builds everything, starts the stand-in server and runs all tests against it.
set -uo pipefail
cd "$(dirname "$0")/.."
. stubs/env.sh
bash stubs/server.sh || exit 1
trap 'bash stubs/server.sh stop >/dev/null' EXIT
out=$(mktemp)
dotnet test tests/NextdoorKid.Tests/NextdoorKid.Tests.csproj --nologo 2>&1 | tee "$out"
rc=${PIPESTATUS[0]}
# One plain closing line: "N passed, N failed".
sed -nE 's/.*Failed: *([0-9]+), Passed: *([0-9]+).*/tests: \2 passed, \1 failed/p' "$out" | tail -1
rm -f "$out"
exit "$rc"
