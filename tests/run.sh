#!/usr/bin/env bash
# The test command: builds, then runs the tests under Xvfb against an S3 stand-in with a fresh data folder.
set -euo pipefail
top=$(cd "$(dirname "$0")/.." && pwd)
dotnet build "$top/tests/Tests.csproj" -nologo -v q -clp:ErrorsOnly
data=$(mktemp -d)
trap 'rm -rf "$data"' EXIT
S3_STAND_IN_DATA=$data "$top/stubs/s3server/with-s3.sh" \
  xvfb-run -a timeout 1800 dotnet test "$top/tests/Tests.csproj" --no-build -nologo
