#!/bin/bash
# Drives the running site as a browser does and reads what it stored with psql.
cd "$(dirname "$0")/.."
SITE=http://127.0.0.1:8080
JAR=$(mktemp)
PAGE=$(mktemp)
PASSED=0
FAILED=0
export PGPASSWORD=wa
sql() { psql -h 127.0.0.1 -U wa -d wa -qtAc "$1"; }
check() { if eval "$2"; then PASSED=$((PASSED + 1)); echo "ok: $1"; else FAILED=$((FAILED + 1)); echo "FAILED: $1"; fi; }
hidden() { grep -o "id=\"$1\" value=\"[^\"]*\"" "$PAGE" | sed 's/.*value="//;s/"$//'; }
open() { curl -s -c "$JAR" -b "$JAR" "${@:2}" "$SITE/$1" > "$PAGE"; }
post() {
    local fields=(--data-urlencode "__VIEWSTATE=$(hidden __VIEWSTATE)" --data-urlencode "__EVENTVALIDATION=$(hidden __EVENTVALIDATION)")
    for field in "${@:2}"; do fields+=(--data-urlencode "$field"); done
    curl -si -c "$JAR" -b "$JAR" "${fields[@]}" "$SITE/$1" > "$PAGE"
}
login() { open Login.aspx; post Login.aspx 'Login1$UserName=admin' "Login1\$Password=$1" 'Login1$LoginButton=Log In'; open AuthenticationUser.aspx; }
member() { sql "INSERT INTO Users (NickName, Email, ContactEmail, RealName) VALUES ('<b>$1</b>', 'm@x.cn', 'c@x.cn', '李四') RETURNING UserID"; }
submit() { post "AuthenticationUser.aspx?UserID=$1" btnAuthentication=认证通过 "${@:2}"; }
counts() { sql "SELECT (SELECT count(*) FROM OperationalTransaction), (SELECT count(*) FROM Message WHERE ToID = $1), (SELECT count(*) FROM UserAuthenticationInfo WHERE UserID = $1), Authenticated FROM Users WHERE UserID = $1"; }
ADMIN=$(sql "SELECT ID FROM Administrators WHERE LoginName = 'admin'")

login wrong
REFUSED=$(grep -c btnAuthentication "$PAGE")
login admin
check "a wrong password is refused, the right one gets in" '[ "$REFUSED" = 0 ] && grep -q btnAuthentication "$PAGE"'

open "AuthenticationUser.aspx?UserID=abc"
check "a non-numeric UserID opens the empty form" 'grep -q "lblUserInfo\"></span>" "$PAGE" && ! grep -q 李四 "$PAGE"'

A=$(member A)
open "AuthenticationUser.aspx?UserID=$A" -e "$SITE/Back.aspx"
check "an unverified member's form is prefilled and encoded" 'grep -q "&lt;b&gt;A&lt;/b&gt;, m@x.cn, c@x.cn</span>" "$PAGE" && grep -q "value=\"李四\"" "$PAGE" && grep -q 注册时间为 "$PAGE" && ! grep -q disabled "$PAGE"'

BEFORE=$(counts "$A")
submit "$A" txtRealName=李四 txtPhone=139 txtMemo=first
check "a first submit stores record, flag, log and message, then goes back" 'grep -q "Location: $SITE/Back.aspx" "$PAGE" && [ "$(counts "$A")" = "$((${BEFORE%%|*} + 1))|1|1|t" ] && [ "$(sql "SELECT a.Phone, a.CreatedBy, m.FromID, m.MsgCategory, m.Status, o.OperationType, o.OperationResult FROM UserAuthenticationInfo a JOIN Message m ON m.ToID = UserID, OperationalTransaction o WHERE UserID = $A ORDER BY o.ID DESC LIMIT 1")" = "139|admin|$ADMIN|System|Unread|MicroAuth|通过" ]'

open "AuthenticationUser.aspx?UserID=$A"
check "a verified member's form is locked but for the note" 'grep -q "Created By:admin</span>" "$PAGE" && [ "$(grep -c "disabled=\"disabled\"" "$PAGE")" = 6 ] && ! grep -q "txtMemo\" disabled" "$PAGE" && grep -q "lblLastUpdatedBy\">admin" "$PAGE"'

BEFORE=$(counts "$A")
submit "$A" txtMemo=second
check "a second submit changes only the note and last-updated fields" 'grep -q "Location: /ProjectApplicationList.aspx" "$PAGE" && [ "$(counts "$A")" = "$BEFORE" ] && [ "$(sql "SELECT Note, Phone, LastUpdatedTime > CreatedTime FROM UserAuthenticationInfo WHERE UserID = $A")" = "second|139|t" ]'

B=$(member B)
open "AuthenticationUser.aspx?UserID=$B"
BEFORE=$(counts "$B")
LOGGED=$(grep -c 微认证出错 src/ErrorLog.txt 2> /dev/null)
sql "DELETE FROM Administrators WHERE ID = $ADMIN"
submit "$B" txtMemo=x
sql "INSERT INTO Administrators (ID, LoginName) VALUES ($ADMIN, 'admin')"
check "a failing submit stores nothing, logs the error and says so" 'grep -q 微认证出错，请联系管理员。 "$PAGE" && [ "$(counts "$B")" = "$BEFORE" ] && [ "$(grep -c 微认证出错 src/ErrorLog.txt)" -gt "${LOGGED:-0}" ]'

echo "$PASSED passed, $FAILED failed"
[ "$FAILED" = 0 ]
