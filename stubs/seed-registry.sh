#!/bin/sh
# Stand-in for the registry keys Windows always has and Mono's registry lacks: the RunOnce key,
# and one browser (stubs/bin/firefox) registered under SOFTWARE\Clients\StartMenuInternet.
set -e
stubs=$(cd "$(dirname "$0")" && pwd)
cu="$HOME/.mono/registry/CurrentUser/software/microsoft/windows/currentversion/runonce"
lm=/etc/mono/registry/LocalMachine/software/clients/startmenuinternet/firefox.exe
sudo=; [ "$(id -u)" = 0 ] || sudo=sudo
mkdir -p "$cu"
[ -f "$cu/values.xml" ] || echo '<values></values>' > "$cu/values.xml"
$sudo mkdir -p "$lm/shell/open/command"
printf '<values>\n<value name=""\ntype="string">Firefox</value>\n</values>\n' | $sudo tee "$lm/values.xml" >/dev/null
printf '<values>\n<value name=""\ntype="string">&quot;%s/bin/firefox&quot;</value>\n</values>\n' "$stubs" | $sudo tee "$lm/shell/open/command/values.xml" >/dev/null
