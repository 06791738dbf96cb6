/*
 * Stand-in for the "Microsoft Access Driver (*.mdb)" ODBC driver: a thin shim over Debian's
 * SQLite ODBC driver (libsqliteodbc), registered under the Access driver's name in the
 * generated odbcinst.ini. SQLDriverConnect turns DBQ=path into Database=path; Jet's
 * ALTER TABLE ... ALTER COLUMN, which SQLite lacks, is taken as done (SQLite columns hold
 * text of any length). Every other entry point is the SQLite driver's own, found by the
 * driver manager through this library's dependency on it.
 */
#include <ctype.h>
#include <dlfcn.h>
#include <stdlib.h>
#include <string.h>
#include <sql.h>
#include <sqlext.h>

static void *real(const char *name)
{
    static void *lib;
    if (!lib)
        lib = dlopen(SQLITEODBC, RTLD_LAZY | RTLD_NOLOAD);
    if (!lib)
        lib = dlopen(SQLITEODBC, RTLD_LAZY);
    return lib ? dlsym(lib, name) : NULL;
}

/* Copies the connect string with DBQ=path made into Database=path, backslashes to slashes. */
static char *translate(const char *in, int len)
{
    size_t n = len == SQL_NTS ? strlen(in) : (size_t)len;
    char *out = malloc(n * 2 + 16), *o = out;
    size_t i = 0;
    while (i < n)
    {
        if ((i == 0 || in[i - 1] == ';') && n - i >= 4 && strncasecmp(in + i, "DBQ=", 4) == 0)
        {
            strcpy(o, "Database=");
            o += 9;
            for (i += 4; i < n && in[i] != ';'; i++)
                *o++ = in[i] == '\\' ? '/' : in[i];
            continue;
        }
        *o++ = in[i++];
    }
    *o = 0;
    return out;
}

SQLRETURN SQL_API SQLDriverConnect(SQLHDBC hdbc, SQLHWND hwnd, SQLCHAR *connIn, SQLSMALLINT connInLen,
                                   SQLCHAR *connOut, SQLSMALLINT connOutMax, SQLSMALLINT *connOutLen,
                                   SQLUSMALLINT completion)
{
    SQLRETURN (SQL_API *next)(SQLHDBC, SQLHWND, SQLCHAR *, SQLSMALLINT, SQLCHAR *, SQLSMALLINT,
                              SQLSMALLINT *, SQLUSMALLINT) = real("SQLDriverConnect");
    char *conn = translate((const char *)connIn, connInLen);
    SQLRETURN ret = next(hdbc, hwnd, (SQLCHAR *)conn, SQL_NTS, connOut, connOutMax, connOutLen,
                         SQL_DRIVER_NOPROMPT);
    free(conn);
    (void)completion;
    return ret;
}

/* True for Jet's ALTER TABLE name ALTER COLUMN ..., which becomes a statement that does nothing. */
static int is_alter_column(const SQLCHAR *sql, SQLINTEGER len)
{
    size_t n = len == SQL_NTS ? strlen((const char *)sql) : (size_t)len;
    char *s = strndup((const char *)sql, n);
    for (char *p = s; *p; p++)
        *p = toupper((unsigned char)*p);
    int found = strncmp(s + strspn(s, " \t\r\n"), "ALTER TABLE", 11) == 0 && strstr(s, " ALTER COLUMN ") != NULL;
    free(s);
    return found;
}

static SQLCHAR NOTHING[] = "SELECT 0 WHERE 0";

SQLRETURN SQL_API SQLPrepare(SQLHSTMT stmt, SQLCHAR *sql, SQLINTEGER len)
{
    SQLRETURN (SQL_API *next)(SQLHSTMT, SQLCHAR *, SQLINTEGER) = real("SQLPrepare");
    return is_alter_column(sql, len) ? next(stmt, NOTHING, SQL_NTS) : next(stmt, sql, len);
}

SQLRETURN SQL_API SQLExecDirect(SQLHSTMT stmt, SQLCHAR *sql, SQLINTEGER len)
{
    SQLRETURN (SQL_API *next)(SQLHSTMT, SQLCHAR *, SQLINTEGER) = real("SQLExecDirect");
    return is_alter_column(sql, len) ? next(stmt, NOTHING, SQL_NTS) : next(stmt, sql, len);
}
