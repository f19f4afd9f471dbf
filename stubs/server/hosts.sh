#!/usr/bin/env bash
# Points every host name the app's code uses (the *.example hosts in src/, reachability probes
# included) at 127.0.0.1 in /etc/hosts, where the event backend replacement listens. Idempotent:
# the marked line is replaced on each run. Runs as root.
set -euo pipefail
src="$(cd "$(dirname "${BASH_SOURCE[0]}")/../../src" && pwd)"
names=$(grep -rhoE '[a-z0-9-]+(\.[a-z0-9-]+)*\.example\b' "$src" --include='*.cs' | sort -u | tr '\n' ' ')
mark='# telneto event backend replacement'
# /etc/hosts may be a bind mount: rewrite it in place instead of replacing the file.
kept=$(grep -vF "$mark" /etc/hosts || true)
printf '%s\n127.0.0.1 %s%s\n' "$kept" "$names" "$mark" > /etc/hosts
