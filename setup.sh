#!/bin/sh
# Installs what the build, the tests and the program need (run as root, on Debian).
set -e
export DEBIAN_FRONTEND=noninteractive
apt-get update
apt-get install -y mono-complete xvfb xauth fonts-dejavu-core fonts-open-sans fonts-croscore \
    fonts-anonymous-pro fonts-noto-core fonts-liberation
# Game.cs opens its fonts in /usr/share/fonts/truetype/: link each name that is not there yet.
cd /usr/share/fonts/truetype
link() { [ -e "$2" ] || ln -s "$1" "$2"; }
link dejavu/DejaVuSerif.ttf DejaVuSerif.ttf
link open-sans/OpenSans-Light.ttf OpenSans-Light.ttf
link croscore/Tinos-Bold.ttf Tinos-Bold.ttf
link "anonymous-pro/Anonymous Pro.ttf" AnonymousPro-Regular.ttf
# Stand-ins for the three that no Debian package here ships.
link noto/NotoSerif-Bold.ttf DroidSerif-Bold.ttf
link liberation/LiberationMono-Regular.ttf luximr.ttf
link dejavu/DejaVuSansMono.ttf UbuntuMono-R.ttf
