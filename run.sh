#!/usr/bin/env bash
# CW Admin (DalsaRa): `bash run.sh test` installs what is missing, builds and runs the tests;
# `bash run.sh start` starts the stand-ins, then the program.
set -euo pipefail
cd "$(dirname "$0")"
here=$(pwd)

install() {
  local need=()
  command -v mono >/dev/null || need+=(mono-complete)
  command -v xvfb-run >/dev/null || need+=(xvfb xauth)
  command -v socat >/dev/null || need+=(socat)
  command -v cupsd >/dev/null || need+=(cups)
  [ -e /usr/lib/cups/backend/cups-pdf ] || need+=(printer-driver-cups-pdf)
  if [ ${#need[@]} -gt 0 ]; then
    apt-get update -qq
    DEBIAN_FRONTEND=noninteractive apt-get install -y -qq "${need[@]}" >/dev/null
  fi
}

build_stub() { dotnet build stubs/SqlServer -c Release -o stubs/SqlServer/bin -nologo -v q; }

build() {
  build_stub
  dotnet build "$1" -c Release -nologo -v q
}

# The printer: CUPS with cups-pdf as the default printer (reports print to PDF files).
printer() {
  pgrep -x cupsd >/dev/null || cupsd
  for _ in $(seq 50); do lpstat -r >/dev/null 2>&1 && break; sleep 0.2; done
  lpstat -p PDF >/dev/null 2>&1 || lpadmin -p PDF -E -v cups-pdf:/ -m lsb/usr/cups-pdf/CUPS-PDF_opt.ppd
  lpadmin -d PDF
}

# The SQL Server stand-in (stubs/SqlServer) on 127.0.0.1:$1 over the database file $2.
sqlserver() {
  dotnet stubs/SqlServer/bin/SqlServer.dll "$1" "$2" src/DalsaRa/Schema.sql &
  stub=$!
  for _ in $(seq 100); do (exec 3<>"/dev/tcp/127.0.0.1/$1") 2>/dev/null && return; sleep 0.2; done
  echo "SQL Server stand-in did not start" >&2; exit 1
}

export MONO_IOMAP=all
case "${1:-}" in
  test)
    install
    build tests/DalsaRa.Tests.csproj
    printer
    rm -f /tmp/DalsaRa-tests.db
    sqlserver 14331 /tmp/DalsaRa-tests.db
    trap 'kill $stub' EXIT
    runner=$(find ~/.nuget/packages/xunit.runner.console/2.9.3 -name xunit.console.exe -path '*net48*' | head -n 1)
    xvfb-run -a mono "$runner" tests/bin/Release/net48/DalsaRa.Tests.dll -parallel none -noshadow \
      -xml tests/bin/results.xml
    passed=$(grep -o 'passed="[0-9]*"' tests/bin/results.xml | head -n 1 | tr -dc 0-9)
    failed=$(grep -o 'failed="[0-9]*"' tests/bin/results.xml | head -n 1 | tr -dc 0-9)
    echo "$passed passed, $failed failed"
    ;;
  start)
    install
    # Builds only what is not built yet: a software update the program made to its exe stays.
    exe=src/DalsaRa/bin/Release/net48/DalsaRa.exe
    [ -e stubs/SqlServer/bin/SqlServer.dll ] || build_stub
    [ -e "$exe" ] || dotnet build src/DalsaRa/DalsaRa.csproj -c Release -nologo -v q
    printer
    mkdir -p /tmp/DalsaRa/MoveX /tmp/DalsaRa/NewSoftware "$here/data"
    sqlserver 14330 "$here/data/DalsaRa.db"
    # The Linx terminal / Opto board stand-in: socat on 127.0.0.1:9100 appends what it receives
    # to data/device.txt.
    socat -u TCP-LISTEN:9100,bind=127.0.0.1,reuseaddr,fork OPEN:"$here/data/device.txt",creat,append &
    device=$!
    trap 'kill $stub $device' EXIT
    if [ -n "${DISPLAY:-}" ]; then
      mono "$exe"
    else
      xvfb-run -a mono "$exe"
    fi
    ;;
  *) echo "usage: bash run.sh test|start" >&2; exit 2 ;;
esac
