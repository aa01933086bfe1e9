#!/usr/bin/env bash
# Starts MisaLix under Mono with the stand-ins of this machine: the mount stand-in (LX200 on
# /dev/ttyUSB9, DA1 on /dev/ttyUSB10, Gemini on /dev/ttyUSB11 and HTTP 8082, StarBook HTTP 80),
# the pty shim, the native device stand-ins and, when stubs/web exists, the web stand-in.
# On a headless machine: xvfb-run -a bash start.sh
set -euo pipefail
cd "$(dirname "$0")"
out="$PWD/bin/Debug/net48"
[ -f "$out/MisaLix.exe" ] || dotnet build MisaLix.csproj -v q -nologo >/dev/null
export MONO_IOMAP=all LD_LIBRARY_PATH="$out" FIREBIRD_LOCK="$out/firebird-lock" MISALIX_STUB_LOG="${MISALIX_STUB_LOG:-/tmp/misalix-stubs.log}"
pids=()
trap 'kill "${pids[@]}" 2>/dev/null || true' EXIT
if [ ! -e /dev/ttyUSB9 ]; then
    python3 stubs/mount/mountsim.py --pty lx200:/dev/ttyUSB9 --pty da1:/dev/ttyUSB10 \
        --pty gemini:/dev/ttyUSB11 --gemini-http 8082 --starbook-http 80 \
        --log "${MOUNTSIM_LOG:-/tmp/mountsim.log}" & pids+=($!)
fi
if [ -f stubs/web/websim.py ]; then
    python3 stubs/web/websim.py --port 8089 & pids+=($!)
    export http_proxy=http://127.0.0.1:8089
fi
# The mount settings point at this machine: StarBook's address (registry) and Gemini's (Gemini.cfg).
csharp -e 'var k = Microsoft.Win32.Registry.LocalMachine.CreateSubKey("Software\\StarBook.NET");
    if (k.GetValue("IP") == null) k.SetValue("IP", "127.0.0.1");' >/dev/null
[ -f "$out/Gemini.cfg" ] || printf '[Settings]\nPort=ethernet\nIP=127.0.0.1:8082\n' > "$out/Gemini.cfg"
sleep 1
LD_PRELOAD="$PWD/stubs/mount/libptyshim.so" mono "$out/MisaLix.exe"
