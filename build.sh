#!/usr/bin/env bash
# Builds the SQL Server stand-in and the web assembly (with the Atlas and Crystal stand-ins) into src/bin/.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build -nologo -v q stubs/SqlServer/SqlServer.csproj
dotnet build -nologo -v q Web.csproj
