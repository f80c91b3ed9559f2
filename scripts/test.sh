#!/bin/bash
# Builds ZensaZa and its tests, starts the services (scripts/services.sh) and runs every test.
# Prints the runner's output, then "N passed, N failed"; exits non-zero when a test fails.
set -o pipefail
cd "$(dirname "$0")/.."
bash scripts/services.sh || exit 1
RUN=${ZENSAZA_RUN:-/var/tmp/zensaza}
exec 9>"$RUN/test.lock"; flock 9   # one test run at a time: tests share the machine's zensaZa folder
dotnet build tests/ZensaZa.Tests -nologo -v q -clp:NoSummary || exit 1
RUNNER=${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe
cd tests/ZensaZa.Tests/bin/Debug/net48
DISPLAY=:99 MONO_IOMAP=all LANG=fr_CH.UTF-8 mono "$RUNNER" ZensaZa.Tests.exe -noshadow -parallel none "$@" 2>&1 | tee "$RUN/test.log"
status=$?
total=$(sed -n 's/.*Total: \([0-9]*\), Errors: \([0-9]*\), Failed: \([0-9]*\), Skipped: \([0-9]*\).*/\1 \2 \3 \4/p' "$RUN/test.log" | tail -1)
set -- $total
if [ -z "$1" ]; then echo "0 passed, 1 failed"; exit 1; fi
echo "$(( $1 - $2 - $3 - $4 )) passed, $(( $2 + $3 )) failed"
exit $status
