#!/usr/bin/env bash
# Starts MariaDB when it isn't running (as root), creates the user of App.config's connection
# string and loads db/schema.sql with that user.
set -eu
cd "$(dirname "$0")"
mysqladmin ping >/dev/null 2>&1 || service mariadb start >/dev/null
mysql -e "CREATE USER IF NOT EXISTS 'booking'@'127.0.0.1' IDENTIFIED BY 'booking';
  GRANT ALL ON caldebexCP.* TO 'booking'@'127.0.0.1';"
mysql -h 127.0.0.1 -u booking -pbooking < schema.sql
