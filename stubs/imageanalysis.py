#!/usr/bin/env python3
# Stand-in for the Python image analysis service (HandshakeMiddleware/analyseSingleImage),
# which is not to be had here. It listens on 127.0.0.1:5000 and answers GET and POST in JSON
# with what it reads from the request: the method, the headers platform, Device,
# GestureType and Gesture, and the format and size of each image in the body.
import base64
import json
import struct
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer


def describe(image):
    if image.startswith(b"\x89PNG\r\n\x1a\n") and image[12:16] == b"IHDR":
        width, height = struct.unpack(">II", image[16:24])
        return "png %dx%d" % (width, height)
    at = 2
    while image.startswith(b"\xff\xd8") and image[at:at + 1] == b"\xff" and at + 9 <= len(image):
        marker = image[at + 1]
        if 0xC0 <= marker <= 0xCF and marker not in (0xC4, 0xC8, 0xCC):
            height, width = struct.unpack(">HH", image[at + 5:at + 9])
            return "jpeg %dx%d" % (width, height)
        at += 2 + struct.unpack(">H", image[at + 2:at + 4])[0]
    raise ValueError("not a PNG or JPEG image")


class Handler(BaseHTTPRequestHandler):
    protocol_version = "HTTP/1.1"

    def answer(self):
        body = self.rfile.read(int(self.headers.get("Content-Length") or 0))
        if not body:
            images = []
        elif self.headers.get_content_type() == "application/json":
            sent = json.loads(body)
            images = [base64.b64decode(sent["Binary1"]), base64.b64decode(sent["Binary2"])]
        else:
            images = [body]
        try:
            found = ", ".join(describe(image) for image in images) or "no image"
            status, reply = 200, {"analysis": "%s %s %s %s Gesture=%s: %s" % (
                self.command, self.headers["platform"], self.headers["Device"],
                self.headers["GestureType"], self.headers["Gesture"], found)}
        except ValueError as error:
            status, reply = 415, {"error": str(error)}
        data = json.dumps(reply).encode()
        self.send_response(status)
        self.send_header("Content-Type", "application/json")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    do_GET = do_POST = answer


if __name__ == "__main__":
    ThreadingHTTPServer(("127.0.0.1", 5000), Handler).serve_forever()
