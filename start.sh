#!/usr/bin/env bash
# Builds BookingConsole, starts MariaDB with the schema and the sample contacts, and runs one
# refresh against the booking service stand-in (as root).
set -eu
cd "$(dirname "$0")"
python3 stubs/booking_service.py &
trap 'kill $!' EXIT
dotnet build src/BookingConsole
bash db/setup.sh
mysql -h 127.0.0.1 -u booking -pbooking < stubs/contacts.sql
MONO_IOMAP=all mono src/BookingConsole/bin/Debug/net48/BookingConsole.exe
