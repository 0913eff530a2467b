#!/usr/bin/env bash
# Stand-in for the NKService backend, hosted sign-in and Stripe pages: makes its certificate, builds and starts it in the background; `server.sh stop` stops it.
set -e
here="$(cd "$(dirname "${BASH_SOURCE[0]}")" && pwd)"
. "$here/env.sh"
dir="$here/Server"
run="$dir/.run"
pidfile="$run/server.pid"
mkdir -p "$run" "$dir/.cert"
running() { [ -f "$pidfile" ] && kill -0 "$(cat "$pidfile")" 2>/dev/null; }

if [ "$1" = stop ]; then
    if running; then
        pid="$(cat "$pidfile")"
        kill "$pid"
        while kill -0 "$pid" 2>/dev/null; do sleep 0.2; done
        echo "stand-in server stopped"
    fi
    rm -f "$pidfile"
    exit 0
fi
if running; then
    echo "stand-in server already running (pid $(cat "$pidfile"))"
    exit 0
fi

if [ ! -f "$dir/.cert/cert.pem" ]; then
    openssl req -x509 -newkey rsa:2048 -nodes -days 3650 -subj "/CN=localhost" \
        -addext "subjectAltName=IP:127.0.0.1,DNS:localhost" \
        -keyout "$dir/.cert/key.pem" -out "$dir/.cert/cert.pem" 2>"$run/openssl.log"
fi
dotnet build "$dir/Server.csproj" -c Release --nologo -v q --disable-build-servers >"$run/build.log" 2>&1 || { cat "$run/build.log"; exit 1; }
cd "$dir"
nohup dotnet bin/Release/net10.0/Server.dll >"$run/server.log" 2>&1 &
echo $! >"$pidfile"
for _ in $(seq 100); do
    if curl -sf --cacert "$SSL_CERT_FILE" -o /dev/null "$NK_AUTH_URL/stripe/connect"; then
        echo "stand-in server on $NK_AUTH_URL (pid $(cat "$pidfile"), log $run/server.log)"
        exit 0
    fi
    running || break
    sleep 0.2
done
echo "stand-in server did not start; see $run/server.log" >&2
cat "$run/server.log" >&2
exit 1
