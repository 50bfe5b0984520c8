#!/bin/bash
# Installs what is missing, starts PostgreSQL, builds the library and serves src/ on 127.0.0.1:8080.
set -e
cd "$(dirname "$0")"
if ! dpkg -s mono-devel mono-fastcgi-server4 nginx postgresql > /dev/null 2>&1; then
    apt-get update -qq
    DEBIAN_FRONTEND=noninteractive apt-get install -y -qq mono-devel mono-fastcgi-server4 nginx postgresql > /dev/null
fi
pg_isready -q || { rm -f /var/run/postgresql/.s.PGSQL.5432.lock; service postgresql start; }
if [ -z "$(runuser -u postgres -- psql -tAc "SELECT 1 FROM pg_database WHERE datname = 'wa'")" ]; then
    runuser -u postgres -- psql -q -c "CREATE ROLE wa LOGIN PASSWORD 'wa'" -c "CREATE DATABASE wa OWNER wa"
    PGPASSWORD=wa psql -h 127.0.0.1 -U wa -d wa -q -f db/schema.sql
fi
dotnet build QuasaLia -nologo -v q
pkill -f fastcgi-mono-server4 && sleep 2 || true
nohup fastcgi-mono-server4 /applications=/:"$PWD/src" /socket=tcp:127.0.0.1:9000 > /tmp/wa-fastcgi.log 2>&1 &
nginx -c "$PWD/nginx.conf" -s reload 2> /dev/null || nginx -c "$PWD/nginx.conf"
for i in $(seq 60); do
    curl -sf -o /dev/null http://127.0.0.1:8080/Login.aspx && break
    sleep 1
done
echo "http://127.0.0.1:8080/AuthenticationUser.aspx?UserID=1 (admin / admin)"
