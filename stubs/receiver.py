#!/usr/bin/env python3
"""Stand-in for the USB wireless M-Bus receiver, a device this machine lacks.

Opens a pseudo-terminal, links its slave at the path given on the command line (for example
/dev/ttyUSB0) and, for each line "SERIAL SIGNAL" on standard input, writes one frame to it as the
receiver would: a length byte N, then N bytes: C-field, manufacturer (2 bytes), the serial as
little-endian BCD (4 bytes), version, device type, CI-field and the signal value (0-255).
"""
import os
import pty
import sys
import tty


def frame(serial, signal):
    digits = serial.rjust(8, "0")
    ident = bytes(int(digits[i:i + 2], 16) for i in range(6, -1, -2))
    body = bytes([0x44]) + b"\x2d\x2c" + ident + bytes([0x01, 0x07, 0x7a, signal])
    return bytes([len(body)]) + body


def main():
    link = sys.argv[1]
    master, slave = pty.openpty()
    tty.setraw(slave)
    if os.path.lexists(link):
        os.remove(link)
    os.symlink(os.ttyname(slave), link)
    try:
        for line in sys.stdin:
            if line.split():
                serial, signal = line.split()
                os.write(master, frame(serial, int(signal)))
    finally:
        os.remove(link)


if __name__ == "__main__":
    main()
