/*
 * Stand-in for the native BomHelperWrap.dll (the product's helper library, not available on Linux).
 * Built as libBomHelperWrap.so and mapped by <dllmap dll="BomHelperWrap.dll" target="libBomHelperWrap.so"/>.
 * Called by 001 BomVmCommon/ArchiveDb.cs and by BomEasySettingWizard/BomHelperWrap.cs (003, 004).
 *
 * Strings are UTF-16 (CharSet.Unicode) as uint16_t; BOOL is a 4-byte int.
 *
 * fnEnumVmLogRecord: the VM collector's helper service is not rebuilt. The given SQL (SQLite dialect) runs
 *   on the instance's store, the SQLite file $BOMHELPER_STORE_DIR/<instance>.db (schema: BomHelperWrap.sql),
 *   in Local and Remote mode alike (computer, port, user mode and password are not used). Rows come back
 *   as CSV: no header, columns in SELECT order, each row ended by \n, fields quoted when needed, NULL empty.
 *   Returns 0, or 8 when *szResult (bytes) is too small (then *szResult = bytes needed), or 1 with the
 *   error text in sErrMsg.
 * fnEncrypt / fnDecrypt: a reversible encoding of this stand-in (one check digit, then four hex digits per
 *   UTF-16 unit); decrypt refuses text it could not have made. Buffer lengths are taken as bytes.
 * fnGetLicenseKeyInfo: always refuses (FALSE, empty detail): no key is decoded.
 * fnInstanceMatchMonitorTemplate: TRUE when the template file exists.
 * fnMakeCommandLine / fnCommandLine2Array: "-key value" pairs; a value that is empty is left out, one that
 *   holds white space or '"' or starts with '-' is put in "…" with '"' doubled. A value with no key before
 *   it makes fnCommandLine2Array fail.
 */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <sqlite3.h>

typedef int BOOL;
typedef uint16_t WCHAR;

#define STORE_DIR_ENV "BOMHELPER_STORE_DIR"
#define ERROR_NOT_ENOUGH_MEMORY 8

static size_t wlen(const WCHAR *s)
{
  size_t n = 0;
  while (s && s[n]) n++;
  return n;
}

/* copies s (n units) into dst of cap units with a NUL; FALSE when it does not fit */
static BOOL wcopy(WCHAR *dst, size_t cap, const WCHAR *s, size_t n)
{
  if (n + 1 > cap) return 0;
  memcpy(dst, s, n * sizeof(WCHAR));
  dst[n] = 0;
  return 1;
}

/* UTF-16 -> UTF-8, malloc'ed */
static char *to_utf8(const WCHAR *s)
{
  size_t n = wlen(s), o = 0;
  char *r = malloc(n * 3 + 1);
  for (size_t i = 0; i < n; i++) {
    uint32_t c = s[i];
    if (c >= 0xD800 && c < 0xDC00 && i + 1 < n && s[i + 1] >= 0xDC00 && s[i + 1] < 0xE000)
      c = 0x10000 + ((c - 0xD800) << 10) + (s[++i] - 0xDC00);
    if (c < 0x80) r[o++] = c;
    else if (c < 0x800) { r[o++] = 0xC0 | c >> 6; r[o++] = 0x80 | (c & 0x3F); }
    else if (c < 0x10000) { r[o++] = 0xE0 | c >> 12; r[o++] = 0x80 | (c >> 6 & 0x3F); r[o++] = 0x80 | (c & 0x3F); }
    else { r[o++] = 0xF0 | c >> 18; r[o++] = 0x80 | (c >> 12 & 0x3F); r[o++] = 0x80 | (c >> 6 & 0x3F); r[o++] = 0x80 | (c & 0x3F); }
  }
  r[o] = 0;
  return r;
}

/* writes the UTF-8 text s as UTF-16 into dst of cap units, cut to fit */
static void put_utf8(WCHAR *dst, size_t cap, const char *s)
{
  const unsigned char *p = (const unsigned char *)s;
  size_t o = 0;
  if (cap == 0) return;
  while (*p && o + 2 < cap) {
    uint32_t c = *p++;
    if (c >= 0xF0) { c = (c & 0x07) << 18 | (p[0] & 0x3F) << 12 | (p[1] & 0x3F) << 6 | (p[2] & 0x3F); p += 3; }
    else if (c >= 0xE0) { c = (c & 0x0F) << 12 | (p[0] & 0x3F) << 6 | (p[1] & 0x3F); p += 2; }
    else if (c >= 0xC0) { c = (c & 0x1F) << 6 | (p[0] & 0x3F); p += 1; }
    if (c >= 0x10000) { dst[o++] = 0xD800 + ((c - 0x10000) >> 10); dst[o++] = 0xDC00 + (c & 0x3FF); }
    else dst[o++] = c;
  }
  dst[o] = 0;
}

