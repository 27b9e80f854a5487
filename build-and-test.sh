#!/usr/bin/env bash
# Builds the program, the stand-ins and the tests, then runs the tests under Mono.
# The tests open Windows Forms: a display is needed (DISPLAY set, or run it under xvfb-run -a).
set -eo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all LANG=nb_NO.UTF-8
dotnet build LabelDesigner.sln -nologo -clp:ErrorsOnly
# The runner goes beside the tests, so that the program's folder (Application.StartupPath) holds
# the printer program template and the weight types, as it does beside LabelDesigner.exe.
cp -n "${NUGET_PACKAGES:-$HOME/.nuget/packages}"/xunit.runner.console/2.9.3/tools/net48/* tests/bin/
mono tests/bin/xunit.console.exe tests/bin/LabelDesigner.Tests.dll -noshadow | tee /tmp/labeldesigner-tests.log | grep -v '^\[log\]'
sed -n 's/.*Total: \([0-9]*\), Errors: \([0-9]*\), Failed: \([0-9]*\),.*/echo "tests: $((\1-\2-\3)) passed, $((\2+\3)) failed"/p' /tmp/labeldesigner-tests.log | sh
