#!/bin/bash
# Starts SOLDANEX from the build output (out/, the install folder), standing in for the installer:
# records InstallDir (with a trailing backslash) and Language 1033 under HKEY_LOCAL_MACHINE in Mono's
# registry (kept in out/registry), registers the media plug-ins, then runs SOLDANEX.exe from that folder.
# Arguments are passed on (-sys, /DVD [drive], /Music, /Pictures, /Videos).
set -e
dir="$(cd "$(dirname "$0")" && pwd)/out"
if [ ! -f "$dir/SOLDANEX.exe" ]; then
	echo "SOLDANEX.exe is not built yet: run 'dotnet build SOLDANEX' first." >&2
	exit 1
fi
export MONO_REGISTRY_PATH="$dir/registry"
pref="$MONO_REGISTRY_PATH/LocalMachine/software/sonic/soldanex/preference"
mkdir -p "$pref"
cat > "$pref/values.xml" <<XML
<values>
<value name="InstallDir" type="string">$dir\\</value>
<value name="Language" type="int">1033</value>
</values>
XML
# Mono keeps named mutexes inside one process, so the program's "OurSOLDANEXMutex" cannot see another
# instance: a lock on this file, held while the program runs, lets a second start exit at once as the mutex would.
exec 9>"$dir/SOLDANEX.lock"
flock -n 9 || exit 0
export MONO_IOMAP=all
cd "$dir"
# The installer's registration of the Pictures, Music and Movies plug-ins (stubs/RegisterPlugins).
mono RegisterPlugins.exe
if [ -z "$DISPLAY" ]; then
	# No desktop: a virtual screen, with the minimal window manager evilwm so that the program's own
	# full-screen start (FormWindowState.Maximized) applies.
	exec xvfb-run -a -s "-screen 0 1280x1024x24" sh -c 'evilwm 9>&- & exec mono SOLDANEX.exe "$@"' sh "$@"
fi
exec mono SOLDANEX.exe "$@"
