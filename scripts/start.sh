#!/bin/bash
# Builds ZensaZa, starts the services (scripts/services.sh) and starts the program on display :99.
cd "$(dirname "$0")/.."
bash scripts/services.sh || exit 1
dotnet build src/ZensaZa.csproj -nologo -v q -clp:NoSummary || exit 1
cd src/bin/Debug/net48
DISPLAY=${DISPLAY:-:99} MONO_IOMAP=all LANG=fr_CH.UTF-8 exec mono ZensaZa.exe
