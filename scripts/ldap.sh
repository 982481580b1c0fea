#!/bin/bash
# Starts a private OpenLDAP server (Debian's slapd) on 127.0.0.1 for the directory-sync pages:
# suffix dc=example,dc=test, loaded with the entries of an LDIF file (default: the tests' one).
# Usage: bash scripts/ldap.sh [port] [ldif]; bash scripts/ldap.sh stop [port]
root=$(cd "$(dirname "$0")/.." && pwd)
if [ "$1" = stop ]; then
  dir=$root/.run/ldap-${2:-3890}; [ -f "$dir/slapd.pid" ] && kill "$(cat "$dir/slapd.pid")" 2>/dev/null; exit 0
fi
port=${1:-3890}; ldif=${2:-$root/tests/Portal.Tests/directory.ldif}
dir=$root/.run/ldap-$port
[ -f "$dir/slapd.pid" ] && kill "$(cat "$dir/slapd.pid")" 2>/dev/null && sleep 1
rm -rf "$dir"; mkdir -p "$dir/db"
cat > "$dir/slapd.conf" <<CONF
include /etc/ldap/schema/core.schema
include /etc/ldap/schema/cosine.schema
include /etc/ldap/schema/inetorgperson.schema
pidfile $dir/slapd.pid
modulepath /usr/lib/ldap
moduleload back_mdb
database mdb
suffix "dc=example,dc=test"
rootdn "cn=admin,dc=example,dc=test"
rootpw admin-pw
directory $dir/db
CONF
slapadd -q -f "$dir/slapd.conf" -l "$ldif" || exit 1
slapd -f "$dir/slapd.conf" -h "ldap://127.0.0.1:$port/" || exit 1
for i in $(seq 50); do ldapsearch -x -H "ldap://127.0.0.1:$port/" -b "dc=example,dc=test" -s base >/dev/null 2>&1 && break; sleep 0.2; done
echo "LDAP: ldap://127.0.0.1:$port/ (dc=example,dc=test)"
