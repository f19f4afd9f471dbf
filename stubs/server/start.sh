#!/usr/bin/env bash
# Starts the event backend replacement in the background (as root: ports 80 and 443) and waits until
# it answers: builds it, points the host names at 127.0.0.1 (hosts.sh), writes its log to
# $TELNETO_SERVER_LOG (default /tmp/telneto-server.log) and exports SSL_CERT_FILE, so the app's process
# trusts its certificate. Run it or source it (.ci/run sources it); stop it with
#   kill "$(cat /tmp/telneto-server.pid)"
telneto_server_start() {
  local dir art log pidfile i
  dir="$(cd "$(dirname "${BASH_SOURCE[0]}")" && pwd)"
  art="${TELNETO_SERVER_ARTIFACTS:-/tmp/art-server}"
  log="${TELNETO_SERVER_LOG:-/tmp/telneto-server.log}"
  pidfile=/tmp/telneto-server.pid
  dotnet build "$dir/Server.csproj" --artifacts-path "$art" -v q -nologo >"$log.build" 2>&1 || { cat "$log.build" >&2; return 1; }
  bash "$dir/hosts.sh" || return 1
  # A server this script started before is stopped first, so the new one starts with the seed's data.
  if [ -f "$pidfile" ] && kill -0 "$(cat "$pidfile")" 2>/dev/null; then
    kill "$(cat "$pidfile")"
    while kill -0 "$(cat "$pidfile")" 2>/dev/null; do sleep 0.2; done
  fi
  nohup dotnet "$art/bin/Server/debug/TelneTo.Server.dll" "$dir" >"$log" 2>&1 &
  echo $! >"$pidfile"
  for i in $(seq 1 60); do
    kill -0 "$(cat "$pidfile")" 2>/dev/null || break
    if curl -sf --cacert "$dir/.cert/trust.pem" https://www.conference-service.example/schedservice/servertime.json >/dev/null 2>&1; then
      export SSL_CERT_FILE="$dir/.cert/trust.pem"
      echo "event backend replacement up (pid $(cat "$pidfile"), log $log)"
      echo "SSL_CERT_FILE=$SSL_CERT_FILE"
      return 0
    fi
    sleep 1
  done
  echo "event backend replacement did not answer; see $log" >&2
  return 1
}
telneto_server_start
