#!/bin/bash
# Builds everything, starts the program on a fresh database (scripts/start.sh with FXC3_RESET=1)
# and runs all tests. Ends with the line "N passed, N failed"; exits 1 when a test fails.
# The tests that act on queued messages run first without the fax agent (it would send them at
# once); then the program is started again with it for the fax agent's tests.
root=$(cd "$(dirname "$0")/.." && pwd); cd "$root" || exit 2
dotnet build WelsaRix.sln || exit 1
FXC3_RESET=1 FAXAGENT=off bash scripts/start.sh || exit 1
rm -rf .run/TestResults
dotnet test WelsaRix.sln --no-build --logger trx --results-directory .run/TestResults --filter "FullyQualifiedName!~FaxAgentTests"; rc=$?
bash scripts/start.sh || exit 1
dotnet test tests/Portal.Tests --no-build --logger trx --results-directory .run/TestResults --filter "FullyQualifiedName~FaxAgentTests" || rc=1
passed=0; failed=0
for f in .run/TestResults/*.trx; do
  [ -f "$f" ] || continue
  c=$(grep -o '<Counters [^>]*>' "$f")
  passed=$((passed + $(echo "$c" | sed -E 's/.* passed="([0-9]+)".*/\1/')))
  failed=$((failed + $(echo "$c" | sed -E 's/.* failed="([0-9]+)".*/\1/')))
done
echo "$passed passed, $failed failed" > .run/summary
cat .run/summary
[ $rc -eq 0 ] && [ $failed -eq 0 ] && [ $passed -gt 0 ]
