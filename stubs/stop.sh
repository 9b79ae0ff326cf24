#!/usr/bin/env bash
# Stops what stubs/start.sh started (same REF_RUN_DIR) and waits until each has gone.
ROOT="$(cd "$(dirname "$0")/.." && pwd)"
RUN="${REF_RUN_DIR:-$ROOT/stubs/.run}"
for p in "$RUN"/*.pid; do
  [ -f "$p" ] || continue
  pid="$(cat "$p")"
  kill "$pid" 2>/dev/null && for _ in $(seq 1 40); do kill -0 "$pid" 2>/dev/null || break; sleep 0.25; done
  rm -f "$p"
done
true
