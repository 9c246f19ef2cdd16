#!/bin/bash
# Builds everything and runs all the tests with nunit-console, one assembly at a time; tests of the
# category ExternalData (files or programs that are not in this repository) are left out.
# Prints the totals as "N passed, N failed" and exits non-zero when the build or a test fails.
cd "$(dirname "$0")"
dotnet build ValleVik.slnx -nologo -v quiet || exit 1
if [ -z "$DISPLAY" ] && command -v xvfb-run >/dev/null; then RUN="xvfb-run -a"; fi
passed=0; failed=0
for assembly in AssemblyVersionUpdater.exe ValleVik.dll JALTETORConsoleApplication.exe; do
  (cd bin && $RUN nunit-console -nologo -exclude=ExternalData "$assembly" -xml="TestResult-$assembly.xml") | tee bin/nunit.log
  line=$(grep -E '^Tests run:' bin/nunit.log)
  [ -n "$line" ] || { echo "no results for $assembly"; failed=$((failed + 1)); continue; }
  run=$(echo "$line" | sed -E 's/.*Tests run: ([0-9]+).*/\1/')
  bad=$(echo "$line" | sed -E 's/.*Errors: ([0-9]+), Failures: ([0-9]+).*/\1 + \2/')
  bad=$((bad))
  passed=$((passed + run - bad)); failed=$((failed + bad))
done
echo "$passed passed, $failed failed"
[ "$failed" -eq 0 ]
