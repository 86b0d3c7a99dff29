#!/usr/bin/env bash
# 安装运行和测试所需的 Debian 软件包（Mono、libgdiplus、Xvfb、中文字体、gss-ntlmssp）
set -euo pipefail
pkgs="mono-complete libgdiplus xvfb xauth fonts-wqy-microhei gss-ntlmssp"
if ! dpkg -s $pkgs >/dev/null 2>&1; then
  apt-get update
  DEBIAN_FRONTEND=noninteractive apt-get install -y $pkgs
fi
