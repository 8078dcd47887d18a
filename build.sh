#!/bin/sh
# Builds the whole suite: the native stand-ins with gcc, then every project of ReportSuite.sln.
set -e
cd "$(dirname "$0")"
for mk in stubs/*/Makefile; do
  [ -f "$mk" ] && make -s -C "$(dirname "$mk")"
done
dotnet build ReportSuite.sln -c Release -nologo -v q "$@"
