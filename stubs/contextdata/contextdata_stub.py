#!/usr/bin/env python3
"""Local stand-in of the context-data REST service (ctxdata/rest/1.0/published) that the
HttpGet_* methods of PRIDALOR.CRBService.WebServAccessor call. For tests and trials only: it
listens on 127.0.0.1, refuses every licence login (authWithLUI) and answers the eco and revision
routes under /ctxdata/rest/1.0/published/ from the JSON files under data/ next to this script, in
the service's envelope {retcode, error, payload}; the data routes and file downloads want a
non-empty sessiontoken query (any). Anything it holds no data for gets a non-zero retcode.

    python3 stubs/contextdata/contextdata_stub.py --port 18631

Data: data/<area>/<chapter>_<language>_<version>_<revision>.json per chapter, holding the
chapter route's payload under "contextDataPositionsForChapter" and, under "positions", each
position's route payloads keyed "<H>/<U>/<variable>" ("-" for a part the URL leaves out);
data/<area>/files/<fileUUID>.<ext> are the file downloads. <area> is eco or revision."""
import argparse, json, mimetypes, os, re
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import urlsplit, parse_qs

DATA = os.path.join(os.path.dirname(os.path.abspath(__file__)), "data")
ROUTES = {
    "eco": {"contextDataPositionsForChapter", "ecoDataRatingForPosition", "ecoDataComparisonForPosition",
            "contextFileMetadataForPosition", "contextDataLinksForPosition"},
    "revision": {"contextDataPositionsForChapter", "revisionDetailsForPosition",
                 "contextFileMetadataForPosition", "contextDataLinksForPosition"},
}
# <area>/<route>/chapters/C/languages/L/versions/V/revisions/R[/npkHPositions/H][/npkUPositions/U][/npkVariables/X]
DATA_PATH = re.compile(r"(eco|revision)/(\w+)/chapters/(\d+)/languages/(\w+)/versions/(\d+)/revisions/(\d+)"
                       r"(?:/npkHPositions/(\d+))?(?:/npkUPositions/(\d+))?(?:/npkVariables/(\d+))?$")
FILE_PATH = re.compile(r"(eco|revision)/file/fileUUIDs/([\w-]+)$")
PREFIX = "/ctxdata/rest/1.0/published/"  # the path of the service's base address


def envelope(retcode, error="", payload=None):
    return {"retcode": retcode, "error": error, "payload": payload}


def lookup(area, route, chapter, language, version, revision, h, u, var):
    """The payload the data files hold for this route and these parameters, or None."""
    path = os.path.join(DATA, area, "%s_%s_%s_%s.json" % (chapter, language, version, revision))
    if route not in ROUTES[area] or not os.path.isfile(path):
        return None
    with open(path, encoding="utf-8") as f:
        chapter_data = json.load(f)
    if route == "contextDataPositionsForChapter":
        return None if h or u or var else chapter_data.get(route)
    key = "/".join(p or "-" for p in (h, u, var))
    return chapter_data.get("positions", {}).get(key, {}).get(route)


class Handler(BaseHTTPRequestHandler):
    def send(self, status, body, content_type="application/json; charset=utf-8"):
        if isinstance(body, dict):
            body = json.dumps(body, ensure_ascii=False).encode("utf-8")
        self.send_response(status)
        self.send_header("Content-Type", content_type)
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def do_POST(self):
        self.rfile.read(int(self.headers.get("Content-Length") or 0))
        if urlsplit(self.path).path == PREFIX + "authWithLUI":
            # A licence check the stand-in cannot make: every login is refused.
            self.send(200, envelope(401, "licence unlock info not accepted by the stand-in"))
        else:
            self.send(404, envelope(404, "no such route"))

    def do_GET(self):
        url = urlsplit(self.path)
        path = url.path[len(PREFIX):] if url.path.startswith(PREFIX) else ""
        token = parse_qs(url.query).get("sessiontoken", [""])[0]
        data_match, file_match = DATA_PATH.match(path), FILE_PATH.match(path)
        if not (data_match or file_match):
            return self.send(404, envelope(404, "no such route"))
        if not token:
            return self.send(200, envelope(403, "sessiontoken missing"))
        if file_match:
            area, uuid = file_match.groups()
            folder = os.path.join(DATA, area, "files")
            names = [n for n in os.listdir(folder) if os.path.splitext(n)[0] == uuid]
            if not names:
                return self.send(404, envelope(404, "no file " + uuid))
            with open(os.path.join(folder, names[0]), "rb") as f:
                body = f.read()
            return self.send(200, body, mimetypes.guess_type(names[0])[0] or "application/octet-stream")
        payload = lookup(*data_match.groups())
        if payload is None:
            return self.send(200, envelope(1, "no data for " + path))
        self.send(200, envelope(0, "", payload))


def main():
    parser = argparse.ArgumentParser(description=__doc__.split("\n\n")[0])
    parser.add_argument("--port", type=int, default=18631)
    port = parser.parse_args().port
    server = ThreadingHTTPServer(("127.0.0.1", port), Handler)
    print("context-data stand-in on http://127.0.0.1:%d/" % port, flush=True)
    server.serve_forever()


if __name__ == "__main__":
    main()
