#!/usr/bin/env bash
# Installs what is missing, builds, starts MariaDB for the tests, runs every test under mono and
# stops what it started.
set -euo pipefail
cd "$(dirname "$0")/.."
bash scripts/install.sh
trap 'bash scripts/mariadb.sh stop' EXIT
bash scripts/mariadb.sh start
export MONO_IOMAP=all
dotnet test tests
