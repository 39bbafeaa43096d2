#!/usr/bin/env bash
# Starts (start) or stops (stop) the example site: installs what is missing, builds the library
# and the Rar.exe stand-in, puts them into example/bin and example/Exective, and serves example/
# with fastcgi-mono-server4 behind nginx on 127.0.0.1:8089, config and temp folders in .run/site.
set -euo pipefail
cd "$(dirname "$0")/.."
root="$PWD"
run="$root/.run/site"
port=8089
case "${1:-}" in
start)
    bash scripts/site.sh stop
    bash scripts/install.sh
    dotnet build -nologo -v q src
    dotnet build -nologo -v q stubs/Rar
    mkdir -p example/bin example/Exective "$run"
    cp src/bin/Debug/net48/*.dll example/bin/
    cp stubs/Rar/bin/Debug/net48/*.exe stubs/Rar/bin/Debug/net48/*.dll example/Exective/
    cat > "$run/nginx.conf" <<CONF
daemon on;
pid $run/nginx.pid;
error_log $run/nginx-error.log;
events {}
http {
    access_log off;
    client_body_temp_path $run/client_body;
    fastcgi_temp_path $run/fastcgi;
    proxy_temp_path $run/proxy;
    uwsgi_temp_path $run/uwsgi;
    scgi_temp_path $run/scgi;
    server {
        listen 127.0.0.1:$port;
        root $root/example;
        location / {
            include /etc/nginx/fastcgi_params;
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_param PATH_INFO "";
            fastcgi_index Default.aspx;
            fastcgi_pass unix:$run/fastcgi.sock;
        }
    }
}
CONF
    LANG=C.UTF-8 MONO_IOMAP=all nohup fastcgi-mono-server4 /applications=/:"$root/example" /socket=unix:"$run/fastcgi.sock" \
        >"$run/fastcgi.log" 2>&1 &
    echo $! > "$run/fastcgi.pid"
    for _ in $(seq 30); do [ -S "$run/fastcgi.sock" ] && break; sleep 1; done
    chmod 666 "$run/fastcgi.sock"
    nginx -c "$run/nginx.conf"
    for _ in $(seq 60); do
        curl -s -o /dev/null "http://127.0.0.1:$port/Default.aspx" && break
        sleep 1
    done
    echo "The example site is at http://127.0.0.1:$port/ (stop it with: bash scripts/site.sh stop)"
    ;;
stop)
    [ -f "$run/nginx.pid" ] && nginx -c "$run/nginx.conf" -s stop 2>/dev/null || true
    [ -f "$run/fastcgi.pid" ] && kill "$(cat "$run/fastcgi.pid")" 2>/dev/null || true
    rm -f "$run/nginx.pid" "$run/fastcgi.pid" "$run/fastcgi.sock"
    ;;
*)
    echo "usage: $0 start|stop" >&2
    exit 2
    ;;
esac
