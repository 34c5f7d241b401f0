#!/usr/bin/env python3
"""Stand-in for a Windows remote-desktop server: a TCP listener that logs each connection and
holds it open until the client leaves or this program stops (which closes the client's session)."""
import argparse
import datetime
import socket
import threading

parser = argparse.ArgumentParser()
parser.add_argument("--host", default="127.0.0.1")
parser.add_argument("--port", type=int, default=3389)
parser.add_argument("--log", default="rdp_server.log")
args = parser.parse_args()


def hold(conn):
    with conn:
        while conn.recv(256):
            pass


server = socket.create_server((args.host, args.port))
while True:
    conn, addr = server.accept()
    with open(args.log, "a") as log:
        log.write("%s connection from %s:%d\n" % (datetime.datetime.now().isoformat(" ", "seconds"), addr[0], addr[1]))
    threading.Thread(target=hold, args=(conn,), daemon=True).start()
