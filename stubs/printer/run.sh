#!/bin/sh
# Stand-in for the serial printer: a pseudo-terminal pair made by socat. The program opens the near
# end as its COM port (setting printer_comport); whatever it prints comes out of the far end and is
# appended to the capture file. Mono's SerialPort needs LD_PRELOAD=.../libserialshim.so (shim.c).
#
# Usage: run.sh [NEAR [CAPTURE]]   (or env IMPRESSORA, IMPRESSAO; IMPRESSORA_FAR defaults to NEAR.far)
# Runs in the foreground until killed; then stops socat and the capture.

NEAR=${1:-${IMPRESSORA:-/tmp/mobileenc/impressora}}
CAPTURE=${2:-${IMPRESSAO:-/tmp/mobileenc/impressao.txt}}
FAR=${IMPRESSORA_FAR:-$NEAR.far}

mkdir -p "$(dirname "$NEAR")" "$(dirname "$FAR")" "$(dirname "$CAPTURE")"
rm -f "$NEAR" "$FAR"

socat pty,raw,echo=0,link="$NEAR" pty,raw,echo=0,link="$FAR" &
SOCAT=$!
CAT=
trap 'kill $SOCAT $CAT 2>/dev/null; rm -f "$NEAR" "$FAR"' EXIT
trap 'exit 0' INT TERM

while [ ! -e "$NEAR" ] || [ ! -e "$FAR" ]; do
    kill -0 $SOCAT 2>/dev/null || exit 1
    sleep 0.1
done

cat "$FAR" >> "$CAPTURE" &
CAT=$!
wait $SOCAT
