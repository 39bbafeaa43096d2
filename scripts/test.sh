#!/usr/bin/env bash
# Installs what is missing, builds, and runs every test under mono.
set -euo pipefail
cd "$(dirname "$0")/.."
bash scripts/install.sh
export MONO_IOMAP=all
dotnet test tests
