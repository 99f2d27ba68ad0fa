#!/usr/bin/env bash
# Points the game's placeholder host at this machine (an /etc/hosts line), makes it a certificate that
# this machine trusts, and starts the game's server stand-in (stubs/server.py, HTTPS) in the background,
# unless it already answers.
here=$(cd "$(dirname "$0")" && pwd)
grep -q "updates.example" /etc/hosts || echo "127.0.0.1 updates.example" >> /etc/hosts
cert=/usr/local/share/ca-certificates/updates-example.crt
key=/etc/ssl/private/updates-example.key
if [ ! -f "$cert" ]; then
  openssl req -x509 -newkey rsa:2048 -nodes -days 3650 -subj /CN=updates.example \
    -addext subjectAltName=DNS:updates.example -keyout "$key" -out "$cert" 2>/dev/null
  update-ca-certificates >/dev/null 2>&1
fi
if ! curl -s -o /dev/null https://updates.example/record/orders; then
  nohup python3 "$here/server.py" "$cert" "$key" > /tmp/moto-server.log 2>&1 &
  for i in $(seq 50); do curl -s -o /dev/null https://updates.example/record/orders && break; sleep 0.1; done
fi
