#!/bin/sh
# Serves the web apps on 127.0.0.1: MariaDB (016_GARVIVEXData/sql/db.sh), fastcgi-mono-server4 and nginx.
#   web/start.sh start   start all three (loads the schema and seed rows when the databases are missing)
#   web/start.sh stop    stop what "start" started (MariaDB only if this script started it)
# Build the apps first (dotnet build 017_CommonWeb/CommonWeb.csproj). Then: http://127.0.0.1:8918/CommonWeb/Login
# Settings: AGRI_WEB_PORT (nginx, default 8918), AGRI_FCGI_PORT (default 9018), AGRI_WEB_DIR (default /tmp/agri-web).
# Debian packages: mono-fastcgi-server4 nginx mariadb-server.
set -e
ROOT=$(cd "$(dirname "$0")/.." && pwd)
DIR=${AGRI_WEB_DIR:-/tmp/agri-web}
PORT=${AGRI_WEB_PORT:-8918}
FCGI=${AGRI_FCGI_PORT:-9018}
DB="$ROOT/016_GARVIVEXData/sql/db.sh"

# the applications: virtual path:physical folder (a second app is one more entry, e.g. /:$ROOT/015_AgriWeb/)
APPS="/CommonWeb:$ROOT/017_CommonWeb/"
# AgriWeb (015) at the root: its pages and the main frame after login
APPS="$APPS,/:$ROOT/015_AgriWeb/"

stop_pid() {
    [ -f "$1" ] || return 0
    kill "$(cat "$1")" 2>/dev/null || true
    rm -f "$1"
}

case "$1" in
start)
    mkdir -p "$DIR/nginx"
    if [ ! -f "$DIR/db.started" ] && ! mariadb-admin --no-defaults -h127.0.0.1 -P"${AGRI_DB_PORT:-3306}" -uagri -pagri ping >/dev/null 2>&1; then
        sh "$DB" start
        touch "$DIR/db.started"
    fi
    if ! mariadb --no-defaults -h127.0.0.1 -P"${AGRI_DB_PORT:-3306}" -uagri -pagri -e "use AgriAdmin; select 1 from T_Users limit 1" >/dev/null 2>&1; then
        sh "$DB" load
    fi

    stop_pid "$DIR/nginx.pid"
    stop_pid "$DIR/fastcgi.pid"
    sleep 1
    # own temp folder: Mono compiles the pages under $TMPDIR, and two servers of one folder must not share it
    mkdir -p "$DIR/tmp"
    TMPDIR="$DIR/tmp" MONO_IOMAP=all fastcgi-mono-server4 /applications="$APPS" /socket=tcp:127.0.0.1:"$FCGI" \
        /printlog=false >"$DIR/fastcgi.log" 2>&1 &
    echo $! >"$DIR/fastcgi.pid"

    cat >"$DIR/nginx/nginx.conf" <<EOF
daemon off;
pid $DIR/nginx/nginx.pid;
error_log $DIR/nginx/error.log;
events { worker_connections 64; }
http {
    include /etc/nginx/mime.types;
    access_log $DIR/nginx/access.log;
    client_body_temp_path $DIR/nginx/body;
    fastcgi_temp_path $DIR/nginx/fastcgi;
    proxy_temp_path $DIR/nginx/proxy;
    uwsgi_temp_path $DIR/nginx/uwsgi;
    scgi_temp_path $DIR/nginx/scgi;
    client_max_body_size 50m;
    server {
        listen 127.0.0.1:$PORT;
        location /CommonWeb/ {
            include /etc/nginx/fastcgi_params;
            fastcgi_param PATH_INFO "";
            fastcgi_param SCRIPT_FILENAME $ROOT/017_CommonWeb\$fastcgi_script_name;
            fastcgi_pass 127.0.0.1:$FCGI;
        }
        location = /CommonWeb { return 301 /CommonWeb/Login; }
        # AgriWeb at the root
        location / {
            root $ROOT/015_AgriWeb;
            location /Content/ { try_files \$uri =404; }
            include /etc/nginx/fastcgi_params;
            fastcgi_param PATH_INFO "";
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_pass 127.0.0.1:$FCGI;
        }
    }
}
EOF
    nginx -c "$DIR/nginx/nginx.conf" -p "$DIR/nginx/" >"$DIR/nginx/stdout.log" 2>&1 &
    echo $! >"$DIR/nginx.pid"

    # wait until the login page answers (the first request compiles the views)
    i=0
    until curl -sf -o /dev/null "http://127.0.0.1:$PORT/CommonWeb/Login"; do
        i=$((i+1)); [ $i -gt 120 ] && { echo "CommonWeb does not answer; see $DIR/fastcgi.log" >&2; exit 1; }; sleep 1
    done
    echo "CommonWeb on http://127.0.0.1:$PORT/CommonWeb/Login"
    # AgriWeb answers with a redirect to the login until signed in
    i=0
    until curl -s -o /dev/null -w '%{http_code}' "http://127.0.0.1:$PORT/" | grep -q '^[23]'; do
        i=$((i+1)); [ $i -gt 120 ] && { echo "AgriWeb does not answer; see $DIR/fastcgi.log" >&2; exit 1; }; sleep 1
    done
    echo "AgriWeb on http://127.0.0.1:$PORT/ (after the login)"
    ;;
stop)
    stop_pid "$DIR/nginx.pid"
    stop_pid "$DIR/fastcgi.pid"
    if [ -f "$DIR/db.started" ]; then
        sh "$DB" stop
        rm -f "$DIR/db.started"
    fi
    ;;
*)
    echo "usage: $0 start|stop" >&2; exit 2
    ;;
esac
