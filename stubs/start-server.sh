#!/usr/bin/env bash
# Points the game's placeholder host at this machine (an /etc/hosts line) and starts the game's
# server stand-in (stubs/server.py) in the background, unless it already answers.
here=$(cd "$(dirname "$0")" && pwd)
grep -q "updates.example" /etc/hosts || echo "127.0.0.1 updates.example" >> /etc/hosts
if ! curl -s -o /dev/null http://updates.example/record/orders; then
  nohup python3 "$here/server.py" > /tmp/moto-server.log 2>&1 &
  for i in $(seq 50); do curl -s -o /dev/null http://updates.example/record/orders && break; sleep 0.1; done
fi
