#!/usr/bin/env bash
# Builds the module, makes the database from src/App_Data when it is missing, and serves src/ with
# mono-fastcgi-server4 behind nginx, both on 127.0.0.1. The HTTP port is PORT (default 8080).
# Stops both servers when it ends (Ctrl-C).
set -euo pipefail
cd "$(dirname "$0")"
PORT="${PORT:-8080}"
FCGI_PORT="${FCGI_PORT:-$((PORT + 1000))}"
ROOT="$PWD/src"

dotnet build src/Welririx.CDR.Use.csproj -nologo -v q

RUN="$(mktemp -d)"
cat > "$RUN/nginx.conf" <<CONF
worker_processes 1;
daemon off;
pid $RUN/nginx.pid;
error_log $RUN/error.log;
events { worker_connections 64; }
http {
  access_log off;
  client_body_temp_path $RUN/body;
  fastcgi_temp_path $RUN/fastcgi;
  proxy_temp_path $RUN/proxy;
  uwsgi_temp_path $RUN/uwsgi;
  scgi_temp_path $RUN/scgi;
  server {
    listen 127.0.0.1:$PORT;
    root $ROOT;
    location = / { return 302 /Shell.axd; }
    location / {
      fastcgi_pass 127.0.0.1:$FCGI_PORT;
      include /etc/nginx/fastcgi_params;
      fastcgi_param PATH_INFO "";
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
    }
  }
}
CONF

fastcgi-mono-server4 /applications=/:"$ROOT" /socket=tcp:127.0.0.1:"$FCGI_PORT" >"$RUN/fastcgi.log" 2>&1 &
FCGI_PID=$!
nginx -c "$RUN/nginx.conf" &
NGINX_PID=$!
stop() { kill "$NGINX_PID" "$FCGI_PID" 2>/dev/null || true; wait 2>/dev/null || true; rm -rf "$RUN"; }
trap stop EXIT
trap 'exit 0' INT TERM

# The first request starts the application, which makes the database when it is missing.
for _ in $(seq 1 120); do
  if curl -sf -o /dev/null "http://127.0.0.1:$PORT/Shell.axd"; then break; fi
  sleep 1
done
echo "Shell: http://127.0.0.1:$PORT/Shell.axd"
wait "$FCGI_PID"
