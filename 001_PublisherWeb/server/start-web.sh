#!/bin/sh
# Starts the Publisher Web site out/Web: fastcgi-mono-server4 (ASP.NET) on 127.0.0.1:9000 and
# nginx (nginx.conf beside this script) on port 8080 in front of it; their pid files and logs lie
# in out/WebServer. Start the Communication Server (tcp://127.0.0.1:8089/Server.rem) first.
# "start-web.sh stop" stops both.
here=$(cd "$(dirname "$0")" && pwd)
site=$(cd "$here/../../out/Web" && pwd) || exit 1
run="$here/../../out/WebServer"
mkdir -p "$run/logs"

if [ "$1" = "stop" ]; then
  [ -f "$run/nginx.pid" ] && nginx -p "$run/" -c "$here/nginx.conf" -s stop
  [ -f "$run/fastcgi.pid" ] && kill "$(cat "$run/fastcgi.pid")" && rm -f "$run/fastcgi.pid"
  exit 0
fi

# The site's log webclient.log goes to CommonApplicationData (/usr/share under Mono).
mkdir -p "/usr/share/PoINT/PoINT Publisher"
fastcgi-mono-server4 --applications="/:$site" --socket=tcp:127.0.0.1:9000 \
  --logfile="$run/logs/fastcgi.log" --loglevels=Standard > "$run/logs/fastcgi.out" 2>&1 &
echo $! > "$run/fastcgi.pid"
nginx -p "$run/" -c "$here/nginx.conf" || exit 1
echo "Publisher Web: http://localhost:8080/"