/* growing UTF-16 text */
typedef struct { WCHAR *p; size_t n, cap; } wbuf;

static void wb_add(wbuf *b, const WCHAR *s, size_t n)
{
  if (b->n + n + 1 > b->cap) {
    while (b->n + n + 1 > b->cap) b->cap = b->cap ? b->cap * 2 : 4096;
    b->p = realloc(b->p, b->cap * sizeof(WCHAR));
  }
  memcpy(b->p + b->n, s, n * sizeof(WCHAR));
  b->n += n;
}

static void wb_ch(wbuf *b, WCHAR c) { wb_add(b, &c, 1); }

/* one CSV field: quoted when it holds ',', '"' or a line break */
static void csv_field(wbuf *b, const WCHAR *s, size_t n)
{
  int quote = 0;
  for (size_t i = 0; i < n; i++)
    if (s[i] == ',' || s[i] == '"' || s[i] == '\n' || s[i] == '\r') quote = 1;
  if (!quote) { wb_add(b, s, n); return; }
  wb_ch(b, '"');
  for (size_t i = 0; i < n; i++) {
    if (s[i] == '"') wb_ch(b, '"');
    wb_ch(b, s[i]);
  }
  wb_ch(b, '"');
}

int fnEnumVmLogRecord(const WCHAR *sComputer, int nPortNo, int nLoginUserMode, const WCHAR *sCryptedPW,
                      const WCHAR *sInstanceID, const WCHAR *sql, uint32_t *szResult, WCHAR *sResult,
                      WCHAR *sErrMsg, int nLengthMsg)
{
  size_t msgCap = nLengthMsg > 0 ? (size_t)nLengthMsg / sizeof(WCHAR) : 0;
  const char *dir = getenv(STORE_DIR_ENV);
  if (!dir || !*dir) {
    put_utf8(sErrMsg, msgCap, "環境変数 " STORE_DIR_ENV " (インスタンスのストアのフォルダー) が設定されていません。");
    return 1;
  }
  char *id = to_utf8(sInstanceID);
  char *path = malloc(strlen(dir) + strlen(id) + 5);
  strcpy(path, dir);
  strcat(path, "/");
  strcat(path, id);
  strcat(path, ".db");
  free(id);

  sqlite3 *db = NULL;
  sqlite3_stmt *st = NULL;
  int rc = sqlite3_open_v2(path, &db, SQLITE_OPEN_READONLY, NULL);
  free(path);
  if (rc == SQLITE_OK)
    rc = sqlite3_prepare16_v2(db, sql, -1, &st, NULL);
  wbuf out = { 0 };
  while (rc == SQLITE_OK && (rc = sqlite3_step(st)) == SQLITE_ROW) {
    int cols = sqlite3_column_count(st);
    for (int c = 0; c < cols; c++) {
      if (c > 0) wb_ch(&out, ',');
      const WCHAR *v = sqlite3_column_text16(st, c);
      if (v) csv_field(&out, v, (size_t)sqlite3_column_bytes16(st, c) / sizeof(WCHAR));
    }
    wb_ch(&out, '\n');
    rc = SQLITE_OK;
  }
  int ret = 0;
  if (rc != SQLITE_DONE) {
    const WCHAR *m = db ? sqlite3_errmsg16(db) : NULL;
    if (m) wcopy(sErrMsg, msgCap, m, wlen(m) < msgCap ? wlen(m) : msgCap - 1);
    else put_utf8(sErrMsg, msgCap, "SQLite のストアを開けません。");
    ret = 1;
  } else if ((out.n + 1) * sizeof(WCHAR) > *szResult) {
    *szResult = (uint32_t)((out.n + 1) * sizeof(WCHAR));
    ret = ERROR_NOT_ENOUGH_MEMORY;
  } else {
    if (out.n) memcpy(sResult, out.p, out.n * sizeof(WCHAR));
    sResult[out.n] = 0;
    *szResult = (uint32_t)(out.n * sizeof(WCHAR));
  }
  free(out.p);
  sqlite3_finalize(st);
  sqlite3_close(db);
  return ret;
}

/* ---- fnEncrypt / fnDecrypt ---- */

static const char HEX[] = "0123456789ABCDEF";

static WCHAR key_at(size_t i) { return (WCHAR)(0x5A3C + i * 0x9E37); }

BOOL fnEncrypt(const WCHAR *plain, WCHAR *out, int nLength)
{
  size_t n = wlen(plain), sum = 0;
  if (nLength < 0 || (4 * n + 2) * sizeof(WCHAR) > (size_t)nLength) return 0;
  for (size_t i = 0; i < n; i++) {
    WCHAR c = plain[i] ^ key_at(i);
    sum += plain[i];
    for (int k = 0; k < 4; k++) out[1 + 4 * i + k] = HEX[c >> (12 - 4 * k) & 0xF];
  }
  out[0] = HEX[sum & 0xF];
  out[4 * n + 1] = 0;
  return 1;
}

