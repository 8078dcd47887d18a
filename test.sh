#!/bin/sh
# Builds everything, then runs every test assembly under Mono inside Xvfb.
# The last line printed is "N passed, N failed".
set -e
cd "$(dirname "$0")"
./build.sh
packages=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')
runner="$packages/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe"
mkdir -p out
rm -f out/*.xml
status=0
for dll in tests/*/bin/Release/*.Tests.dll; do
  [ -f "$dll" ] || continue
  name=$(basename "$dll" .dll)
  MONO_IOMAP=all xvfb-run -a -s "-screen 0 1280x1024x24" mono "$runner" "$dll" -noshadow -parallel none -xml "out/$name.xml" || status=1
done
python3 - <<'PY'
import glob, xml.etree.ElementTree as ET
p = f = 0
for x in glob.glob("out/*.xml"):
    for a in ET.parse(x).getroot().iter("assembly"):
        p += int(a.get("passed", 0)); f += int(a.get("failed", 0)) + int(a.get("errors", 0))
print(f"{p} passed, {f} failed")
PY
exit $status
