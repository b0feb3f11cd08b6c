#!/usr/bin/env python3
# Stand-in for a GNSS receiver on a serial port (a device, not in the repo). It answers the "$$"
# frames BriveLio's SerialPortsManager writes (SI, TA, TC, TK, TG, TJ, TI) the way that class
# parses the replies. socat connects it to one end of a pseudo-terminal pair; the program opens
# the other end as a serial port, e.g.:
#   socat pty,raw,echo=0,link=/dev/ttyUSB90 EXEC:"python3 receiver.py --sn T0123456"
# Frame: "$$", two command letters, a direction byte, a length byte, the payload, an XOR checksum
# over all bytes before it, CR LF. A frame with a wrong checksum gets no reply.
import argparse
import os
import sys

DIR = 0x18


def xor(data):
    c = 0
    for b in data:
        c ^= b
    return c


def frame(cmd, payload=b""):
    head = b"$$" + cmd + bytes([DIR, len(payload)]) + payload
    return head + bytes([xor(head)]) + b"\r\n"


def info_frames(sn):
    # the receiver information: 128 bytes in three frames; the serial number starts at byte 5
    # of the joined payload and ends at a space
    info = (b"\x01\x00\x00\x00\x00" + sn.encode("ascii") + b" ").ljust(128, b"\x00")
    return frame(b"SI", info[:48]) + frame(b"SI", info[48:96]) + frame(b"SI", info[96:])


def log(args, text):
    if args.log:
        with open(args.log, "a") as f:
            f.write(text + "\n")


def answer(args, state, cmd, payload):
    if cmd == b"SI":
        log(args, "SI")
        return info_frames(args.sn)
    if cmd == b"TA":
        cors = []
        for i in range(0, min(len(payload), 18), 6):
            ip = ".".join(str(b) for b in payload[i:i + 4])
            cors.append("%s:%d" % (ip, payload[i + 4] * 256 + payload[i + 5]))
        log(args, "TA " + " ".join(cors))
    elif cmd == b"TC":
        parts = payload[1:].split(b"\x00")
        mount = parts[0].decode("utf-8", "replace")
        rest = payload[1 + len(parts[0]) + 1:]
        fmt = rest[0] if rest else 0
        user = rest[1:].split(b"\x00")[0].decode("utf-8", "replace") if rest else ""
        log(args, "TC %d %s %d %s" % (payload[0] if payload else -1, mount, fmt, user))
    elif cmd == b"TK":
        log(args, "TK " + " ".join(str(b) for b in payload))
    elif cmd == b"TG":
        log(args, "TG %d" % (payload[0] if payload else -1))
    elif cmd == b"TI":
        state["section"] = payload[0] if payload else 0
        log(args, "TI %d" % state["section"])
    elif cmd == b"TJ":
        log(args, "TJ")
        head = b"$$TJ" + bytes([DIR, 1, state["section"]])
        return head + bytes([xor(head)]) + b"\r\n"
    else:
        return b""
    # the other commands are acknowledged by a frame without payload
    return frame(cmd)


def main():
    p = argparse.ArgumentParser()
    p.add_argument("--sn", default="T0123456", help="serial number the SI reply carries")
    p.add_argument("--section", type=int, default=0, help="Bluetooth section stored at start")
    p.add_argument("--log", help="file that gets one line per frame received")
    args = p.parse_args()
    state = {"section": args.section}
    buf = b""
    fin, fout = sys.stdin.fileno(), sys.stdout.fileno()
    while True:
        data = os.read(fin, 4096)
        if not data:
            return
        buf += data
        while True:
            start = buf.find(b"$$")
            if start < 0:
                buf = buf[-1:] if buf.endswith(b"$") else b""
                break
            buf = buf[start:]
            if len(buf) < 6 or len(buf) < 9 + buf[5]:
                break
            n = buf[5]
            body, chk = buf[:6 + n], buf[6 + n]
            buf = buf[9 + n:]
            if xor(body) != chk:
                log(args, "bad checksum " + body[2:4].decode("ascii", "replace"))
                continue
            reply = answer(args, state, body[2:4], body[6:])
            if reply:
                os.write(fout, reply)


if __name__ == "__main__":
    main()
