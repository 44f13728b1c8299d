#!/usr/bin/env bash
# Starts the licence-server stand-in in the background and the host (Outlook's stand-in) on a copy of
# the sample store; the stand-in stops when the host closes.
set -eu
cd "$(dirname "$0")/../.."
store=$(mktemp -d)
cp -r stubs/SampleStore/. "$store"
mono stubs/LicenceServer/bin/Debug/net48/LicenceServer.exe 8731 &
server=$!
trap 'kill $server' EXIT
mono stubs/Host/bin/Debug/net48/Host.exe "$store"
