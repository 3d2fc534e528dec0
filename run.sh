#!/usr/bin/env bash
# ./run.sh test  - builds and runs the tests on a fresh test database made from sql/
# ./run.sh start - serves the screen on http://127.0.0.1:8080/UserPanel.axd
set -e
cd "$(dirname "$0")"
pg() { runuser -u postgres -- psql -qtAX -c "$1"; }
ver=$(ls /etc/postgresql | sort -n | tail -1)
pg_ctlcluster "$ver" main status >/dev/null 2>&1 || pg_ctlcluster "$ver" main start
[ "$(pg "SELECT 1 FROM pg_roles WHERE rolname = 'ixlelin'")" = 1 ] || pg "CREATE ROLE ixlelin LOGIN PASSWORD 'ixlelin'"
makedb() {
  [ "$2" = new ] && pg "DROP DATABASE IF EXISTS $1"
  if [ "$(pg "SELECT 1 FROM pg_database WHERE datname = '$1'")" != 1 ]; then
    pg "CREATE DATABASE $1 OWNER ixlelin"
    PGPASSWORD=ixlelin psql -qX -h localhost -U ixlelin -d "$1" -v ON_ERROR_STOP=1 -f sql/schema.sql -f sql/data.sql
  fi
}
case "$1" in
  test)
    makedb ixlelin_test new
    dotnet build tests/Ixlelin.Tests.csproj -nologo -v q
    mono "${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" tests/bin/Ixlelin.Tests.dll -noshadow
    ;;
  start)
    makedb ixlelin
    dotnet build src/Ixlelin.csproj -nologo -v q
    pkill -f fastcgi-mono-server4 || true
    [ -f /tmp/ixlelin-nginx.pid ] && kill "$(cat /tmp/ixlelin-nginx.pid)" 2>/dev/null && sleep 1 || true
    nohup fastcgi-mono-server4 /applications=/:"$PWD/web" /socket=tcp:127.0.0.1:9000 > /tmp/ixlelin-fastcgi.log 2>&1 &
    nginx -p "$PWD/" -c conf/nginx.conf
    echo "http://127.0.0.1:8080/UserPanel.axd?ZZLiveBlock=DEMO-BLOCK-01"
    ;;
  *) echo "usage: $0 test|start"; exit 2 ;;
esac
