#!/usr/bin/env bash
# Installs the Debian packages the library, its tests and the example site need, when missing.
set -euo pipefail
packages="mono-complete libgdiplus mariadb-server mono-fastcgi-server4 nginx-light curl"
missing=""
for p in $packages; do
    dpkg -s "$p" >/dev/null 2>&1 || missing="$missing $p"
done
if [ -n "$missing" ]; then
    apt-get update -qq
    DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $missing >/dev/null
fi
