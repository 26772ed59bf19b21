#!/bin/bash
# Local run: starts the stand-ins (Xvfb with a tray, mailstub.py, the registry seed, the shell32
# and browser stand-ins) once, then runs Notify2 from a copy of the build whose config points
# the server settings at 127.0.0.1. usage: stubs/local.sh [setup | /tray | /send FILE | ...]
set -e
root=$(cd "$(dirname "$0")/.." && pwd)
work=${NOTIFY2_WORK:-/tmp/notify2}
export DISPLAY=${DISPLAY:-:99} TEMP=$work/temp BROWSER_LOG=$work/browser.log
export PATH=$root/stubs/bin:$PATH LD_LIBRARY_PATH=$root/stubs/lib${LD_LIBRARY_PATH:+:$LD_LIBRARY_PATH}
mkdir -p "$work/mail" "$work/temp" "$root/stubs/lib"
[ -f "$root/stubs/lib/libshell32.so" ] || gcc -shared -fPIC -o "$root/stubs/lib/libshell32.so" "$root/stubs/shell32.c"
"$root/stubs/seed-registry.sh"
if ! xdpyinfo >/dev/null 2>&1; then
	Xvfb "$DISPLAY" -screen 0 1024x768x24 >/dev/null 2>&1 &
	sleep 1
	trayer --edge bottom --align right --widthtype pixel --width 120 >/dev/null 2>&1 &
fi
if ! (exec 3<>/dev/tcp/127.0.0.1/8025) 2>/dev/null; then
	python3 "$root/stubs/mailstub.py" "${NOTIFY2_LOGIN:-user}" "${NOTIFY2_PASSWORD:-secret}" "$work/mail" 8025 2525 &
	sleep 1
fi
[ -f "$root/src/bin/Debug/net48/Notify2.exe" ] || dotnet build "$root/src/Notify2.csproj"
mkdir -p "$work/app"
cp "$root"/src/bin/Debug/net48/* "$work/app/"
sed -i -e 's#https://mail.google.com/mail#http://127.0.0.1:8025/mail#; s#https://www.google.com/accounts#http://127.0.0.1:8025/accounts#' \
	-e 's#<value>smtp.gmail.com</value>#<value>127.0.0.1</value>#; s#<value>587</value>#<value>2525</value>#; s#<value>True</value>#<value>False</value>#' \
	"$work/app/Notify2.exe.config"
[ "$1" = setup ] || exec mono "$work/app/Notify2.exe" "$@"
