#!/usr/bin/env python3
"""Stand-in for an Intermec Fingerprint printer in immediate mode, on its stdin/stdout (a pty
made by start.sh). It echoes each line it gets and answers "Ok"; it answers the version queries
with a line holding "Fingerprint"; on TRANSFER ZMODEM "R" it runs lrzsz's rz to receive the file
into its folder. Every line it got goes to printer.log in that folder."""
import os
import subprocess
import sys

folder = sys.argv[1] if len(sys.argv) > 1 else "."
os.makedirs(folder, exist_ok=True)
log = open(os.path.join(folder, "printer.log"), "a", buffering=1)
ANSWERS = {
    "?VERSION$": "Fingerprint 8.70",
    "?VERSION$(1)": "PF4i",
    "?VERSION$(2)": "PF4i stand-in",
    'PRINT FRE("tmp:")': "262144",
    "PRINT SYSVAR(45)": "1.00",
}


def say(text):
    os.write(1, (text + "\r\n").encode("latin-1"))


line = b""
while True:
    ch = os.read(0, 1)
    if not ch:
        break
    if ch not in (b"\r", b"\n"):
        line += ch
        continue
    text = line.decode("latin-1")
    line = b""
    if not text:
        continue
    log.write(text + "\n")
    say(text)
    command = text.strip()
    if command in ANSWERS:
        say(ANSWERS[command])
    if command.upper() == 'TRANSFER ZMODEM "R"':
        result = subprocess.run(["rz", "-y"], cwd=folder, stdin=0, stdout=1, stderr=subprocess.DEVNULL)
        log.write("rz ended with %d\n" % result.returncode)
    say("Ok")
