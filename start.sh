#!/usr/bin/env bash
# Starts the site at http://127.0.0.1:$PORT/ (8080 unless set): the SQL Server stand-in on 127.0.0.1:14330,
# fastcgi-mono-server4 on 127.0.0.1:14331 with src/ as the web root, and nginx in front of it.
# DB is the database file (src/App_Data/news.db unless set), made from src/App_Data/schema.sql when missing.
set -e
cd "$(dirname "$0")"
make -s build
PORT=${PORT:-8080}
DB=${DB:-src/App_Data/news.db}
run=$PWD/.run/$PORT
mkdir -p "$run"
trap 'kill $(jobs -p) 2>/dev/null' EXIT
trap exit INT TERM
mono stubs/bin/SqlServerStandIn.exe 14330 "$DB" src/App_Data/schema.sql &
fastcgi-mono-server4 /applications=/:"$PWD/src" /socket=tcp:127.0.0.1:14331 > "$run/fastcgi.log" 2>&1 &
cat > "$run/nginx.conf" <<CONF
daemon off;
pid $run/nginx.pid;
error_log $run/error.log;
events {}
http {
    access_log off;
    client_body_temp_path $run/body;
    proxy_temp_path $run/proxy;
    fastcgi_temp_path $run/fastcgi;
    uwsgi_temp_path $run/uwsgi;
    scgi_temp_path $run/scgi;
    client_max_body_size 10m;
    server {
        listen 127.0.0.1:$PORT;
        root $PWD/src;
        location / {
            fastcgi_pass 127.0.0.1:14331;
            include /etc/nginx/fastcgi_params;
            fastcgi_param PATH_INFO "";
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
        }
    }
}
CONF
nginx -c "$run/nginx.conf" &
echo "site: http://127.0.0.1:$PORT/"
wait -n
