#!/usr/bin/env bash
# Starts the stand-ins this project runs against on this machine:
#  - MariaDB (Debian's mariadb-server) as the backend of the SQL Server stand-in, with a data folder of its
#    own, the databases REF, SYTENEX and MPS, and the schema from Database/*.sql loaded in order; its ODBC
#    driver (odbc-mariadb) serves CommonLibrary's ODBC connections;
#  - the SQL Server stand-in (stubs/SqlServer), a TDS front that hands SQL to MariaDB.
# Settings (environment): REF_RUN_DIR (data, logs, pids; default stubs/.run), REF_DB_PORT (MariaDB, 3306),
# REF_SQL_PORT (SQL Server stand-in, 1433). stubs/stop.sh stops them.
set -euo pipefail
ROOT="$(cd "$(dirname "$0")/.." && pwd)"
RUN="${REF_RUN_DIR:-$ROOT/stubs/.run}"
DB_PORT="${REF_DB_PORT:-3306}"
SQL_PORT="${REF_SQL_PORT:-1433}"
mkdir -p "$RUN"

if ! command -v mariadbd >/dev/null 2>&1 || ! odbcinst -q -d -n "MariaDB Unicode" >/dev/null 2>&1; then
  apt-get update -qq
  DEBIAN_FRONTEND=noninteractive apt-get install -y -qq mariadb-server mariadb-client unixodbc odbc-mariadb >/dev/null
fi

SOCK="$RUN/mariadb.sock"
cat > "$RUN/my.cnf" <<CNF
[mysqld]
datadir=$RUN/data
socket=$SOCK
pid-file=$RUN/mariadb.pid
port=$DB_PORT
bind-address=127.0.0.1
user=root
lower_case_table_names=1
character-set-server=utf8mb4
collation-server=utf8mb4_general_ci
sql_mode=MSSQL,NO_BACKSLASH_ESCAPES
default-time-zone=+00:00
transaction-isolation=READ-COMMITTED
log-error=$RUN/mariadb.log
skip-log-bin
[client]
socket=$SOCK
CNF

if ! { [ -f "$RUN/mariadb.pid" ] && kill -0 "$(cat "$RUN/mariadb.pid")" 2>/dev/null; }; then
  if [ ! -d "$RUN/data/mysql" ]; then
    mariadb-install-db --defaults-file="$RUN/my.cnf" --auth-root-authentication-method=socket >/dev/null
  fi
  (mariadbd --defaults-file="$RUN/my.cnf" >/dev/null 2>&1 &)
  for _ in $(seq 1 60); do [ -S "$SOCK" ] && break; sleep 0.5; done
fi
DB() { mariadb --defaults-file="$RUN/my.cnf" -uroot "$@"; }
for _ in $(seq 1 60); do DB -e "SELECT 1" >/dev/null 2>&1 && break; sleep 0.5; done

# The login the programs' connection strings use (User Id=sa): the stand-in hands it on to MariaDB.
DB <<SQL
DROP DATABASE IF EXISTS REF; DROP DATABASE IF EXISTS SYTENEX; DROP DATABASE IF EXISTS MPS;
CREATE DATABASE REF; CREATE DATABASE SYTENEX; CREATE DATABASE MPS;
CREATE USER IF NOT EXISTS 'sa'@'127.0.0.1' IDENTIFIED BY 'Ref-StandIn-1';
CREATE USER IF NOT EXISTS 'sa'@'localhost' IDENTIFIED BY 'Ref-StandIn-1';
GRANT ALL ON *.* TO 'sa'@'127.0.0.1' WITH GRANT OPTION;
GRANT ALL ON *.* TO 'sa'@'localhost' WITH GRANT OPTION;
SQL
for db in REF SYTENEX MPS; do DB "$db" < "$ROOT/stubs/SqlServer/compat.sql"; done
for f in "$ROOT"/Database/*.sql; do
  [ -e "$f" ] || continue
  DB REF < "$f" || { echo "loading $f failed" >&2; exit 1; }
done
echo "MariaDB ready on 127.0.0.1:$DB_PORT (socket $SOCK)"

# The SQL Server stand-in (stubs/SqlServer): build it, stop a running one, start the new build from the run
# folder in the background and wait until it accepts connections.
dotnet build "$ROOT/stubs/SqlServer/SqlServer.csproj" -c Release --nologo -v q >"$RUN/sqlserver-build.log" 2>&1 \
  || { cat "$RUN/sqlserver-build.log" >&2; exit 1; }
if [ -f "$RUN/sqlserver.pid" ]; then
  kill "$(cat "$RUN/sqlserver.pid")" 2>/dev/null || true
  for _ in $(seq 1 20); do kill -0 "$(cat "$RUN/sqlserver.pid")" 2>/dev/null || break; sleep 0.25; done
  rm -f "$RUN/sqlserver.pid"
fi
rm -rf "$RUN/sqlserver" && cp -r "$ROOT/stubs/SqlServer/bin/Release/net10.0" "$RUN/sqlserver"
REF_SQL_PORT="$SQL_PORT" REF_DB_PORT="$DB_PORT" nohup dotnet "$RUN/sqlserver/SqlServer.dll" >"$RUN/sqlserver.log" 2>&1 </dev/null &
echo $! > "$RUN/sqlserver.pid"
for _ in $(seq 1 120); do
  (exec 3<>"/dev/tcp/127.0.0.1/$SQL_PORT") 2>/dev/null && break
  kill -0 "$(cat "$RUN/sqlserver.pid")" 2>/dev/null || { cat "$RUN/sqlserver.log" >&2; exit 1; }
  sleep 0.5
done
(exec 3<>"/dev/tcp/127.0.0.1/$SQL_PORT") 2>/dev/null || { echo "SQL Server stand-in did not start" >&2; exit 1; }
echo "SQL Server stand-in ready on 127.0.0.1:$SQL_PORT (Server=127.0.0.1,$SQL_PORT;Database=REF;User Id=sa;Password=Ref-StandIn-1;Encrypt=False)"

# Grafana Loki stand-in (stubs/Loki): receives the log pushes of WELSAVAN.Core.ServiceDefaults on
# 127.0.0.1:$REF_LOKI_PORT (default 3100) and appends them to $RUN/loki-push.log.
LOKI_PORT="${REF_LOKI_PORT:-3100}"
if ! { [ -f "$RUN/loki.pid" ] && kill -0 "$(cat "$RUN/loki.pid")" 2>/dev/null; }; then
  dotnet build "$ROOT/stubs/Loki/Loki.csproj" -o "$RUN/loki" -v q -nologo >/dev/null
  LOKI_PORT="$LOKI_PORT" LOKI_FILE="$RUN/loki-push.log" nohup dotnet "$RUN/loki/Loki.dll" >"$RUN/loki.log" 2>&1 </dev/null &
  echo $! > "$RUN/loki.pid"
fi
echo "Loki stand-in on 127.0.0.1:$LOKI_PORT (pushes appended to $RUN/loki-push.log)"
