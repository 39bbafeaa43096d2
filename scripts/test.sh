#!/usr/bin/env bash
# Installs what is missing, builds, starts MariaDB and the example site for the tests, runs every
# test under mono and stops what it started.
set -euo pipefail
cd "$(dirname "$0")/.."
bash scripts/install.sh
export LANG=C.UTF-8 MONO_IOMAP=all
trap 'bash scripts/site.sh stop; bash scripts/mariadb.sh stop' EXIT
bash scripts/mariadb.sh start
bash scripts/site.sh start
dotnet test tests
