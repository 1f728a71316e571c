#!/usr/bin/env bash
# Installs Mono, its Entity Framework 4 and PostgreSQL where missing, starts PostgreSQL and lays out
# both programs' databases. It can run again on a machine where it already ran.
set -euo pipefail
cd "$(dirname "$0")"

missing=""
for package in mono-devel libmono-system-data-entity4.0-cil postgresql; do
    dpkg -s "$package" >/dev/null 2>&1 || missing="$missing $package"
done
if [ -n "$missing" ]; then
    apt-get update
    DEBIAN_FRONTEND=noninteractive apt-get install -y $missing
fi

# A machine restored from an image can keep the socket lock of a server that is no longer running.
service postgresql status >/dev/null || rm -f /var/run/postgresql/.s.PGSQL.*.lock
service postgresql start
as_postgres() { runuser -u postgres -- psql -v ON_ERROR_STOP=1 -qtAc "$1"; }
[ "$(as_postgres "SELECT 1 FROM pg_roles WHERE rolname = 'backend'")" = 1 ] ||
    as_postgres "CREATE ROLE backend LOGIN PASSWORD 'backend'"
for pair in efdemo:001_EFDemo/efdemo.sql contactmodel:002_ModelingDemo/contactmodel.sql; do
    database=${pair%%:*}
    [ "$(as_postgres "SELECT 1 FROM pg_database WHERE datname = '$database'")" = 1 ] ||
        as_postgres "CREATE DATABASE $database OWNER backend"
    PGPASSWORD=backend PGOPTIONS="-c client_min_messages=warning" psql -h localhost -U backend -d "$database" -v ON_ERROR_STOP=1 -q -f "${pair#*:}"
done
