#!/usr/bin/env bash
# Stops what stubs/start.sh started (same REF_RUN_DIR).
ROOT="$(cd "$(dirname "$0")/.." && pwd)"
RUN="${REF_RUN_DIR:-$ROOT/stubs/.run}"
for p in "$RUN"/*.pid; do
  [ -f "$p" ] && kill "$(cat "$p")" 2>/dev/null && rm -f "$p"
done
true
