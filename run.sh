#!/usr/bin/env bash
# ./run.sh start : builds, then serves the site on http://127.0.0.1:$PORT/ (default 8080) through nginx and
#                  fastcgi-mono-server4 (on $PORT+2), with the SMS and push stand-in on $PORT+1; Ctrl-C stops them.
# ./run.sh test  : builds, starts both, runs the tests in tests/, stops both.
set -euo pipefail
cd "$(dirname "$0")"
top=$(pwd)
PORT=${PORT:-8080}
GATEWAY_PORT=$((PORT + 1))
FASTCGI_PORT=$((PORT + 2))
run=$top/.run/$PORT
mkdir -p "$run" /tmp/wedding-mail "$run/G:\\WeddingMgnt_New\\MyFile"

dotnet build WeddingMgntWCF.csproj -nologo -v q
mcs -nologo -out:stubs/Gateway/Gateway.exe stubs/Gateway/Gateway.cs
cat > src/App_Data/local.config <<XML
<appSettings>
  <add key="SiteURL" value="http://127.0.0.1:$PORT/" />
  <add key="GatewayURL" value="http://127.0.0.1:$GATEWAY_PORT/" />
</appSettings>
XML
cat > "$run/nginx.conf" <<CONF
daemon off;
pid $run/nginx.pid;
error_log $run/nginx-error.log;
events {}
http {
  access_log off;
  client_body_temp_path $run;
  client_max_body_size 50m;
  server {
    listen 127.0.0.1:$PORT;
    root $top/src;
    location / {
      include /etc/nginx/fastcgi_params;
      fastcgi_param PATH_INFO "";
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_pass 127.0.0.1:$FASTCGI_PORT;
    }
  }
}
CONF

[ "${1:-start}" = test ] && rm -f src/App_Data/wedding.db   # the tests start from the schema alone
pids=()
stop() { kill "${pids[@]}" 2>/dev/null || true; wait 2>/dev/null || true; }
trap stop EXIT
mono stubs/Gateway/Gateway.exe "$GATEWAY_PORT" "$top/stubs/Gateway/outbox" & pids+=($!)
(cd "$run" && exec fastcgi-mono-server4 /applications=/:"$top/src" /socket=tcp:127.0.0.1:$FASTCGI_PORT \
  /logfile="$run/fastcgi.log" >"$run/fastcgi.out" 2>&1) & pids+=($!)
nginx -c "$run/nginx.conf" & pids+=($!)
for i in $(seq 1 60); do
  curl -s -o /dev/null -w '%{http_code}' "http://127.0.0.1:$PORT/UserMasterWCF/UserMasterWCF/Login.svc" | grep -q '^[2-4]' && break
  sleep 1
done
echo "site on http://127.0.0.1:$PORT/, stand-in on http://127.0.0.1:$GATEWAY_PORT/"

case "${1:-start}" in
  test)
    WEDDING_URL="http://127.0.0.1:$PORT/" WEDDING_OUTBOX="$top/stubs/Gateway/outbox" WEDDING_MAIL=/tmp/wedding-mail \
      WEDDING_UPLOADS="$run/G:\\WeddingMgnt_New\\MyFile" \
      dotnet test tests/Tests.csproj -nologo ;;
  *) wait ;;
esac
