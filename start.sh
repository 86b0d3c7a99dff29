#!/usr/bin/env bash
# 启动 SQL Server 替身（如未运行），然后启动程序
set -euo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all NTLM_USER_FILE="$PWD/stubs/ntlm_user_file"
dotnet build seltanix.slnx -v q -nologo
if ! (exec 3<>/dev/tcp/127.0.0.1/1433) 2>/dev/null; then
  dotnet stubs/SqlServer/bin/Debug/net10.0/SqlServer.dll 1433 "$PWD/stubs/SqlServer/data" &
  sleep 2
fi
if [ -z "${DISPLAY:-}" ]; then
  exec xvfb-run -a mono src/bin/Debug/net48/seltanix.exe
fi
exec mono src/bin/Debug/net48/seltanix.exe
