# Builds the probe, then runs it under mono on a fresh stand-in desktop for each case.
cd "$(dirname "$0")/.." && dotnet build src/windows -nologo -v q || exit 1
out=src/windows/bin/Debug/net48
export USER32_WINDOWS="$(mktemp)"
passed=0 failed=0

# EXPECTED PREVIOUS [TEAMS-WINDOW...]: $pid in the first two is the ms-teams process
run() {
    expected=$1 previous=$2 pid=; shift 2
    echo '1 hangup-button' > "$USER32_WINDOWS"
    if [ $# -gt 0 ]; then
        $out/ms-teams "$@" & pid=$!
        until [ "$(wc -l < "$USER32_WINDOWS")" -gt $# ]; do sleep 0.1; done
    fi
    got=$(eval mono $out/TeamsCallWindow.exe $previous)
    [ -n "$pid" ] && kill $pid
    if [ "$got" = "$(eval echo $expected)" ]; then passed=$((passed + 1))
    else failed=$((failed + 1)); echo "FAIL: $* $previous: $got, not $expected"; fi
}

run absent ''
run '$pid:5' '' 'hidden hangup-button' hung prejoin-join-button hangup-btn
run prejoin '' rejoin-button
run unknown '' hung prejoin-join-button
run absent '' ''
run unknown '$pid:2' ''
echo "$passed passed, $failed failed"
[ $failed = 0 ]
