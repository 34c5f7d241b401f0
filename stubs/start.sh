#!/usr/bin/env bash
# Starts AlleTo here with its stand-ins: the vendor web API as http_proxy on 127.0.0.1:8899, the
# remote-desktop server on 127.0.0.1:3389, the install folder ALLETO_RUNPATH (default ~/AlleTo/)
# and ~/Desktop. Usage: bash stubs/start.sh [path/to/xxx_Mstsc.exe]
# ALLETO_AGENTS="abc=蓝天" gives agents' OEM names; ALLETO_NEW_VERSION the version update-mstsc.txt offers.
# The stand-ins' logs go to ALLETO_LOGS (default ~/alleto-stubs).
set -u
here=$(cd "$(dirname "$0")" && pwd)
exe=${1:-$here/../src/bin/Debug/net48/AlleTo_Mstsc.exe}
[ -f "$exe" ] || dotnet build "$here/../src/AlleTo.csproj" >/dev/null || exit 1
export ALLETO_RUNPATH=${ALLETO_RUNPATH:-$HOME/AlleTo/}
logs=${ALLETO_LOGS:-$HOME/alleto-stubs}
mkdir -p "$HOME/Desktop" "$logs"
agents=()
for agent in ${ALLETO_AGENTS:-}; do agents+=(--agent "$agent"); done
python3 "$here/vendor_api.py" --version "${ALLETO_NEW_VERSION:-1.0.0.0}" --log "$logs/vendor.log" "${agents[@]}" &
vendor=$!
python3 "$here/rdp_server.py" --log "$logs/rdp_server.log" &
rdp=$!
trap 'kill $vendor $rdp 2>/dev/null' EXIT
sleep 1
http_proxy=http://127.0.0.1:8899 mono "$exe"
# Started outside the install folder, the program starts its installed copy and exits.
while pgrep -f "mono[^ ]* $ALLETO_RUNPATH" >/dev/null; do sleep 1; done
