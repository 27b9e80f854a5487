#!/usr/bin/env bash
# Starts the printer stand-in at the other end of a pty and prints the setting that points the
# program's COM1 at it. Usage: bash stubs/printer/start.sh [folder] [device]
folder="$(realpath -m "${1:-/tmp/printer}")"
device="${2:-/tmp/ttyPRN}"
mkdir -p "$folder"
echo "printer stand-in: files and printer.log in $folder"
echo "start the program with: COM1=$device"
exec socat pty,link="$device",raw,echo=0 EXEC:"python3 $(dirname "$(realpath "$0")")/printer.py $folder",pty,raw,echo=0
