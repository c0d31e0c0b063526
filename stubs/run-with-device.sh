#!/bin/sh
# Stands in for the device and its serial line: makes a pseudo-terminal pair with socat, starts
# the device stand-in (DeviceStub) on one end, and runs a command (by default SMS_Utility) in a
# private mount namespace where the other end is bound over /dev/ttyS0, the one port the program
# lists. ptyioctl.so, preloaded, lets Mono's SerialPort open a pty. Needs root, mono, socat, gcc.
# DEVICE_STUB names the stand-in for commands (tests) that start a second one.
# Usage: stubs/run-with-device.sh [command ...]; DEVICE_ARGS passes options to the stand-in,
# e.g. DEVICE_ARGS="--firmware V2.05 --csq 21 --di 1010".
set -eu
stubs=$(cd "$(dirname "$0")" && pwd)
top=$(dirname "$stubs")
app="$top/src/bin/Debug/net48/SMS_Utility.exe"
device="$stubs/DeviceStub/bin/Debug/net48/DeviceStub.exe"
[ -f "$app" ] || dotnet build "$top/src/SMS_Utility.csproj"
[ -f "$device" ] || dotnet build "$stubs/DeviceStub/DeviceStub.csproj"
dir=$(mktemp -d)
gcc -shared -fPIC -o "$dir/ptyioctl.so" "$stubs/ptyioctl.c" -ldl
socat -d pty,raw,echo=0,link="$dir/app" pty,raw,echo=0,link="$dir/dev" &
socat_pid=$!
device_pid=
trap 'kill $device_pid $socat_pid 2>/dev/null; rm -rf "$dir"' EXIT
trap 'exit 130' INT TERM
while [ ! -e "$dir/app" ] || [ ! -e "$dir/dev" ]; do sleep 0.1; done
export LD_PRELOAD="$dir/ptyioctl.so" DEVICE_STUB="$device"
mono "$device" "$dir/dev" ${DEVICE_ARGS:-} &
device_pid=$!
[ $# -gt 0 ] || set -- mono "$app"
PTY=$(readlink -f "$dir/app") unshare -m sh -c 'mount --bind "$PTY" /dev/ttyS0 && exec "$@"' sh "$@"
