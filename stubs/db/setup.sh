#!/bin/sh
# Stand-in setup for Subiekt's database: starts the local PostgreSQL and, when it is missing,
# creates the demo database subiekt_demo with its SQL login (sumator/sumator, as the example's
# settings name it) and a login for this machine's user (what Windows authentication stands for:
# peer login over the local socket), then loads subiekt.sql.
set -e
cd "$(dirname "$0")"
service postgresql start >/dev/null
until su postgres -c "pg_isready -q"; do sleep 1; done
psql_admin() { su postgres -c "psql -q -v ON_ERROR_STOP=1 -tAc \"$1\""; }
[ "$(psql_admin "SELECT 1 FROM pg_roles WHERE rolname = 'sumator'")" = 1 ] || psql_admin "CREATE ROLE sumator LOGIN PASSWORD 'sumator'"
user=$(id -un)
[ "$(psql_admin "SELECT 1 FROM pg_roles WHERE rolname = '$user'")" = 1 ] || psql_admin "CREATE ROLE \\\"$user\\\" LOGIN"
psql_admin "GRANT sumator TO \\\"$user\\\""
if [ "$(psql_admin "SELECT 1 FROM pg_database WHERE datname = 'subiekt_demo'")" != 1 ]; then
	psql_admin "CREATE DATABASE subiekt_demo OWNER sumator"
	PGPASSWORD=sumator psql -q -v ON_ERROR_STOP=1 -h localhost -U sumator -d subiekt_demo -f subiekt.sql
fi
