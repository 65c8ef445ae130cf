#!/bin/bash
# Builds everything, starts the site (start.sh), runs the tests against it and stops the site,
# whatever the result; exits with the tests' result.
cd "$(dirname "$0")"
dotnet build WebApplication1.sln -v q -nologo || exit 1
mkdir -p .run
./start.sh > .run/start.log 2>&1 &
SITE=$!
trap 'kill $SITE 2>/dev/null; wait $SITE' EXIT
for i in $(seq 120); do
    curl -sf -o /dev/null http://127.0.0.1:8080/TestOWCChart.aspx && break
    sleep 1
done
# ExportPictuire joins its folder and file name with a backslash; Mono maps it to a real path.
MONO_IOMAP=all dotnet test WebApplication1.sln --no-build
