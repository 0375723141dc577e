"""Stand-in for the web (the search engine and the lyrics sites can't be had here).

An HTTP proxy on 127.0.0.1 at the port given (0: any free one; the port is printed). A request for
http://HOST/PATH gets the file sites/HOST/PATH beside this script, or a 404; /search?q=...&num=N on
any host answers a results page linking to the stored pages whose <title> holds every word of q.
"""
import html
import http.server
import os
import re
import sys
import urllib.parse

SITES = os.path.join(os.path.dirname(os.path.abspath(__file__)), "sites")


def stored_pages():
    """Yields (address, title) of every stored page, in path order."""
    for folder, _, files in sorted(os.walk(SITES)):
        for name in sorted(files):
            path = os.path.join(folder, name)
            with open(path, encoding="utf-8") as page:
                title = re.search(r"<title>(.*?)</title>", page.read(), re.S)
            if title:
                yield "http://" + os.path.relpath(path, SITES), html.unescape(title.group(1))


def words(text):
    return set(re.findall(r"\w+", text.lower()))


class Handler(http.server.BaseHTTPRequestHandler):
    def do_GET(self):
        address = urllib.parse.urlsplit(self.path)
        host = address.netloc or self.headers.get("Host", "")
        if address.path == "/search":
            query = urllib.parse.parse_qs(address.query)
            wanted = words(query.get("q", [""])[0].replace("allintitle:", " "))
            found = [(link, title) for link, title in stored_pages() if wanted <= words(title)]
            found = found[:int(query.get("num", ["10"])[0])]
            body = "<html><body>%s</body></html>" % "".join(
                '<p><a href="%s">%s</a></p>\n' % (link, html.escape(title)) for link, title in found)
            self.answer(200, body.encode("utf-8"))
            return
        path = os.path.join(SITES, host, address.path.lstrip("/"))
        if os.path.isfile(path):
            with open(path, "rb") as page:
                self.answer(200, page.read())
        else:
            self.answer(404, b"<html><body>Not found</body></html>")

    def answer(self, status, body):
        self.send_response(status)
        self.send_header("Content-Type", "text/html; charset=utf-8")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)


if __name__ == "__main__":
    server = http.server.ThreadingHTTPServer(("127.0.0.1", int(sys.argv[1])), Handler)
    print(server.server_address[1], flush=True)
    server.serve_forever()
