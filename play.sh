#!/usr/bin/env bash
# The start: builds the game, starts the game server stand-in on loopback (unless one is already
# running there), points the client at it and runs the player, which reads commands on stdin.
#   ./play.sh [scene]        server options: SERVER_ARGS="--balance 100000 --channel 1"
set -e
cd "$(dirname "$0")"
host=${GAME_SERVER_HOST:-127.0.0.1}
dotnet build stubs/Player/Player.csproj -v q -nologo > build.log && dotnet build stubs/Server/Server.csproj -v q -nologo >> build.log || { cat build.log; exit 1; }
if ! (exec 3<>/dev/tcp/$host/5004) 2>/dev/null; then
  mono stubs/Server/bin/Debug/net48/Server.exe --host $host --tcp 5004 --http 8080 $SERVER_ARGS > server.log 2>&1 &
  server=$!
  trap 'kill $server' EXIT
  sleep 1
fi
export GAME_SERVER_HOST=$host http_proxy=http://$host:8080 UNITY_LOG=${UNITY_LOG:-player.log}
mono stubs/Player/bin/Debug/net48/Player.exe "$@"
