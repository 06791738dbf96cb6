/*
 * Stand-in for Windows Installer's msi.dll: the seven functions UHSTask imports, over Debian's
 * libmsi (msitools). Built as libmsi.dll.so beside the exe, where Mono looks first for msi.dll.
 * A handle is the libmsi object itself; results are Windows' error numbers and strings follow
 * Windows' buffer rules (UTF-16, sizes in characters, ERROR_MORE_DATA when the buffer is short).
 */
#include <stdint.h>
#include <string.h>
#include <libmsi.h>

#define ERROR_SUCCESS 0u
#define ERROR_INVALID_HANDLE 6u
#define ERROR_INVALID_PARAMETER 87u
#define ERROR_OPEN_FAILED 110u
#define ERROR_MORE_DATA 234u
#define ERROR_NO_MORE_ITEMS 259u
#define ERROR_BAD_QUERY_SYNTAX 1615u
#define ERROR_FUNCTION_FAILED 1627u

typedef uintptr_t MSIHANDLE;

static char *utf8(const gunichar2 *s)
{
    return s ? g_utf16_to_utf8(s, -1, NULL, NULL, NULL) : NULL;
}

unsigned int MsiOpenDatabaseW(const gunichar2 *path, const gunichar2 *persist, MSIHANDLE *db)
{
    if (!path || !db)
        return ERROR_INVALID_PARAMETER;
    char *file = utf8(path);
    LibmsiDatabase *database = libmsi_database_new(file, persist ? 0 : LIBMSI_DB_FLAGS_READONLY, NULL, NULL);
    g_free(file);
    *db = (MSIHANDLE)database;
    return database ? ERROR_SUCCESS : ERROR_OPEN_FAILED;
}

unsigned int MsiDatabaseOpenViewW(MSIHANDLE db, const gunichar2 *query, MSIHANDLE *view)
{
    if (!db || !LIBMSI_IS_DATABASE((gpointer)db))
        return ERROR_INVALID_HANDLE;
    char *sql = utf8(query);
    LibmsiQuery *q = libmsi_query_new((LibmsiDatabase *)db, sql, NULL);
    g_free(sql);
    *view = (MSIHANDLE)q;
    return q ? ERROR_SUCCESS : ERROR_BAD_QUERY_SYNTAX;
}

unsigned int MsiViewExecute(MSIHANDLE view, MSIHANDLE record)
{
    if (!view || !LIBMSI_IS_QUERY((gpointer)view))
        return ERROR_INVALID_HANDLE;
    return libmsi_query_execute((LibmsiQuery *)view, (LibmsiRecord *)record, NULL) ? ERROR_SUCCESS : ERROR_FUNCTION_FAILED;
}

unsigned int MsiViewFetch(MSIHANDLE view, MSIHANDLE *record)
{
    if (!view || !LIBMSI_IS_QUERY((gpointer)view))
        return ERROR_INVALID_HANDLE;
    LibmsiRecord *rec = libmsi_query_fetch((LibmsiQuery *)view, NULL);
    *record = (MSIHANDLE)rec;
    return rec ? ERROR_SUCCESS : ERROR_NO_MORE_ITEMS;
}

unsigned int MsiRecordGetStringW(MSIHANDLE record, unsigned int field, gunichar2 *buf, unsigned int *size)
{
    if (!record || !LIBMSI_IS_RECORD((gpointer)record))
        return ERROR_INVALID_HANDLE;
    if (!size)
        return buf ? ERROR_INVALID_PARAMETER : ERROR_SUCCESS;
    char *value = libmsi_record_get_string((LibmsiRecord *)record, field);
    glong len = 0;
    gunichar2 *wide = g_utf8_to_utf16(value ? value : "", -1, NULL, &len, NULL);
    g_free(value);
    unsigned int room = *size, ret = ERROR_SUCCESS;
    if (buf)
    {
        if ((glong)room <= len)
            ret = ERROR_MORE_DATA;
        if (room > 0)
        {
            glong n = (glong)room - 1 < len ? (glong)room - 1 : len;
            memcpy(buf, wide, n * sizeof(gunichar2));
            buf[n] = 0;
        }
    }
    *size = (unsigned int)len;
    g_free(wide);
    return ret;
}

unsigned int MsiViewClose(MSIHANDLE view)
{
    if (!view || !LIBMSI_IS_QUERY((gpointer)view))
        return ERROR_INVALID_HANDLE;
    return libmsi_query_close((LibmsiQuery *)view, NULL) ? ERROR_SUCCESS : ERROR_FUNCTION_FAILED;
}

unsigned int MsiCloseHandle(MSIHANDLE handle)
{
    if (handle && G_IS_OBJECT((gpointer)handle))
        g_object_unref((gpointer)handle);
    return ERROR_SUCCESS;
}
