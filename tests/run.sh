#!/usr/bin/env bash
# Builds the server and runs every test. Tests need PostgreSQL on 127.0.0.1:5432 (user postgres,
# trust authentication); when none answers there, a throwaway one is started for this run.
set -eu
cd "$(dirname "$0")/.."
command -v pg_ctl >/dev/null || PATH="$PATH:$(ls -d /usr/lib/postgresql/*/bin 2>/dev/null | tail -n 1)"
as_pg() { if [ "$(id -u)" = 0 ]; then su postgres -s /bin/sh -c "$1"; else sh -c "$1"; fi; }
if ! pg_isready -q -h 127.0.0.1 -p 5432; then
  data=$(mktemp -d /tmp/prisaza-pg.XXXXXX)
  [ "$(id -u)" != 0 ] || chown postgres "$data"
  as_pg "initdb -D $data -U postgres -A trust >/dev/null"
  as_pg "pg_ctl -D $data -o '-c listen_addresses=127.0.0.1 -p 5432 -k $data' -l $data/log -w start >/dev/null"
  trap 'as_pg "pg_ctl -D $data -m fast -w stop >/dev/null"; rm -rf "$data"' EXIT
fi
dotnet test tests/PrisaZa.Tests
