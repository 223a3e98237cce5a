#!/usr/bin/env bash
# 代用品（スタンドイン）: Sysavel DB HS R4 のホストがマシンに残すもの（本体のインストール、
# Wordアドインの登録、インストールメディア）を試用のために作るスクリプトです。本物の製品データではありません。
#   bash stubs/sample.sh [試用フォルダ（既定 /tmp/try）] [old]
# 試用フォルダに作るもの: E:/SysavelDB_Install（ドライブ E: のインストールメディア）、myprint/（ユーザーのマイプリント）
# old を付けると旧バージョンのインストール（/usr/share/KeirinkanHSR4）も作り、新しい教科DBは作らない（移行の試用）。
set -eu
HERE=$(cd "$(dirname "$0")" && pwd)
SQL=$HERE/../src
TRY=${1:-/tmp/try}
KYOKA=Sugaku
ROOT=/usr/share/SysavelDB/KeirinkanHSR4      # ClsDB.GetSysavelRoot() + "\KeirinkanHSR4"（Mono）
OLD=/usr/share/KeirinkanHSR4                 # ClsDB.GetSysavelRootOld() + "\KeirinkanHSR4"（Mono）
MEDIA=$TRY/E:/SysavelDB_Install/SysavelHSR4/$KYOKA
D1="'2024-04-01 00:00:00'"

rm -rf "$ROOT" "$OLD" "$TRY"
mkdir -p "$ROOT/TEMP" "$MEDIA/SDF/ALL"

sjis() { iconv -f UTF-8 -t SHIFT_JIS > "$1"; }

# 本体のインストール: Configure.sdf、ユーザー、ユーザー設定
sqlite3 "$ROOT/Configure.sdf" < "$SQL/Configure.sql"
sqlite3 "$ROOT/Configure.sdf" "INSERT INTO settings VALUES ('CurrentKyoka', '$KYOKA', '数学', $D1, $D1);
INSERT INTO repositories (code, title, installed) VALUES ('$KYOKA', '数学', 0);"
printf 'user01|山田太郎\r\nuser02|佐藤花子\r\n' | sjis "$ROOT/Users.txt"
for u in user01:山田太郎 user02:佐藤花子; do
  printf 'UserID＝%s\r\nUserName＝%s\r\nUserPath＝%s\r\nNetworkPath＝\r\nLocalPath＝%s\r\nCurrentKyoka＝%s\r\n' \
    "${u%%:*}" "${u#*:}" "$TRY/myprint/${u%%:*}" "$TRY" "$KYOKA" | sjis "$ROOT/${u%%:*}.txt"
done
if [ "${2:-}" != old ]; then
  mkdir -p "$ROOT/$KYOKA"
  sqlite3 "$ROOT/$KYOKA/Repository.sdf" < "$SQL/Repository.sql"
fi

# Wordアドインの登録（Mono のレジストリ HKCU\SOFTWARE\Microsoft\Office\Word\Addins\SysavelHSPrjR4）
REG=$HOME/.mono/registry/CurrentUser/software/microsoft/office/word/addins/sysavelhsprjr4
mkdir -p "$REG"
printf '<values>\n<value name="Description"\ntype="string">Sysavel DB HS R4</value>\n</values>\n' > "$REG/values.xml"

# インストールメディア: 提供データの DB と Word ファイル（1000 は Zip、10000 はフォルダのまま）
provided() { # $1: DB, $2: 更新日
  sqlite3 "$1" < "$SQL/Repository.sql"
  n=0
  for q in 101001:二次関数1 101002:二次関数2 110001:三角比1 110002:三角比2; do
    id=${q%%:*} n=$((n + 1))
    sqlite3 "$1" "INSERT INTO questions VALUES ($id, '${q#*:}', '01', '', '$id-1.docx', NULL, $2, $2);
INSERT INTO GridTbl VALUES ($id, '${q#*:}', '01', '', '$id-1.docx', $2, $2, '1', '');
INSERT INTO property_values VALUES ($n, $id, 1006, '1');"
  done
  sqlite3 "$1" "INSERT INTO series VALUES (1, '数学I', '1', '1', 'M1', 1, '高校', 1);"
}
provided "$MEDIA/SDF/ALL/Repository.sdf" "$D1"
Q=$MEDIA/${KYOKA}_問題
mkdir -p "$Q/1000" "$Q/10000"
for f in 101001-1 101001-2 101002-1; do echo "Word $f" > "$Q/1000/$f.docx"; done
(cd "$Q/1000" && zip -q -P '<ZIP_PASSWORD>' ../1000.zip ./*.docx) && rm -r "$Q/1000"
for f in 110001-1 110002-1; do echo "Word $f" > "$Q/10000/$f.docx"; done

[ "${2:-}" = old ] || exit 0

# 旧バージョンのインストール: Configure.sdf、教科フォルダ（提供データとマイデータ）
mkdir -p "$OLD/$KYOKA"
sqlite3 "$OLD/Configure.sdf" < "$SQL/Configure.sql"
sqlite3 "$OLD/Configure.sdf" "INSERT INTO repositories VALUES ('$KYOKA', '数学', 1,
 '{root}\\KeirinkanHSR4\\$KYOKA\\${KYOKA}_問題', NULL, '{root}\\KeirinkanHSR4\\$KYOKA\\${KYOKA}_プリント',
 '{root}\\KeirinkanHSR4\\$KYOKA\\${KYOKA}_マイプリント', NULL);"
DB=$OLD/$KYOKA/Repository.sdf
provided "$DB" "'2023-04-01 00:00:00'"
sqlite3 "$DB" "INSERT INTO questions VALUES (200001, 'マイ問題1', '01', 'マイデータ', '200001-1.docx', NULL, $D1, $D1);
INSERT INTO GridTbl VALUES (200001, 'マイ問題1', '01', 'マイデータ', '200001-1.docx', $D1, $D1, '1', '');
INSERT INTO property_values VALUES (1001, 200001, 1006, '1');
INSERT INTO prints VALUES (200001, 'マイプリント1', '200001.docx', 'マイデータ', $D1, $D1);
INSERT INTO print_list VALUES (200001, 200001, 1, $D1, $D1);
INSERT INTO series VALUES (2, '数学A', '1', '1', 'MA', 1, '高校', 2);
INSERT INTO names VALUES (1, '標準', 'names\\standard.docx', 1, $D1, $D1);
INSERT INTO Templates VALUES (1, '標準', 'templates\\standard.dotx', 1, $D1, $D1);"
cd "$OLD/$KYOKA"
mkdir -p names templates myprint myquestion ${KYOKA}_問題/1000 ${KYOKA}_問題/MyData/0000 \
  ${KYOKA}_プリント/MyData/0000 ${KYOKA}_マイプリント/マイプリント/期末テスト
echo '<print_directory />' > print_directory.xml
for f in names/standard.docx templates/standard.dotx myprint/old.docx myquestion/old.docx \
  ${KYOKA}_問題/1000/101001-1.docx ${KYOKA}_問題/MyData/0000/200001-1.docx \
  ${KYOKA}_プリント/MyData/0000/200001.docx ${KYOKA}_マイプリント/マイプリント/期末テスト/200001.docx; do
  echo "old $f" > "$f"
done
