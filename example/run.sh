#!/usr/bin/env bash
# The start: builds the example host and runs it against the S3 stand-in with the arguments given;
# `configure` opens its window on $DISPLAY, or under xvfb-run where there is none.
# Usage: example/run.sh COMMAND [Name=Value ...] [ARGUMENT ...]
set -euo pipefail
top=$(cd "$(dirname "$0")/.." && pwd)
build=$(dotnet build "$top/example/Example.csproj" -nologo -v q) || { echo "$build" >&2; exit 1; }
run=(mono "$top/example/bin/Debug/net48/Example.exe" "$@")
if [ "${1:-}" = configure ] && [ -z "${DISPLAY:-}" ]; then run=(xvfb-run -a timeout 600 "${run[@]}"); fi
exec "$top/stubs/s3server/with-s3.sh" "${run[@]}"
