#!/usr/bin/python3
"""Stand-in for ZensaZa's outside mail server (SMTP with STARTTLS on port 587).

Built on Debian's python3-aiosmtpd: it offers STARTTLS with a certificate for localhost, accepts
AUTH (only after STARTTLS) for the password it is given, takes mail only from a signed-in client,
and writes every message it receives, attachments included, as an .eml file into the mail folder.
usage: smtp_server.py CERT KEY MAIL_FOLDER PASSWORD [PORT]
"""
import os, ssl, sys, time, uuid
from aiosmtpd.controller import Controller
from aiosmtpd.smtp import AuthResult

cert, key, folder, password = sys.argv[1:5]
port = int(sys.argv[5]) if len(sys.argv) > 5 else 587
os.makedirs(folder, exist_ok=True)


class SaveMessage:
    async def handle_DATA(self, server, session, envelope):
        name = time.strftime("%Y%m%d-%H%M%S-") + uuid.uuid4().hex[:8] + ".eml"
        with open(os.path.join(folder, name + ".part"), "wb") as f:
            f.write(envelope.original_content or envelope.content)
        os.rename(os.path.join(folder, name + ".part"), os.path.join(folder, name))
        return "250 Message accepted"


def check_login(server, session, envelope, mechanism, auth_data):
    ok = getattr(auth_data, "password", b"") == password.encode()
    return AuthResult(success=ok, handled=False)


context = ssl.create_default_context(ssl.Purpose.CLIENT_AUTH)
context.load_cert_chain(cert, key)
controller = Controller(SaveMessage(), hostname="127.0.0.1", port=port, server_hostname="localhost",
                        tls_context=context, require_starttls=True, auth_require_tls=True, auth_required=True,
                        authenticator=check_login, decode_data=False)
controller.start()
print("SMTP stand-in on port %d, mail in %s" % (port, folder), flush=True)
try:
    while True:
        time.sleep(3600)
finally:
    controller.stop()
