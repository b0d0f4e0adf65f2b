#!/usr/bin/env bash
# Builds, starts the host in the background, runs the tests against it, then stops it.
cd "$(dirname "$0")"
./run.sh & host=$!
for i in $(seq 120); do
	curl -sf -o /dev/null http://127.0.0.1:8080/player/Player.asmx && break
	sleep 1
done
dotnet test tests
status=$?
kill $host; wait $host
exit $status
