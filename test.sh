#!/usr/bin/env bash
# 构建并运行全部测试（在 Xvfb 下，测试自行启动 SQL Server 替身）
set -euo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all NTLM_USER_FILE="$PWD/stubs/ntlm_user_file"
dotnet build seltanix.slnx
xvfb-run -a dotnet test seltanix.slnx --no-build
