#!/usr/bin/env bash
# Starts the site: the SQL Server stand-in, the ASP.NET host (fastcgi-mono-server4) and nginx, all on 127.0.0.1,
# with their configuration, pids and logs in the run folder. Prints the site's URL; Ctrl-C stops what it started.
# Ports and folders may be set in the environment (test.sh does).
set -euo pipefail
ROOT=$(cd "$(dirname "$0")" && pwd)
PORT=${PORT:-8080} FCGI_PORT=${FCGI_PORT:-9080} DB_PORT=${DB_PORT:-14330} RS_PORT=${RS_PORT:-14380}
RUN=${RUN:-$ROOT/run} DATA=${DATA:-$ROOT/data}
cd "$ROOT"
[ -n "${NO_BUILD:-}" ] || ./build.sh
mkdir -p "$RUN" "$DATA" src/Temp src/Template src/Tempdb
chmod 755 "$RUN"  # nginx workers keep large request bodies in temp folders inside it
sed -e "s#@RUN@#$RUN#g; s#@ROOT@#$ROOT#g; s#@PORT@#$PORT#g; s#@FCGI_PORT@#$FCGI_PORT#g; s#@RS_PORT@#$RS_PORT#g" conf/nginx.conf > "$RUN/nginx.conf"
pids=()
stop() { trap - EXIT INT TERM; for p in "${pids[@]}"; do kill "$p" 2>/dev/null || true; done; wait 2>/dev/null || true; }
trap stop EXIT INT TERM
wait_port() { for _ in $(seq 1 150); do (exec 3<>/dev/tcp/127.0.0.1/$1) 2>/dev/null && return 0; sleep 0.2; done; echo "port $1 did not open" >&2; return 1; }
mono stubs/SqlServer/bin/SqlServer.exe --port "$DB_PORT" --http-port "$RS_PORT" --user valid49 --password valid49-local --db Valid49 \
    --data "$DATA" --schema src/App_Data/Database.sql --reports src/pReport/Rpt > "$RUN/sqlserver.log" 2>&1 &
pids+=($!)
mkdir -p "$RUN/tmp"  # the host compiles the markup under TMPDIR: one folder a run, so that two runs don't share it
DB_SERVER="127.0.0.1,$DB_PORT" TMPDIR="$RUN/tmp" fastcgi-mono-server4 /applications=/:"$ROOT/src" /socket=tcp:127.0.0.1:"$FCGI_PORT" \
    /logfile="$RUN/fastcgi.log" /loglevels=Standard > "$RUN/fastcgi.out" 2>&1 &
pids+=($!)
nginx -c "$RUN/nginx.conf" -p "$RUN" > "$RUN/nginx.out" 2>&1 &
pids+=($!)
wait_port "$DB_PORT"; wait_port "$FCGI_PORT"; wait_port "$PORT"
echo "Site running at http://127.0.0.1:$PORT/ (Ctrl-C stops it)"
wait -n "${pids[@]}" || true
