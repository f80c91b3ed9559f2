#!/bin/bash
# Starts, when not already running, what ZensaZa needs on this machine: an X display (Xvfb :99),
# the common database (MariaDB on 127.0.0.1:3306, with its database, users and schema) and the
# SMTP stand-in (stubs/smtp, port 587). Its state lives in $ZENSAZA_RUN (default /var/tmp/zensaza):
# mariadb/ holds the data, mail/ every message sent.
set -e
cd "$(dirname "$0")/.."
RUN=${ZENSAZA_RUN:-/var/tmp/zensaza}
mkdir -p "$RUN"
setting() { sed -n "s/.*key=\"$1\" value=\"\([^\"]*\)\".*/\1/p" src/App.config; }

# display; a lock or socket left by an Xvfb that is gone (the machine was stopped) is removed first
if ! DISPLAY=:99 xdpyinfo >/dev/null 2>&1; then
  rm -f /tmp/.X99-lock /tmp/.X11-unix/X99
  (setsid Xvfb :99 -screen 0 1280x1024x24 >"$RUN/xvfb.log" 2>&1 &)
  for i in $(seq 50); do DISPLAY=:99 xdpyinfo >/dev/null 2>&1 && break; sleep 0.2; done
fi

# common database
SOCK="$RUN/mariadb.sock"
if ! mariadb-admin --socket="$SOCK" ping >/dev/null 2>&1; then
  if [ ! -d "$RUN/mariadb/mysql" ]; then
    mariadb-install-db --user=root --datadir="$RUN/mariadb" >"$RUN/mariadb-install.log" 2>&1
  fi
  (setsid mariadbd --user=root --datadir="$RUN/mariadb" --socket="$SOCK" --pid-file="$RUN/mariadb.pid" \
    --bind-address=127.0.0.1 --port=3306 --character-set-server=utf8mb4 >"$RUN/mariadb.log" 2>&1 &)
  for i in $(seq 100); do mariadb-admin --socket="$SOCK" ping >/dev/null 2>&1 && break; sleep 0.2; done
fi
DB=$(setting dbName)
mariadb --socket="$SOCK" <<SQL
DROP USER IF EXISTS ''@'localhost';
DROP USER IF EXISTS ''@'$(hostname)';
CREATE DATABASE IF NOT EXISTS \`$DB\` CHARACTER SET utf8mb4;
CREATE USER IF NOT EXISTS '$(setting dbUsernameRead)'@'%' IDENTIFIED BY '$(setting dbPasswordRead)';
CREATE USER IF NOT EXISTS '$(setting dbUsernameWrite)'@'%' IDENTIFIED BY '$(setting dbPasswordWrite)';
GRANT SELECT ON \`$DB\`.* TO '$(setting dbUsernameRead)'@'%';
GRANT SELECT, INSERT, UPDATE ON \`$DB\`.* TO '$(setting dbUsernameWrite)'@'%';
SQL
mariadb --socket="$SOCK" "$DB" < src/CommonDb.sql

# mail stand-in, with a certificate for localhost that Mono trusts
if [ ! -f "$RUN/smtp-cert.pem" ]; then
  openssl req -x509 -newkey rsa:2048 -nodes -days 3650 -subj "/CN=localhost" -addext "subjectAltName=DNS:localhost" \
    -keyout "$RUN/smtp-key.pem" -out "$RUN/smtp-cert.pem" >/dev/null 2>&1
fi
# cert-sync makes the user store hold this list; a new certificate whose subject matches an older
# one's is removed again by its first pass, so a second pass puts it back (and is a no-op otherwise).
cert-sync --user "$RUN/smtp-cert.pem" >/dev/null && cert-sync --user "$RUN/smtp-cert.pem" >/dev/null
if ! (exec 3<>/dev/tcp/127.0.0.1/587) 2>/dev/null; then
  (setsid /usr/bin/python3 stubs/smtp/smtp_server.py "$RUN/smtp-cert.pem" "$RUN/smtp-key.pem" "$RUN/mail" "$(setting smtpPassword)" \
    >"$RUN/smtp.log" 2>&1 &)
  for i in $(seq 50); do (exec 3<>/dev/tcp/127.0.0.1/587) 2>/dev/null && break; sleep 0.2; done
fi
