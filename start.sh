#!/usr/bin/env bash
# Builds the service and serves it on http://127.0.0.1:8080 with the image analysis stand-in;
# Ctrl-C stops all that it started.
set -e
cd "$(dirname "$0")"
dotnet build src/_P.WEB/PythonTestWebAPI
trap 'kill $(jobs -p) 2>/dev/null' EXIT
python3 stubs/imageanalysis.py &
fastcgi-mono-server4 /applications=/:"$PWD/src/_P.WEB/PythonTestWebAPI" /socket=tcp:127.0.0.1:9000 &
nginx -c "$PWD/nginx.conf" &
wait -n
