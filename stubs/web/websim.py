#!/usr/bin/env python3
"""Stand-in for the web servers the program downloads from: the update site (the version file
current.version.txt that ProgramOptions.CheckVersion reads and the setup the DownLoad dialog
fetches) and the Minor Planet Center (Soft00Cmt.txt, MPCORB.DAT for dlgOrbitalElements). A plain
HTTP proxy on 127.0.0.1: point http_proxy at it and it answers GET http://<any host>/.../<name>
with files/<name>, 404 for anything else. The version file's first line can be replaced
(--version), and its third line is always the size of the setup its second line names.
Prints "port N" once listening. Python 3 standard library only."""
import argparse, os, sys
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import urlsplit

FILES = os.path.join(os.path.dirname(os.path.abspath(__file__)), 'files')


def version_file(path, version):
    lines = open(path).read().split('\n')[:2]
    if version:
        lines[0] = version
    setup = os.path.join(FILES, os.path.basename(urlsplit(lines[1]).path))
    return ('\n'.join(lines + [str(os.path.getsize(setup))]) + '\n').encode()


class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        name = os.path.basename(urlsplit(self.path).path)
        path = os.path.join(FILES, name)
        if not name or not os.path.isfile(path):
            self.send_error(404)
            return
        body = version_file(path, self.server.version) if name == 'current.version.txt' else open(path, 'rb').read()
        self.send_response(200)
        self.send_header('Content-Type', 'text/plain' if name.lower().endswith(('.txt', '.dat')) else 'application/octet-stream')
        self.send_header('Content-Length', str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def log_message(self, fmt, *args):
        sys.stderr.write('websim: %s\n' % (fmt % args))


def main():
    ap = argparse.ArgumentParser(description=__doc__.split('\n')[0])
    ap.add_argument('--port', type=int, default=8080, help='0 picks a free port')
    ap.add_argument('--version', help='first line of current.version.txt, e.g. V2.3.9 (the running one) or V2.4.0')
    args = ap.parse_args()
    server = ThreadingHTTPServer(('127.0.0.1', args.port), Handler)
    server.version = args.version
    print('port %d' % server.server_address[1], flush=True)
    try:
        server.serve_forever()
    except KeyboardInterrupt:
        pass


if __name__ == '__main__':
    main()
