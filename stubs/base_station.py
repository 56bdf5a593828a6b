#!/usr/bin/env python3
"""Stand-in for the base station, the device the SDK's server talks to over TCP.

Not the device: it registers as a station, then answers each pack it receives with one result
record per tag id found in it (status 00, power 00, signal C4), and nothing for a pack that
carries no tag id. Run: python3 stubs/base_station.py <host> <port> <station id>
"""
import re
import socket
import sys

HT_TAG = re.compile(r"HT[#&][0-9A-F]{2}([0-9A-F]{6})")


def tag_ids(body):
    """Tag ids of a pack body: HT segments (#, & and wake-up/sleep HT#3C), else ASCII entries."""
    ids = HT_TAG.findall(body)
    if not ids:
        # ASCII: start id (6), offset (4), mode (4), then LLLL<tag id><pattern><data> entries split by |.
        ids = [entry[4:10] for entry in body[14:].split("|") if len(entry) >= 10]
    return list(dict.fromkeys(ids))


def answer(ids):
    records = "".join(tag_id + "00" + "00" + "C4" + "000000" for tag_id in ids)
    return "@%04X%s" % (len(records), records)


def answer_pack(sock, body):
    print("pack:", body, flush=True)
    ids = tag_ids(body)
    if ids:
        reply = answer(ids)
        print("answer:", reply, flush=True)
        sock.sendall(reply.encode("ascii"))


def main(host, port, station_id):
    sock = socket.create_connection((host, int(port)))
    sock.sendall(("%s,0,0" % station_id).encode("ascii"))
    print("registered:", sock.recv(1024).decode("ascii"), flush=True)
    buffer = ""
    while True:
        chunk = sock.recv(65536)
        if not chunk:
            break
        buffer += chunk.decode("ascii")
        while buffer:
            if buffer[0] == "$":
                print("ack: $", flush=True)
                buffer = buffer[1:]
            elif buffer[0] == "@":
                if len(buffer) < 7 or len(buffer) < 7 + int(buffer[1:7], 16):
                    break
                end = 7 + int(buffer[1:7], 16)
                body, buffer = buffer[7:end], buffer[end:]
                answer_pack(sock, body)
            else:
                # The SDK sends wake-up and sleep commands without the @ length header.
                body, buffer = buffer, ""
                answer_pack(sock, body)
    print("closed", flush=True)


if __name__ == "__main__":
    main(*sys.argv[1:4])
