#!/bin/bash
# Local Kerberos realm for SqlClient's integrated security (SPN MSSQLSvc/localhost), made with
# Debian's real KDC: principals for this user and the stand-in, krb5kdc on loopback, kinit.
# Its files go to the folder given (default /tmp/krb5-realm); afterwards export
# KRB5_CONFIG=<folder>/krb5.conf for ServerApp and the tests.
set -e
dir=${1:-/tmp/krb5-realm}
mkdir -p "$dir"
cat > "$dir/krb5.conf" <<CONF
[libdefaults]
  default_realm = LOCAL
  dns_lookup_kdc = false
  dns_canonicalize_hostname = false
  rdns = false
[realms]
  LOCAL = {
    kdc = 127.0.0.1:8888
  }
CONF
cat > "$dir/kdc.conf" <<CONF
[kdcdefaults]
  kdc_listen = 127.0.0.1:8888
  kdc_tcp_listen = 127.0.0.1:8888
[realms]
  LOCAL = {
    database_name = $dir/principal
    key_stash_file = $dir/stash
  }
CONF
export KRB5_CONFIG=$dir/krb5.conf KRB5_KDC_PROFILE=$dir/kdc.conf
[ -e "$dir/principal" ] || kdb5_util create -s -r LOCAL -P realm-master
kadmin.local -q "addprinc -pw realm-user $(whoami)" > /dev/null
kadmin.local -q "addprinc -randkey MSSQLSvc/localhost" > /dev/null
pgrep -x krb5kdc > /dev/null || krb5kdc
echo realm-user | kinit "$(whoami)" > /dev/null
