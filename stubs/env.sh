# Stand-in for the NKService backend, hosted sign-in and Stripe pages: settings that point the app at the stand-in server (source it: . stubs/env.sh).
_nk_dir="$(cd "$(dirname "${BASH_SOURCE[0]:-$0}")" && pwd)"
_nk="https://127.0.0.1:${NK_STANDIN_PORT:=5443}"
export NK_STANDIN_PORT
export NK_SERVICE_URL="$_nk/NKService.svc"
export NK_AUTH_URL="$_nk"
export NK_STRIPE_CONNECT_URL="$_nk/stripe/connect"
export NK_PAYMENTS_URL="$_nk/api/MIVOBEX/"
export NK_STRIPE_CONNECT_API="$_nk/api/MIVOBEX/stripe/connect"
export NK_DOCS_VIEWER="$_nk/gview?embedded=true&url={0}"
export SSL_CERT_FILE="$_nk_dir/Server/.cert/cert.pem"
unset _nk _nk_dir
