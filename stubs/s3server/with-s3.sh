#!/usr/bin/env bash
# Runs a command against the S3 stand-in: starts server.js unless 127.0.0.1:4568 already answers,
# points the plug-in at it with settings only (the AWS SDK's S3 endpoint variable and an HTTP proxy),
# runs the command, then stops the stand-in that it started.
# Usage: stubs/s3server/with-s3.sh COMMAND [ARGUMENT ...]; S3_STAND_IN_DATA names the data folder.
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
answers() { (exec 3<>/dev/tcp/127.0.0.1/4568) 2>/dev/null; }

if ! answers; then
  [ -d "$here/node_modules" ] || (cd "$here" && npm ci --silent >&2)
  node "$here/server.js" "${S3_STAND_IN_DATA:-$here/data}" >/dev/null &
  server=$!
  trap 'kill $server' EXIT
  for _ in $(seq 50); do answers && break; sleep 0.2; done
fi

export AWS_ENDPOINT_URL_S3=http://s3.amazonaws.com http_proxy=http://127.0.0.1:4568
"$@"
