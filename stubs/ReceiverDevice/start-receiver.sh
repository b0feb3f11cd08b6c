#!/bin/sh
# Stand-in receiver (see receiver.py): builds the modem-line shim (ptymodem.c) to
# /tmp/libptymodem.so, then serves a receiver on a pseudo-terminal linked at $1 (default
# /dev/ttyUSB90, a name Mono's port scan lists; needs root for /dev) until stopped (SIGTERM, so
# socat removes the link). Start BriveLio with LD_PRELOAD=/tmp/libptymodem.so.
# Usage: start-receiver.sh [link] [serial number] [log file]
here=$(cd "$(dirname "$0")" && pwd)
link=${1:-/dev/ttyUSB90}
sn=${2:-T0123456}
gcc -shared -fPIC -O2 -o /tmp/libptymodem.so "$here/ptymodem.c" -ldl || exit 1
logarg=""
[ -n "$3" ] && logarg="--log $3"
exec socat pty,raw,echo=0,link="$link" EXEC:"python3 $here/receiver.py --sn $sn $logarg"
