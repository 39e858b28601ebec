#!/usr/bin/env bash
# Makes sounds with espeak-ng and sox and builds from them the packs that the pack server stand-in serves:
#   make-packs.sh OUT [PROGRAM_FOLDER]
# OUT gets sfx/ (the sound-effect service: a pack list, one set's items and its .sbfx package) and bkg/ (the
# background service: a category list, its items and its pack). The background documents use the element
# names the program asks for, which are the placeholders of its hidden names. With PROGRAM_FOLDER (the folder of
# VoiceChanger.exe) a package of the program's own effects is put into its MorphAudio/SFX folder as well.
# Needs espeak-ng, sox and zip.
set -euo pipefail
out=${1:?output folder}
program=${2:-}
product=4110
work=$(mktemp -d)
trap 'rm -rf "$work"' EXIT

tone() { sox -n -r 44100 -b 16 -c 1 "$1" synth "$2" sine "$3" fade 0.05 "$2" 0.1 vol 0.8; }
speak() { espeak-ng -w "$work/s.wav" "$2"; sox "$work/s.wav" -r 44100 -b 16 -c 1 "$1"; }
package() { # package FILE SET-ID NAME VERSION (sound-id title file)...
	local file=$1 id=$2 name=$3 version=$4; shift 4
	mkdir -p "$work/pk/SfxBank"
	{
		echo "<SfxList><SfxSetInfo><GUID>$name</GUID><Location>$name</Location><version>$version</version><sortOrder>$id</sortOrder></SfxSetInfo>"
		while [ $# -gt 0 ]; do
			echo "<sfxFileInfo><UUID>$1</UUID><DisplayName>$2</DisplayName><FileName>$3</FileName><duration>1</duration></sfxFileInfo>"
			cp "$work/$3" "$work/pk/$3"; shift 3
		done
		echo "</SfxList>"
	} > "$work/pk/SfxBank/sfx.xml"
	(cd "$work/pk" && zip -qrD "$file" .)
	rm -rf "$work/pk"
}

speak "$work/hello.wav" "hello there"
tone "$work/beep.wav" 0.6 880
speak "$work/horn.wav" "honk honk"
tone "$work/rain.wav" 3 220

mkdir -p "$out/sfx/$product" "$out/sfx/packs" "$out/bkg/$product" "$out/bkg/packs"
horn=3f0c6e1a-5b1d-4d6e-9c1b-0a1b2c3d4e01
cat > "$out/sfx/$product/list.xml" <<EOF
<sfxList><sfxSets><sfxSetInfo><sfxSetID>7101</sfxSetID><location>horns</location><sortOrder>3</sortOrder><version>1</version><favorites_allowed>1</favorites_allowed><displayName>Horns</displayName><localizedNames><localizedName lang="en">Horns</localizedName></localizedNames></sfxSetInfo></sfxSets></sfxList>
EOF
cat > "$out/sfx/$product/7101.xml" <<EOF
<sfxSetData><sfxFiles><sfxFileInfo><UUID>$horn</UUID><DisplayName>Horn</DisplayName></sfxFileInfo></sfxFiles></sfxSetData>
EOF
package "$out/sfx/packs/7101.sbfx" 7101 Horns 3 "$horn" Horn horn.wav

rain=3f0c6e1a-5b1d-4d6e-9c1b-0a1b2c3d4e02
cat > "$out/bkg/$product/list.xml" <<EOF
<s4702><s4719><s4736><s4745>7201</s4745><s4758>Weather</s4758><s4767>1</s4767><s4782>weather.png</s4782><s4805>0</s4805><s4820>7201.zip</s4820></s4736></s4719></s4702>
EOF
cat > "$out/bkg/$product/7201.xml" <<EOF
<s4702><s4719><s4957><s4966>$rain</s4966><s4971>Rain</s4971><s4980>Rain on a roof</s4980></s4957></s4719></s4702>
EOF
mkdir -p "$work/bk" && cp "$work/rain.wav" "$work/bk/" && (cd "$work/bk" && zip -qrD "$out/bkg/packs/7201.zip" .)

if [ -n "$program" ]; then
	mkdir -p "$program/MorphAudio/SFX"
	package "$(cd "$program/MorphAudio/SFX" && pwd)/ZalriDor_FactoryContent.sbfx" 7001 Basic 1 \
		3f0c6e1a-5b1d-4d6e-9c1b-0a1b2c3d4e03 Hello hello.wav 3f0c6e1a-5b1d-4d6e-9c1b-0a1b2c3d4e04 Beep beep.wav
fi
echo "packs in $out"
