#!/usr/bin/env bash
# Builds and starts the site on 127.0.0.1:8080, installing what is missing.
# "bash run.sh test" starts it on a fresh database made from db/schema.sql and runs the tests.
set -e
cd "$(dirname "$0")"
need="mono-devel mono-fastcgi-server4 libmono-microsoft-web-infrastructure1.0-cil nginx-light mariadb-server"
dpkg -s $need > /dev/null 2>&1 || { apt-get update -qq; DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $need > /dev/null; }
service mariadb start > /dev/null
[ "$1" = test ] && mariadb -e "DROP DATABASE IF EXISTS library"
if ! mariadb -e "USE library" 2> /dev/null; then
    mariadb -e "CREATE DATABASE library; CREATE USER IF NOT EXISTS library@localhost IDENTIFIED BY 'library'; GRANT ALL ON library.* TO library@localhost"
    mariadb library < db/schema.sql
fi
dotnet build src -nologo -v q
pkill -f fastcgi-mono-server4 && while pgrep -f fastcgi-mono-server4 > /dev/null; do sleep 1; done
nginx -c "$PWD/nginx.conf" -s stop 2> /dev/null || true
for i in $(seq 90); do # the port stays taken for a while after a server stops
    nohup fastcgi-mono-server4 /applications=/:"$PWD/src" /socket=tcp:127.0.0.1:9000 > /tmp/library-mono.log 2>&1 &
    sleep 2; kill -0 $! 2> /dev/null && break
done
nginx -c "$PWD/nginx.conf"
for i in $(seq 120); do curl -sf -o /dev/null http://127.0.0.1:8080/Admin/Admin && break; sleep 1; done
echo "the site runs on http://127.0.0.1:8080"
if [ "$1" = test ]; then dotnet test tests; fi
