/*
 * kernel32.c - stands in for the Windows kernel32.dll profile (INI file) calls
 * that DorriVik.KnFileHelper imports: GetPrivateProfileString and
 * WritePrivateProfileString, reading and writing real INI files
 * ("[section]" lines, "key=value" lines, ';' comments, names matched without
 * regard to case). Strings are taken as NUL-terminated bytes in the caller's
 * encoding and written back unchanged.
 *
 * Build: gcc -shared -fPIC -O2 -o libkernel32.so kernel32.c -lpthread -lm
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <ctype.h>
#include <stdint.h>
#include <pthread.h>

#define EXPORT __attribute__((visibility("default")))

static pthread_mutex_t g_lock = PTHREAD_MUTEX_INITIALIZER;

typedef struct { char **lines; int n; } Ini;

static void ini_load(Ini *ini, const char *path)
{
    ini->lines = NULL; ini->n = 0;
    FILE *f = path ? fopen(path, "rb") : NULL;
    if (!f) return;
    char *line = NULL; size_t cap = 0; ssize_t len;
    while ((len = getline(&line, &cap, f)) >= 0) {
        while (len > 0 && (line[len - 1] == '\n' || line[len - 1] == '\r')) line[--len] = 0;
        ini->lines = realloc(ini->lines, (ini->n + 1) * sizeof(char *));
        ini->lines[ini->n++] = strdup(line);
    }
    free(line);
    fclose(f);
}
static void ini_free(Ini *ini) { for (int i = 0; i < ini->n; i++) free(ini->lines[i]); free(ini->lines); }
static int ini_save(const Ini *ini, const char *path)
{
    FILE *f = fopen(path, "wb");
    if (!f) return 0;
    for (int i = 0; i < ini->n; i++) fprintf(f, "%s\r\n", ini->lines[i]);
    return fclose(f) == 0;
}
static void ini_insert(Ini *ini, int at, const char *text)
{
    ini->lines = realloc(ini->lines, (ini->n + 1) * sizeof(char *));
    memmove(ini->lines + at + 1, ini->lines + at, (ini->n - at) * sizeof(char *));
    ini->lines[at] = strdup(text); ini->n++;
}
static void ini_remove(Ini *ini, int at)
{
    free(ini->lines[at]);
    memmove(ini->lines + at, ini->lines + at + 1, (ini->n - at - 1) * sizeof(char *));
    ini->n--;
}

/* trimmed copy of [s, e) */
static void trim_copy(char *dst, size_t cap, const char *s, const char *e)
{
    while (s < e && isspace((unsigned char)*s)) s++;
    while (e > s && isspace((unsigned char)e[-1])) e--;
    size_t n = (size_t)(e - s); if (n >= cap) n = cap - 1;
    memcpy(dst, s, n); dst[n] = 0;
}
/* section name of a "[name]" line, or -1 */
static int line_section(const char *l, char *name, size_t cap)
{
    const char *s = l; while (isspace((unsigned char)*s)) s++;
    if (*s != '[') return -1;
    const char *e = strchr(s, ']'); if (!e) return -1;
    trim_copy(name, cap, s + 1, e);
    return 0;
}
/* key and value of a "key=value" line, or -1 */
static int line_key(const char *l, char *key, size_t kcap, const char **val)
{
    const char *s = l; while (isspace((unsigned char)*s)) s++;
    if (*s == ';' || *s == '#' || *s == '[' || !*s) return -1;
    const char *eq = strchr(s, '='); if (!eq) return -1;
    trim_copy(key, kcap, s, eq);
    *val = eq + 1;
    return 0;
}
static int find_section(const Ini *ini, const char *sec, int *end)
{
    char name[1024];
    for (int i = 0; i < ini->n; i++)
        if (line_section(ini->lines[i], name, sizeof name) == 0 && strcasecmp(name, sec) == 0) {
            int j = i + 1;
            while (j < ini->n && line_section(ini->lines[j], name, sizeof name) != 0) j++;
            *end = j;
            return i;
        }
    return -1;
}

