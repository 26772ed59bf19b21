#!/usr/bin/env python3
"""Stand-in for the Gmail servers, for local runs and tests only, on 127.0.0.1.

HTTP: the unread atom feed (Basic auth) built from the .eml files of a mail folder, and the
sign-in chain ClientLogin -> IssueAuthToken -> TokenAuth. SMTP (plain, no TLS): AUTH PLAIN/LOGIN
checked against the same login, each message received is stored in the mail folder, so what is
sent shows up in the feed.

usage: mailstub.py LOGIN PASSWORD MAILDIR [HTTP_PORT [SMTP_PORT]]"""
import base64, email, email.policy, email.utils, http.server, os, secrets, socketserver, sys, threading, time, urllib.parse, zlib
from xml.sax.saxutils import escape

LOGIN, PASSWORD, MAILDIR = sys.argv[1:4]
HTTP_PORT = int(sys.argv[4]) if len(sys.argv) > 4 else 8025
SMTP_PORT = int(sys.argv[5]) if len(sys.argv) > 5 else 2525
sessions, tokens = set(), set()


def messages():
    """(issued, number, message) for each .eml in MAILDIR, newest first."""
    found = []
    for name in os.listdir(MAILDIR):
        if not name.endswith(".eml"):
            continue
        path = os.path.join(MAILDIR, name)
        with open(path, "rb") as f:
            msg = email.message_from_binary_file(f, policy=email.policy.default)
        stem = name[:-4]
        number = int(stem) if stem.isdigit() else zlib.crc32(stem.encode())
        issued = email.utils.parsedate_to_datetime(msg["Date"]).timestamp() if msg["Date"] else os.path.getmtime(path)
        found.append((issued, number, msg))
    return sorted(found, key=lambda m: m[0], reverse=True)


def feed():
    entries = []
    for issued, number, msg in messages():
        name, addr = email.utils.parseaddr(msg["From"] or "")
        body = msg.get_body(("plain",))
        summary = " ".join(body.get_content().split())[:100] if body else ""
        stamp = time.strftime("%Y-%m-%dT%H:%M:%SZ", time.gmtime(issued))
        entries.append(
            "<entry><title>%s</title><summary>%s</summary><link rel=\"alternate\" href=\"http://127.0.0.1/mail\" type=\"text/html\" />"
            "<modified>%s</modified><issued>%s</issued><id>tag:gmail.google.com,2004:%d</id>"
            "<author><name>%s</name><email>%s</email></author></entry>"
            % (escape(msg["Subject"] or ""), escape(summary), stamp, stamp, number, escape(name or addr), escape(addr)))
    return ('<?xml version="1.0" encoding="UTF-8"?><feed version="0.3" xmlns="http://purl.org/atom/ns#">'
            "<title>Gmail - Inbox for %s</title><tagline>New messages in your Gmail Inbox</tagline><fullcount>%d</fullcount>"
            "<modified>%s</modified>%s</feed>" % (escape(LOGIN), len(entries), time.strftime("%Y-%m-%dT%H:%M:%SZ", time.gmtime()), "".join(entries)))


