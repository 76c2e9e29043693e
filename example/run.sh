#!/usr/bin/env bash
# Builds, starts the stand-in server (stubs/AfipStub) on port 8787, runs the example from this
# folder against it, stops the server and exits with the example's status.
set -e
cd "$(dirname "$0")/.."
dotnet build MiviDex.sln -nologo -v q
mono stubs/AfipStub/bin/Debug/net48/AfipStub.exe 8787 &
stub=$!
trap 'kill $stub 2>/dev/null' EXIT
for i in $(seq 100); do (echo > /dev/tcp/127.0.0.1/8787) 2>/dev/null && break; sleep 0.1; done
cd example
set +e
MONO_IOMAP=all mono bin/Debug/net48/Example.exe
status=$?
exit $status
