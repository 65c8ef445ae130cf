#!/bin/bash
# Builds, then serves 001_WebApplication1 on http://127.0.0.1:8080/ with fastcgi-mono-server4
# behind nginx until it is stopped (Ctrl+C or a TERM signal), and stops both then.
set -e
cd "$(dirname "$0")"
dotnet build 001_WebApplication1/WebApplication1.csproj -v q -nologo
mkdir -p .run
# The pages and ExportPictuire join paths with backslashes; Mono maps them to real folders.
MONO_IOMAP=all fastcgi-mono-server4 /applications=/:"$PWD/001_WebApplication1" /socket=tcp:127.0.0.1:9000 > .run/fastcgi.log 2>&1 &
FASTCGI=$!
nginx -p "$PWD/" -c "$PWD/nginx.conf" -e .run/nginx-error.log &
NGINX=$!
trap 'kill $FASTCGI $NGINX 2>/dev/null; wait' EXIT INT TERM
echo "Serving http://127.0.0.1:8080/TestOWCChart.aspx"
wait
