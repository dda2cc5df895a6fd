#!/usr/bin/env python3
"""Stand-in for the desktop program's side of the pipe channel that Piper connects to through
jkpipe: python3 host.py NAME TASKS.json listens on the Unix socket /tmp/NAME, hands out the tasks
of TASKS.json (a JSON array of {"cmd": ..., "parm": {...}}) and prints what the worker reports.
Every message, both ways, is a 4-byte little-endian length followed by that many UTF-8 bytes."""
import json
import os
import socket
import struct
import sys


def read(conn, n):
    data = b''
    while len(data) < n:
        chunk = conn.recv(n - len(data))
        if not chunk:
            raise EOFError
        data += chunk
    return data


def receive(conn):
    return read(conn, struct.unpack('<I', read(conn, 4))[0]).decode('utf-8')


def answer(conn, obj):
    data = json.dumps(obj).encode('utf-8')
    conn.sendall(struct.pack('<I', len(data)) + data)


def main():
    name, tasks_file = sys.argv[1:3]
    with open(tasks_file, encoding='utf-8') as f:
        tasks = json.load(f)
    path = '/tmp/' + name
    if os.path.exists(path):
        os.remove(path)
    server = socket.socket(socket.AF_UNIX, socket.SOCK_STREAM)
    server.bind(path)
    server.listen(1)
    conn, _ = server.accept()
    given = 0
    try:
        print('client %s connected' % receive(conn), flush=True)
        while True:
            msg = json.loads(receive(conn))
            cmd = msg.get('cmd')
            if cmd == 'get_task':
                if given < len(tasks):
                    task = tasks[given]
                    given += 1
                    answer(conn, {'task_id': given, 'cmd': task['cmd'], 'parm': task['parm']})
                else:
                    answer(conn, {'task_id': 0})
            elif cmd in ('progress', 'notify'):
                print(json.dumps(msg, ensure_ascii=False), flush=True)
                answer(conn, {'status': '1'})
                if cmd == 'notify' and msg.get('task_id') == len(tasks):
                    break
    except EOFError:
        pass
    finally:
        conn.close()
        server.close()
        os.remove(path)


if __name__ == '__main__':
    main()
