#!/bin/bash
# Starts the program on 127.0.0.1: PostgreSQL (schema and seed applied to an empty database), the
# fax agent (001's WelsaRixFaxAgent.exe on its stand-in board, whose telephone line is the folder
# .run/faxline), and fastcgi-mono-server4 behind nginx serving the portal. Build first (dotnet build).
# FXC3_RESET=1 recreates the database from FXC3/Sql (the tests do this).
set -e
root=$(cd "$(dirname "$0")/.." && pwd)
run=$root/.run; mkdir -p "$run"
PORTAL_PORT=${PORTAL_PORT:-8080}; FASTCGI_PORT=${FASTCGI_PORT:-9000}
# Stop what an earlier start left.
"$root/scripts/stop.sh" >/dev/null 2>&1 || true

# Database: Debian's cluster; role, database and schema are made when missing.
pg_ctlcluster 15 main start 2>/dev/null || true
for i in $(seq 30); do su postgres -c "psql -qAtc 'select 1'" >/dev/null 2>&1 && break; sleep 1; done
psql_su() { su postgres -c "psql -v ON_ERROR_STOP=1 -qAt $*"; }
[ "$(psql_su "-c \"select 1 from pg_roles where rolname='fxc3'\"")" = 1 ] || psql_su "-c \"create role fxc3 login password 'fxc3'\""
if [ "$FXC3_RESET" = 1 ]; then psql_su "-c 'drop database if exists fxc3 with (force)'"; fi
if [ "$(psql_su "-c \"select 1 from pg_database where datname='fxc3'\"")" != 1 ]; then
  psql_su "-c 'create database fxc3 owner fxc3'"
  for f in "$root"/FXC3/Sql/*.sql; do PGOPTIONS="-c client_min_messages=warning" PGPASSWORD=fxc3 psql -v ON_ERROR_STOP=1 -q -h 127.0.0.1 -U fxc3 -d fxc3 -f "$f" >/dev/null; done
fi

export MONO_IOMAP=all
# Fax agent: it registers itself and its ports, then serves net.tcp://127.0.0.1:2373/ (FAXAGENT=off:
# not started, so that sent messages stay in the queue).
mkdir -p "$run/faxline"
if [ "$FAXAGENT" != off ]; then
  (cd "$root/001_WelsaRixFaxServer/Agent/bin/Debug/net48" && FAXBOARD_LINE="$run/faxline" exec nohup mono WelsaRixFaxAgent.exe) \
    > "$run/faxagent.log" 2>&1 < /dev/null &
  echo $! > "$run/faxagent.pid"
fi

# Web server: fastcgi-mono-server4 and nginx (the portal at /, the report sites at /reportwebAppAjax, /tblGrid, /tblGridByOwner, /top10).
apps="/:$root/002_SelreLio/src,/reportwebAppAjax:$root/003_reportwebAppAjax/src,/tblGrid:$root/004_defaulttblGridweb/src,/tblGridByOwner:$root/005_defaulttblGridwebbyOwner/src,/top10:$root/007_TheTop10web/src"
# One machine key for the portal and the report sites (the sites read the portal's sign-in), made once.
[ -f "$run/machineKey.config" ] || printf '<machineKey validationKey="%s" decryptionKey="%s" validation="SHA1" decryption="AES" />\n' \
  "$(openssl rand -hex 64)" "$(openssl rand -hex 32)" > "$run/machineKey.config"
for app in $(echo "$apps" | tr ',' '\n' | cut -d: -f2); do cp "$run/machineKey.config" "$app/"; done
# Windows time-zone names the portal asks for, linked to the IANA zones (Mono on Linux knows these only).
export TZDIR=${TZDIR:-$root/conf/zoneinfo}
nohup fastcgi-mono-server4 --applications="$apps" --socket=tcp:127.0.0.1:$FASTCGI_PORT \
  > "$run/fastcgi.log" 2>&1 &
echo $! > "$run/fastcgi.pid"
sed -e "s/PORTAL_PORT/$PORTAL_PORT/" -e "s/FASTCGI_PORT/$FASTCGI_PORT/" "$root/conf/nginx.conf" > "$run/nginx.conf"
nginx -p "$run" -c "$run/nginx.conf"

# Wait until the portal answers (the first request compiles the pages).
for i in $(seq 90); do [ "$(curl -s -o /dev/null -w "%{http_code}" "http://127.0.0.1:$PORTAL_PORT/Login.aspx")" != 502 ] && break; sleep 1; done
echo "Portal: http://127.0.0.1:$PORTAL_PORT/  (sign in as admin / admin)"
[ "$FAXAGENT" = off ] || echo "Fax agent: net.tcp://127.0.0.1:2373/WelsaRix/Services/FaxAgentWCF/  (log .run/faxagent.log)"
