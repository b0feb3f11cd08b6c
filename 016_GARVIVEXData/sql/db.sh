#!/bin/sh
# MariaDB for AgriWeb / CommonWeb on 127.0.0.1: a private server instance (own data directory),
# databases AgriAdmin, AgriProject, AgriTrajectory, AgriFileStore, user agri/agri.
#   db.sh start   initialise the data directory if needed and start the server (waits until it answers)
#   db.sh load    (re)create the databases from the *.sql files beside this script, with the seed rows
#   db.sh stop    stop the server started by "start"
# Settings: AGRI_DB_DIR (default /tmp/agri-mariadb), AGRI_DB_PORT (default 3306).
set -e
HERE=$(cd "$(dirname "$0")" && pwd)
DIR=${AGRI_DB_DIR:-/tmp/agri-mariadb}
PORT=${AGRI_DB_PORT:-3306}
SOCK=$DIR/mysqld.sock
PID=$DIR/mysqld.pid
USER_OPT=""
[ "$(id -u)" = "0" ] && USER_OPT="--user=root"

client() { mariadb --no-defaults --socket="$SOCK" -uroot "$@"; }

case "$1" in
start)
    if [ -f "$PID" ] && kill -0 "$(cat "$PID")" 2>/dev/null; then
        echo "MariaDB already running (pid $(cat "$PID"))"; exit 0
    fi
    if [ ! -d "$DIR/data/mysql" ]; then
        mkdir -p "$DIR/data"
        mariadb-install-db --no-defaults $USER_OPT --datadir="$DIR/data" --auth-root-authentication-method=socket --skip-test-db >"$DIR/install.log" 2>&1
    fi
    mariadbd --no-defaults $USER_OPT --datadir="$DIR/data" --bind-address=127.0.0.1 --port="$PORT" \
        --socket="$SOCK" --pid-file="$PID" --log-error="$DIR/error.log" \
        --character-set-server=utf8 --collation-server=utf8_general_ci --lower-case-table-names=0 \
        --skip-name-resolve >/dev/null 2>&1 &
    i=0
    until mariadb-admin --no-defaults --socket="$SOCK" -uroot ping >/dev/null 2>&1; do
        i=$((i+1)); [ $i -gt 60 ] && { cat "$DIR/error.log"; exit 1; }; sleep 0.5
    done
    client -e "CREATE USER IF NOT EXISTS 'agri'@'127.0.0.1' IDENTIFIED BY 'agri'; CREATE USER IF NOT EXISTS 'agri'@'localhost' IDENTIFIED BY 'agri';
        GRANT ALL PRIVILEGES ON *.* TO 'agri'@'127.0.0.1'; GRANT ALL PRIVILEGES ON *.* TO 'agri'@'localhost'; FLUSH PRIVILEGES;"
    echo "MariaDB on 127.0.0.1:$PORT (data $DIR/data, pid $(cat "$PID"))"
    ;;
load)
    for f in "$HERE"/[0-9]*.sql; do
        client --default-character-set=utf8 < "$f"
    done
    echo "schema and seed rows loaded"
    ;;
stop)
    if [ -f "$PID" ]; then
        kill "$(cat "$PID")"
        while [ -f "$PID" ]; do sleep 0.3; done
    fi
    ;;
*)
    echo "usage: $0 start|load|stop" >&2; exit 2
    ;;
esac
