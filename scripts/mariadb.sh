#!/usr/bin/env bash
# Starts (start) or stops (stop) a MariaDB server of the project's own on 127.0.0.1:3316, with
# its data folder in .run/mariadb, the database webcast, the user webcast and the district tables
# of src/DistrictSelect/District.sql.
set -euo pipefail
cd "$(dirname "$0")/.."
run="$PWD/.run/mariadb"
socket="$run/mysqld.sock"
case "${1:-}" in
start)
    rm -rf "$run"
    mkdir -p "$run"
    mariadb-install-db --no-defaults --user=root --datadir="$run/data" --auth-root-authentication-method=socket >"$run/install.log" 2>&1
    mariadbd --no-defaults --user=root --datadir="$run/data" --socket="$socket" --pid-file="$run/mysqld.pid" \
        --bind-address=127.0.0.1 --port=3316 --character-set-server=utf8mb4 >"$run/mysqld.log" 2>&1 &
    for _ in $(seq 60); do
        mariadb-admin --socket="$socket" ping >/dev/null 2>&1 && break
        sleep 1
    done
    mariadb --socket="$socket" -e "DROP USER IF EXISTS ''@'localhost', ''@'$(hostname)';
        CREATE DATABASE webcast CHARACTER SET utf8mb4;
        CREATE USER 'webcast'@'%' IDENTIFIED BY 'webcast-test';
        GRANT ALL ON webcast.* TO 'webcast'@'%';"
    (cd src/DistrictSelect && mariadb --socket="$socket" --local-infile=1 webcast < District.sql)
    ;;
stop)
    mariadb-admin --socket="$socket" shutdown >/dev/null 2>&1 || true
    ;;
*)
    echo "usage: $0 start|stop" >&2
    exit 2
    ;;
esac
