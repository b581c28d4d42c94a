#!/usr/bin/env bash
# Builds, starts the SQL Server stand-in (on a fresh database) and the site on ports of their own, runs the tests
# in tests/ against it, stops what it started, and prints a last line "N passed, N failed".
set -uo pipefail
ROOT=$(cd "$(dirname "$0")" && pwd)
cd "$ROOT"
./build.sh || { echo "0 passed, 1 failed"; exit 1; }
export RUN=$(mktemp -d) PORT=${TEST_PORT:-18080} FCGI_PORT=19080 DB_PORT=24330 RS_PORT=24380 NO_BUILD=1
export DATA=$RUN/data SITE_URL=http://127.0.0.1:$PORT SITE_ROOT=$ROOT/src
./start.sh > "$RUN/start.log" 2>&1 &
site=$!
for _ in $(seq 1 120); do grep -q "Site running" "$RUN/start.log" && break; kill -0 $site 2>/dev/null || break; sleep 1; done
if ! grep -q "Site running" "$RUN/start.log"; then cat "$RUN"/*.log; kill $site 2>/dev/null; echo "0 passed, 1 failed"; exit 1; fi
dotnet test tests -nologo 2>&1 | tee "$RUN/test.log"
kill $site; wait $site 2>/dev/null
summary=$(grep -Eo "Failed: +[0-9]+, Passed: +[0-9]+" "$RUN/test.log" | tail -1)
failed=$(echo "$summary" | grep -Eo "Failed: +[0-9]+" | grep -Eo "[0-9]+"); passed=$(echo "$summary" | grep -Eo "Passed: +[0-9]+" | grep -Eo "[0-9]+")
[ -n "$summary" ] || { failed=1; passed=0; }
echo "$passed passed, $failed failed"
[ "$failed" = 0 ]
