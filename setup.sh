#!/usr/bin/env bash
# Installs what a clean Debian machine (x86-64 or arm64) lacks to build, test and run the game.
set -euo pipefail
cd "$(dirname "$0")"
sudo=""
if [ "$(id -u)" != 0 ]; then sudo=sudo; fi

$sudo apt-get update
$sudo env DEBIAN_FRONTEND=noninteractive apt-get install -y --no-install-recommends \
    xvfb xauth libsdl2-2.0-0 libopenal-dev libfreeimage-dev libfreetype-dev fontconfig \
    ffmpeg fonts-ipafont-gothic fonts-dejavu-core

dotnet tool restore

# mgcb imports sounds with mgcb-ffprobe and mgcb-ffmpeg from linux/ beside mgcb.dll.
tools="${NUGET_PACKAGES:-$HOME/.nuget/packages}/dotnet-mgcb/3.8.3/tools/net8.0/any/linux"
mkdir -p "$tools"
ln -sf /usr/bin/ffprobe "$tools/mgcb-ffprobe"
ln -sf /usr/bin/ffmpeg "$tools/mgcb-ffmpeg"
