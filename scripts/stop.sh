#!/bin/bash
# Stops the web server that scripts/start.sh started (the database keeps running).
run=$(cd "$(dirname "$0")/.." && pwd)/.run
[ -f "$run/nginx.pid" ] && nginx -p "$run" -c "$run/nginx.conf" -s stop
[ -f "$run/fastcgi.pid" ] && kill "$(cat "$run/fastcgi.pid")" 2>/dev/null
rm -f "$run/fastcgi.pid"
exit 0
