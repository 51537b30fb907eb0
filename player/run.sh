#!/usr/bin/env bash
# The start: builds the game, starts the game server stand-in on 127.0.0.1:10180, then the player,
# with the standard http_proxy setting pointing the game's requests at the stand-in (for the player alone).
set -e
cd "$(dirname "$0")/.."
dotnet build player/Player.csproj --nologo -v q
dotnet build stubs/GameServer/GameServer.csproj --nologo -v q
dotnet stubs/GameServer/bin/Debug/net10.0/GameServer.dll &
server=$!
trap 'kill $server' EXIT
for i in $(seq 100); do (echo > /dev/tcp/127.0.0.1/10180) 2>/dev/null && break; sleep 0.1; done
http_proxy=http://127.0.0.1:10180 dotnet player/bin/Debug/net10.0/Player.dll
