#!/usr/bin/env python3
"""Stand-in for the vendor's web API (vip.vendor.example, www.vendor.example). The program reaches
it as its HTTP proxy (http_proxy), so each request arrives here with its full URL.
  api.php?action=GetInfo&auth=X  -> the OEM name given with --agent X=NAME, else 0
  Api/SetupCount?type=T&agent=X  -> counted and logged, one line a request
  update/update-mstsc.txt        -> <version>#<notes>, with the version given by --version
"""
import argparse
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs, urlsplit

parser = argparse.ArgumentParser()
parser.add_argument("--port", type=int, default=8899)
parser.add_argument("--agent", action="append", default=[], help="X=NAME: agent X's OEM name")
parser.add_argument("--version", default="1.0.0.0", help="version offered by the update file")
parser.add_argument("--log", default="vendor.log")
args = parser.parse_args()
names = dict(agent.split("=", 1) for agent in args.agent)
counts = {}


class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        url = urlsplit(self.path)
        query = {key: values[0] for key, values in parse_qs(url.query).items()}
        if url.path.endswith("/api.php") and query.get("action") == "GetInfo":
            body = names.get(query.get("auth", ""), "0")
        elif url.path.endswith("/Api/SetupCount"):
            agent = query.get("agent", "")
            counts[agent] = counts.get(agent, 0) + 1
            with open(args.log, "a", encoding="utf-8") as log:
                log.write("SetupCount type=%s agent=%s count=%d\n" % (query.get("type", ""), agent, counts[agent]))
            body = "ok"
        elif url.path.endswith("/update/update-mstsc.txt"):
            body = args.version + "#新版本"
        else:
            self.send_error(404)
            return
        data = body.encode("utf-8")
        self.send_response(200)
        self.send_header("Content-Type", "text/plain; charset=utf-8")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)


ThreadingHTTPServer(("127.0.0.1", args.port), Handler).serve_forever()