class Http(http.server.BaseHTTPRequestHandler):
    def answer(self, code, body="", headers=()):
        data = body.encode()
        self.send_response(code)
        for k, v in headers:
            self.send_header(k, v)
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def do_GET(self):
        url = urllib.parse.urlsplit(self.path)
        query = urllib.parse.parse_qs(url.query)
        if url.path.endswith("/feed/atom"):
            expected = "Basic " + base64.b64encode(("%s:%s" % (LOGIN, PASSWORD)).encode()).decode()
            if self.headers.get("Authorization") != expected:
                return self.answer(401, "Unauthorized", [("WWW-Authenticate", 'Basic realm="New mail feed"')])
            return self.answer(200, feed(), [("Content-Type", "application/atom+xml")])
        if url.path.endswith("/TokenAuth"):
            if query.get("auth", [""])[0] in tokens:
                return self.answer(302, "", [("Location", self.path.split("&continue=", 1)[1])])
            return self.answer(403, "Error=BadAuthentication")
        self.answer(200, "<html><body>%s</body></html>" % escape(self.path), [("Content-Type", "text/html")])

    def do_POST(self):
        form = urllib.parse.parse_qs(self.rfile.read(int(self.headers.get("Content-Length", 0))).decode())
        field = lambda k: form.get(k, [""])[0]
        if self.path.endswith("/ClientLogin"):
            if field("Email") != LOGIN or field("Passwd") != PASSWORD:
                return self.answer(403, "Error=BadAuthentication\n")
            sid, lsid = secrets.token_hex(16), secrets.token_hex(16)
            sessions.add((sid, lsid))
            return self.answer(200, "SID=%s\nLSID=%s\nAuth=%s\n" % (sid, lsid, secrets.token_hex(16)))
        if self.path.endswith("/IssueAuthToken"):
            if (field("SID"), field("LSID")) not in sessions:
                return self.answer(403, "Error=BadAuthentication\n")
            token = secrets.token_hex(16)
            tokens.add(token)
            return self.answer(200, token + "\n")
        self.answer(404, "Not found")

    def log_message(self, *args):
        pass


class Smtp(socketserver.StreamRequestHandler):
    def say(self, line):
        self.wfile.write((line + "\r\n").encode())

    def read(self):
        return self.rfile.readline().decode("utf-8", "replace").rstrip("\r\n")

    def check(self, user, password):
        self.authed = user == LOGIN and password == PASSWORD
        self.say("235 Accepted" if self.authed else "535 Authentication failed")

    def handle(self):
        self.authed = False
        self.say("220 127.0.0.1 ESMTP stand-in")
        while True:
            line = self.read()
            verb, _, arg = line.partition(" ")
            verb = verb.upper()
            if verb == "EHLO":
                self.say("250-127.0.0.1")
                self.say("250 AUTH PLAIN LOGIN")
            elif verb == "HELO":
                self.say("250 127.0.0.1")
            elif verb == "AUTH":
                mech, _, initial = arg.partition(" ")
                if mech.upper() == "PLAIN":
                    if not initial:
                        self.say("334 ")
                        initial = self.read()
                    parts = base64.b64decode(initial).decode().split("\0")
                    self.check(parts[1], parts[2])
                elif mech.upper() == "LOGIN":
                    if not initial:
                        self.say("334 VXNlcm5hbWU6")
                        initial = self.read()
                    self.say("334 UGFzc3dvcmQ6")
                    self.check(base64.b64decode(initial).decode(), base64.b64decode(self.read()).decode())
                else:
                    self.say("504 Unrecognized authentication type")
            elif verb in ("MAIL", "RCPT"):
                self.say("250 OK" if self.authed else "530 Authentication required")
            elif verb == "DATA":
                if not self.authed:
                    self.say("530 Authentication required")
                    continue
                self.say("354 End data with <CR><LF>.<CR><LF>")
                lines = []
                while True:
                    raw = self.rfile.readline()
                    if raw in (b".\r\n", b".\n", b""):
                        break
                    lines.append(raw[1:] if raw.startswith(b"..") else raw)
                name = os.path.join(MAILDIR, "%d.eml" % time.time_ns())
                with open(name + ".part", "wb") as f:
                    f.writelines(lines)
                os.rename(name + ".part", name)
                self.say("250 OK stored")
            elif verb in ("RSET", "NOOP"):
                self.say("250 OK")
            elif verb == "QUIT" or not line:
                self.say("221 Bye")
                return
            else:
                self.say("502 Command not implemented")


socketserver.ThreadingTCPServer.allow_reuse_address = True
smtp = socketserver.ThreadingTCPServer(("127.0.0.1", SMTP_PORT), Smtp)
smtp.daemon_threads = True
threading.Thread(target=smtp.serve_forever, daemon=True).start()
http.server.ThreadingHTTPServer(("127.0.0.1", HTTP_PORT), Http).serve_forever()