/* appends a NUL-terminated item to a double-NUL list, as Windows truncates it */
static int list_add(char *buf, int size, int pos, const char *item)
{
    if (size < 2) return pos;
    int n = (int)strlen(item);
    if (pos + n + 2 > size) { n = size - 2 - pos; if (n < 0) return pos; memcpy(buf + pos, item, n); pos += n; buf[pos] = 0; buf[pos + 1] = 0; return size - 2; }
    memcpy(buf + pos, item, n); pos += n; buf[pos++] = 0; buf[pos] = 0;
    return pos;
}

EXPORT uint32_t GetPrivateProfileString(const char *section, const char *key, const char *def,
                                        char *ret, uint32_t size, const char *file)
{
    if (!ret || size == 0) return 0;
    pthread_mutex_lock(&g_lock);
    Ini ini; ini_load(&ini, file);
    uint32_t r = 0;
    char name[1024];
    if (!section) {                                  /* every section name */
        int pos = 0;
        for (int i = 0; i < ini.n; i++) if (line_section(ini.lines[i], name, sizeof name) == 0) pos = list_add(ret, (int)size, pos, name);
        if (pos == 0) { ret[0] = 0; if (size > 1) ret[1] = 0; }
        r = (uint32_t)pos;
    } else {
        int end, s = find_section(&ini, section, &end);
        const char *val;
        if (!key) {                                  /* every key of the section */
            int pos = 0;
            if (s >= 0) for (int i = s + 1; i < end; i++) if (line_key(ini.lines[i], name, sizeof name, &val) == 0) pos = list_add(ret, (int)size, pos, name);
            if (pos == 0) { ret[0] = 0; if (size > 1) ret[1] = 0; }
            r = (uint32_t)pos;
        } else {
            char out[4096]; int found = 0;
            if (s >= 0) for (int i = s + 1; i < end && !found; i++)
                if (line_key(ini.lines[i], name, sizeof name, &val) == 0 && strcasecmp(name, key) == 0) {
                    trim_copy(out, sizeof out, val, val + strlen(val));
                    size_t n = strlen(out);    /* a value in matching quotes loses them */
                    if (n >= 2 && (out[0] == '"' || out[0] == '\'') && out[n - 1] == out[0]) { memmove(out, out + 1, n - 2); out[n - 2] = 0; }
                    found = 1;
                }
            if (!found) { const char *d = def ? def : ""; trim_copy(out, sizeof out, d, d + strlen(d)); }
            size_t n = strlen(out); if (n > size - 1) n = size - 1;
            memcpy(ret, out, n); ret[n] = 0;
            r = (uint32_t)n;
        }
    }
    ini_free(&ini);
    pthread_mutex_unlock(&g_lock);
    return r;
}

/* a NULL key removes the section, a NULL value removes the key */
EXPORT int64_t WritePrivateProfileString(const char *section, const char *key, const char *val, const char *file)
{
    if (!section || !file) return 0;
    pthread_mutex_lock(&g_lock);
    Ini ini; ini_load(&ini, file);
    int end, s = find_section(&ini, section, &end);
    char name[1024]; const char *old;
    if (!key) {
        if (s >= 0) for (int i = end - 1; i >= s; i--) ini_remove(&ini, i);
    } else {
        int at = -1;
        if (s >= 0) for (int i = s + 1; i < end; i++) if (line_key(ini.lines[i], name, sizeof name, &old) == 0 && strcasecmp(name, key) == 0) { at = i; break; }
        if (!val) { if (at >= 0) ini_remove(&ini, at); }
        else {
            size_t n = strlen(key) + strlen(val) + 2;
            char *line = malloc(n); snprintf(line, n, "%s=%s", key, val);
            if (at >= 0) { free(ini.lines[at]); ini.lines[at] = line; }
            else {
                if (s < 0) {
                    size_t m = strlen(section) + 3; char *h = malloc(m); snprintf(h, m, "[%s]", section);
                    ini_insert(&ini, ini.n, h); free(h);
                    end = ini.n;
                } else {
                    while (end > s + 1 && ini.lines[end - 1][0] == 0) end--;   /* before the blank lines that end the section */
                }
                ini_insert(&ini, end, line); free(line);
            }
        }
    }
    int ok = ini_save(&ini, file);
    ini_free(&ini);
    pthread_mutex_unlock(&g_lock);
    return ok;
}
