#!/usr/bin/env bash
# Starts the back-end stand-in on 127.0.0.1:5080, then the app through examples/Launch; stops the stand-in afterwards.
set -euo pipefail
cd "$(dirname "$0")/../.."
dotnet build DriverApp.sln -nologo -clp:ErrorsOnly
dotnet run --project stubs/Backend --no-build -- --port 5080 &
backend=$!
trap 'kill $backend' EXIT
until curl -s -o /dev/null http://127.0.0.1:5080/_stub/state; do sleep 0.5; done
DRIVERAPP_API_URL=http://127.0.0.1:5080 dotnet run --project examples/Launch --no-build -- "$@"