static int hex_val(WCHAR c)
{
  const char *p = c ? strchr(HEX, (int)c) : NULL;
  return c < 0x80 && p ? (int)(p - HEX) : -1;
}

BOOL fnDecrypt(const WCHAR *crypt, WCHAR *out, int nLength)
{
  size_t len = wlen(crypt), n, sum = 0;
  if (len == 0 || (len - 1) % 4 != 0 || hex_val(crypt[0]) < 0) return 0;
  n = (len - 1) / 4;
  if (nLength < 0 || (n + 1) * sizeof(WCHAR) > (size_t)nLength) return 0;
  for (size_t i = 0; i < n; i++) {
    uint32_t c = 0;
    for (int k = 0; k < 4; k++) {
      int v = hex_val(crypt[1 + 4 * i + k]);
      if (v < 0) return 0;
      c = c << 4 | v;
    }
    out[i] = (WCHAR)c ^ key_at(i);
    if (out[i] == 0) return 0;
    sum += out[i];
  }
  out[n] = 0;
  return hex_val(crypt[0]) == (int)(sum & 0xF);
}

/* ---- licence ---- */

BOOL fnGetLicenseKeyInfo(const WCHAR *key, uint32_t *productCode, uint32_t *term, uint32_t *licenceNum,
                         uint32_t *addInfo, WCHAR *detail, uint32_t detailSize)
{
  *productCode = *term = *licenceNum = *addInfo = 0;
  if (detail && detailSize > 0) detail[0] = 0;
  return 0;
}

/* ---- monitor templates ---- */

BOOL fnInstanceMatchMonitorTemplate(int conType, const WCHAR *templatePath, WCHAR *err, uint32_t errSize)
{
  struct stat sb;
  char *path = to_utf8(templatePath);
  BOOL ok = stat(path, &sb) == 0 && S_ISREG(sb.st_mode);
  free(path);
  if (!ok) put_utf8(err, errSize, "監視テンプレートファイルが見つかりません。");
  else if (errSize > 0) err[0] = 0;
  return ok;
}

/* ---- command lines ---- */

static int is_space(WCHAR c) { return c == ' ' || c == '\t' || c == '\r' || c == '\n'; }

BOOL fnMakeCommandLine(WCHAR *out, int outSize, const WCHAR **params, const WCHAR **values, int count)
{
  wbuf b = { 0 };
  for (int i = 0; i < count; i++) {
    const WCHAR *v = values[i] ? values[i] : (const WCHAR *)u"";
    size_t n = wlen(v);
    int quote = n > 0 && v[0] == '-';
    for (size_t k = 0; k < n; k++)
      if (is_space(v[k]) || v[k] == '"') quote = 1;
    if (i > 0) wb_ch(&b, ' ');
    wb_ch(&b, '-');
    wb_add(&b, params[i], wlen(params[i]));
    if (n == 0) continue;
    wb_ch(&b, ' ');
    if (quote) wb_ch(&b, '"');
    for (size_t k = 0; k < n; k++) {
      if (v[k] == '"') wb_ch(&b, '"');
      wb_ch(&b, v[k]);
    }
    if (quote) wb_ch(&b, '"');
  }
  BOOL ok = outSize > 0 && wcopy(out, (size_t)outSize, b.p ? b.p : (const WCHAR *)u"", b.n);
  if (!ok && outSize > 0) out[0] = 0;
  free(b.p);
  return ok;
}

BOOL fnCommandLine2Array(const WCHAR *cmd, WCHAR **params, WCHAR **values, int size, int strLength, int *count)
{
  size_t i = 0, len = wlen(cmd);
  WCHAR *tok = malloc((len + 1) * sizeof(WCHAR));
  int n = -1, keyBefore = 0;
  BOOL ok = 1;
  *count = 0;
  while (ok) {
    while (i < len && is_space(cmd[i])) i++;
    if (i >= len) break;
    /* one token: a "…" part keeps white space, "" inside it is one '"' */
    int isKey = cmd[i] == '-', quoted = 0;
    size_t t = 0;
    while (i < len && (quoted || !is_space(cmd[i]))) {
      if (cmd[i] == '"') {
        if (quoted && i + 1 < len && cmd[i + 1] == '"') { tok[t++] = '"'; i += 2; continue; }
        quoted = !quoted;
        i++;
        continue;
      }
      tok[t++] = cmd[i++];
    }
    if (isKey) {
      if (++n >= size) { ok = 0; break; }
      ok = wcopy(params[n], (size_t)strLength, tok + 1, t - 1) && wcopy(values[n], (size_t)strLength, tok, 0);
    } else {
      ok = keyBefore && wcopy(values[n], (size_t)strLength, tok, t);   /* a value follows its key */
    }
    keyBefore = isKey;
  }
  free(tok);
  if (ok) *count = n + 1;
  return ok;
}
