#!/usr/bin/env python3
"""Stand-in for the booking web service, on 127.0.0.1:8085.

GET /HerokuCommonAPI/getViewBookings?pancrd=PAN answers with the JSON array of that PAN's bookings
in bookings.json beside this file, and with [] for a PAN that it doesn't hold.
"""
import json
import os
from http.server import BaseHTTPRequestHandler, HTTPServer
from urllib.parse import parse_qs, urlsplit

BOOKINGS = os.path.join(os.path.dirname(os.path.abspath(__file__)), "bookings.json")


class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        url = urlsplit(self.path)
        if url.path != "/HerokuCommonAPI/getViewBookings":
            self.send_error(404)
            return
        pan = parse_qs(url.query).get("pancrd", [""])[0]
        with open(BOOKINGS) as f:
            body = json.dumps(json.load(f).get(pan, [])).encode()
        self.send_response(200)
        self.send_header("Content-Type", "application/json")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)


HTTPServer(("127.0.0.1", 8085), Handler).serve_forever()
