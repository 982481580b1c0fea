#!/bin/bash
# Stops the web server and the fax agent that scripts/start.sh started (the database keeps running).
run=$(cd "$(dirname "$0")/.." && pwd)/.run
[ -f "$run/nginx.pid" ] && nginx -p "$run" -c "$run/nginx.conf" -s stop
if [ -f "$run/fastcgi.pid" ]; then
  pid=$(cat "$run/fastcgi.pid"); kill "$pid" 2>/dev/null
  # Wait until it has let go of its port, so that a start right after finds the port free.
  for i in $(seq 50); do kill -0 "$pid" 2>/dev/null || break; sleep 0.2; done
fi
rm -f "$run/fastcgi.pid"
if [ -f "$run/faxagent.pid" ]; then
  pid=$(cat "$run/faxagent.pid"); kill "$pid" 2>/dev/null
  for i in $(seq 50); do kill -0 "$pid" 2>/dev/null || break; sleep 0.2; done
fi
rm -f "$run/faxagent.pid"
exit 0
