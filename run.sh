#!/usr/bin/env bash
# Builds, then runs fastcgi-mono-server4 (the player at /player, the contest-server stand-in at
# /contest) behind nginx on http://127.0.0.1:8080 in the foreground; Ctrl-C stops both.
set -e
cd "$(dirname "$0")"
dotnet build src -v q -nologo
mkdir -p obj/nginx
fastcgi-mono-server4 /socket=tcp:127.0.0.1:9000 /applications=/player:"$PWD/src",/contest:"$PWD/stubs/contest-server" &
nginx -p "$PWD/obj/nginx/" -c "$PWD/nginx.conf" &
trap 'kill $(jobs -p) 2>/dev/null' EXIT
trap exit INT TERM
wait
