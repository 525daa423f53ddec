#!/usr/bin/env bash
# Start command: builds the program, creates the two local databases beside it when missing, starts the
# stand-ins that exist (serial printer, ECN web service, central SQL Server), runs the program under Mono
# and stops the stand-ins when it ends.
set -e
cd "$(dirname "$0")"
BIN=src/bin/Debug/net48

saida=$(dotnet build src/MobileEnc.csproj -nologo -v q 2>&1) || { echo "$saida"; exit 1; }

cria_bd() {
    if [ ! -f "$BIN/$1" ]; then
        rm -f "$BIN/$1.tmp"
        sqlite3 "$BIN/$1.tmp" < "src/Dados/$2" && mv "$BIN/$1.tmp" "$BIN/$1"
    fi
}
cria_bd MobileEnc.sdf Dados.sql
cria_bd Config.sdf Config.sql

PIDS=()
SHIM=
trap 'kill "${PIDS[@]}" 2>/dev/null; wait' EXIT
trap 'exit 130' INT TERM
if [ -f stubs/printer/run.sh ]; then
    gcc -shared -fPIC -o "$BIN/libserialshim.so" stubs/printer/shim.c -ldl
    SHIM="$PWD/$BIN/libserialshim.so"
    sh stubs/printer/run.sh & PIDS+=($!)
fi
if [ -f stubs/ECN/server.py ]; then
    python3 stubs/ECN/server.py & PIDS+=($!)
fi
if [ -f stubs/SqlServer/server.py ]; then
    python3 stubs/SqlServer/server.py & PIDS+=($!)
fi

MONO_IOMAP=all LD_PRELOAD="$SHIM" mono "$BIN/MobileEnc.exe"
