#!/usr/bin/env python3
"""Stand-in for the game's server: serves the update file that CheckForUpdates reads and records the
purchase records that RecordBuyToHZ sends (GET /record/orders lists them, one JSON object a line).
It speaks HTTPS only, as the game's addresses name it. They name the host updates.example; an
/etc/hosts line points it at this machine, whose trusted certificates hold CERT.
Usage: python3 stubs/server.py CERT KEY [PORT]   (default 443)"""
import json
import ssl
import sys
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs, urlparse

UPDATE = """<?xml version="1.0" encoding="utf-8"?>
<updates>
  <google_iab version="1.1.0" link="market://details?id=com.example.motoracing"
    title="发现新版本" desc="新版本1.1.0已发布。\\n更多赛道，更快的摩托车！"
    title_en="New version" desc_en="Version 1.1.0 is out.\\nMore tracks, faster motorbikes!" />
</updates>
"""

orders = []


class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        url = urlparse(self.path)
        if url.path == "/update/moto_gp_update.xml":
            self.reply(UPDATE, "text/xml; charset=utf-8")
        elif url.path == "/record/buy":
            query = parse_qs(url.query)
            order = {name: query.get(name, [""])[0] for name in ("orderId", "amount", "key")}
            orders.append(order)
            print("order recorded:", json.dumps(order), flush=True)
            self.reply("ok", "text/plain")
        elif url.path == "/record/orders":
            self.reply("".join(json.dumps(o) + "\n" for o in orders), "text/plain")
        else:
            self.send_error(404)

    def reply(self, text, content_type):
        body = text.encode("utf-8")
        self.send_response(200)
        self.send_header("Content-Type", content_type)
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def log_message(self, format, *args):
        pass


if __name__ == "__main__":
    port = int(sys.argv[3]) if len(sys.argv) > 3 else 443
    server = ThreadingHTTPServer(("127.0.0.1", port), Handler)
    context = ssl.SSLContext(ssl.PROTOCOL_TLS_SERVER)
    context.load_cert_chain(sys.argv[1], sys.argv[2])
    server.socket = context.wrap_socket(server.socket, server_side=True)
    server.serve_forever()
