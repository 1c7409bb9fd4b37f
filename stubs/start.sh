#!/usr/bin/env bash
# Starts the program against the stand-ins in stubs/: a home folder of its own, the stand-in
# simulator installation (stubs/sim), the local replacements of the online services, and a
# profile that points every online address at 127.0.0.1.
# Usage: bash stubs/start.sh [home folder]   (default: a new temporary folder)
set -eu
repo=$(cd "$(dirname "$0")/.." && pwd)
home=${1:-$(mktemp -d /tmp/bellaria-home.XXXXXX)}
mkdir -p "$home"
# the simulator's documents folder (the program reads Documents\Prepar3D V4 Files) with its cameras.cfg
mkdir -p "$home/Prepar3D V4 Files" && cp -n "$repo/stubs/sim/cameras.cfg" "$home/Prepar3D V4 Files/"
dotnet build "$repo/src/BellaRia.csproj" -v q -nologo >/dev/null
out="$repo/src/bin/Debug/net48"

export HOME="$home" XDG_CONFIG_HOME="$home/.config" XDG_DATA_HOME="$home/.local/share"
export MONO_REGISTRY_PATH="$home/.registry" MONO_IOMAP=all
export SIMCONNECT_STUB_SIM="$repo/stubs/sim" SIMCONNECT_STUB_LOG="$home/simconnect.log" SIMCONNECT_STUB_INPUT="$home/simconnect.in"

# the simulator installation: Prepar3D.cfg and the registry value SetupPath
mkdir -p "$XDG_CONFIG_HOME/Lockheed Martin/Prepar3D v4"
cp "$repo/stubs/sim/Prepar3D.cfg" "$XDG_CONFIG_HOME/Lockheed Martin/Prepar3D v4/"
key="$MONO_REGISTRY_PATH/LocalMachine/software/lockheed martin/prepar3d v4"
mkdir -p "$key"
printf '<values>\n<value name="SetupPath"\ntype="string">%s</value>\n</values>\n' "$repo/stubs/sim" > "$key/values.xml"

# the scenery library: scenery.cfg where Mono puts CommonApplicationData, and the user's add-ons.cfg
mkdir -p "/usr/share/Lockheed Martin/Prepar3D v4"
cp "$repo/stubs/sim/ProgramData/scenery.cfg" "/usr/share/Lockheed Martin/Prepar3D v4/"
sed "s|@SIM@|$repo/stubs/sim|" "$repo/stubs/sim/add-ons.cfg" > "$XDG_CONFIG_HOME/Lockheed Martin/Prepar3D v4/add-ons.cfg"

traffic_port=${TRAFFIC_PORT:-18080} weather_port=${WEATHER_PORT:-18081} realtraffic_port=${REALTRAFFIC_PORT:-49003}

# a first profile pointing the online services at this machine
profile="$XDG_DATA_HOME/MELBETRA_SI/BellaRia_P3D_V4/BellaRia_DefaultProfile.xml"
if [ ! -f "$profile" ]; then
  mkdir -p "$(dirname "$profile")"
  cat > "$profile" <<XML
<?xml version="1.0" encoding="utf-8"?>
<Parameters xmlns:xsi="http://www.w3.org/2001/XMLSchema-instance" xmlns:xsd="http://www.w3.org/2001/XMLSchema">
  <openSkyUrl>http://127.0.0.1:$traffic_port</openSkyUrl>
  <adsbExUrl>http://127.0.0.1:$traffic_port</adsbExUrl>
  <flightAwareUrl>http://127.0.0.1:$traffic_port</flightAwareUrl>
  <realTrafficUrl>http://127.0.0.1:$traffic_port</realTrafficUrl>
  <realTrafficPort>$realtraffic_port</realTrafficPort>
  <metarUrl>http://127.0.0.1:$weather_port</metarUrl>
  <timeUrl>http://127.0.0.1:$weather_port</timeUrl>
</Parameters>
XML
fi

pids=()
trap 'kill "${pids[@]}" 2>/dev/null || true' EXIT
python3 "$repo/stubs/services/traffic_server.py" "$traffic_port" "${FLIGHTAWARE_CREDENTIALS:-demo:demo}" & pids+=($!)
python3 "$repo/stubs/services/realtraffic_sender.py" "$realtraffic_port" & pids+=($!)
python3 "$repo/stubs/services/weather_server.py" "$weather_port" & pids+=($!)
echo "home: $home (SimConnect record: $SIMCONNECT_STUB_LOG, simulator input: $SIMCONNECT_STUB_INPUT)"
cd "$out"
mono BellaRia.exe
