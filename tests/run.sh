#!/usr/bin/env bash
# Builds everything and runs the tests under Mono, one at a time (game state is static).
set -euo pipefail
cd "$(dirname "$0")/.."
dotnet build tests/Tests.csproj -nologo -v q 2>&1 | grep -E "error|Error|Warn.*error" || true
dotnet build tests/Tests.csproj -nologo -v q >/dev/null
runner=$(find ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48 -name xunit.console.exe | head -1)
out=$(mktemp)
set +e
mono "$runner" tests/bin/Debug/Bowling.Tests.dll -parallel none "$@" | tee "$out"
code=${PIPESTATUS[0]}
set -e
summary=$(grep -E "Total: [0-9]+" "$out" | tail -1)
total=$(echo "$summary" | sed -E 's/.*Total: ([0-9]+).*/\1/')
failed=$(echo "$summary" | sed -E 's/.*Failed: ([0-9]+).*/\1/')
errors=$(echo "$summary" | sed -E 's/.*Errors: ([0-9]+).*/\1/')
skipped=$(echo "$summary" | sed -E 's/.*Skipped: ([0-9]+).*/\1/')
echo "$((total - failed - skipped)) passed, $((failed + errors)) failed"
exit "$code"
