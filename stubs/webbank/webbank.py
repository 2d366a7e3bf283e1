#!/usr/bin/env python3
"""Stand-in for the web component bank's server (the real one can't be had); not part of AltaRex.exe.

    python3 stubs/webbank/webbank.py PORT FOLDER [UPLOAD_PAGE]

Listens on 127.0.0.1:PORT (0 picks a free port) and prints "serving FOLDER on http://127.0.0.1:PORT/".
GET serves the files of FOLDER, laid out as CWebCompoManager.GenerateLocalWeb writes them (compo.zip,
img/preview/<code>.png, compo/<file>.apc). A multipart POST to UPLOAD_PAGE (default upload.php, the
name FCGlobal.GetWebUploadPage gives), as FCNetUpload.UploadFileEx sends it, is stored in
FOLDER/upload/<n>/ (n = 0001, 0002, ...): fields/<name> holds each field's value as received (still
HTML-encoded by the client; a file field holds its file name) and files/<file name> the file's bytes.
Python 3 standard library only.
"""
import functools
import http.server
import os
import sys
import threading


class BankHandler(http.server.SimpleHTTPRequestHandler):
    protocol_version = "HTTP/1.1"
    upload_page = "upload.php"
    lock = threading.Lock()

    def do_POST(self):
        if self.path.split("?")[0].lstrip("/") != self.upload_page:
            self.send_error(404)
            return
        ctype = self.headers.get("Content-Type", "")
        if "boundary=" not in ctype:
            self.send_error(400, "multipart/form-data expected")
            return
        boundary = ctype.split("boundary=", 1)[1].split(";")[0].strip().strip('"').encode()
        body = self.rfile.read(int(self.headers.get("Content-Length", 0)))
        fields, files = {}, []
        for part in body.split(b"--" + boundary)[1:]:
            if part.startswith(b"--"):
                break
            head, _, data = part[2:].partition(b"\r\n\r\n")
            data = data[:-2] if data.endswith(b"\r\n") else data
            disp = {}
            for line in head.decode("utf-8", "replace").split("\r\n"):
                if line.lower().startswith("content-disposition:"):
                    for item in line.split(";")[1:]:
                        key, _, value = item.strip().partition("=")
                        disp[key] = value.strip('"')
            if "filename" in disp:
                files.append((os.path.basename(disp["filename"].replace("\\", "/")), data))
                data = disp["filename"].encode("utf-8")
            fields[disp.get("name", "")] = data
        with self.lock:
            root = os.path.join(self.directory, "upload")
            os.makedirs(root, exist_ok=True)
            folder = os.path.join(root, "%04d" % (len(os.listdir(root)) + 1))
            os.makedirs(os.path.join(folder, "fields"))
            os.makedirs(os.path.join(folder, "files"))
        for name, value in fields.items():
            with open(os.path.join(folder, "fields", os.path.basename(name) or "_"), "wb") as f:
                f.write(value)
        for filename, data in files:
            with open(os.path.join(folder, "files", filename or "_"), "wb") as f:
                f.write(data)
        reply = ("stored in upload/" + os.path.basename(folder) + "\n").encode()
        self.send_response(200)
        self.send_header("Content-Type", "text/plain")
        self.send_header("Content-Length", str(len(reply)))
        self.end_headers()
        self.wfile.write(reply)


def main():
    if len(sys.argv) < 3:
        sys.exit(__doc__)
    port, folder = int(sys.argv[1]), os.path.abspath(sys.argv[2])
    if len(sys.argv) > 3:
        BankHandler.upload_page = sys.argv[3]
    handler = functools.partial(BankHandler, directory=folder)
    server = http.server.ThreadingHTTPServer(("127.0.0.1", port), handler)
    print("serving %s on http://127.0.0.1:%d/" % (folder, server.server_address[1]), flush=True)
    try:
        server.serve_forever()
    except KeyboardInterrupt:
        pass


if __name__ == "__main__":
    main()
