/*
 * lgsrvapi stand-in: the login server and its client API (lgsrvapi.dll), for
 * running the client without the real library or server.
 *
 * Connecting to the login server (only this machine's loopback addresses are
 * accepted) answers onConnected and then pushes the market-server list read
 * from marketservers.csv (name,address,port) in the data folder (KN_STUB_DATA,
 * else ./StubData), one record per onRtnMarketServerInfo call and a closing
 * NULL. Names and addresses are sent as code page 936 (GBK) bytes, as the C#
 * side decodes them.
 *
 * Layouts follow ElteRio/KnMsApi.cs, KnMsCallback.cs (KNApiLoginCallback)
 * and KnDataStruct.2.cs (KNServerInfomation, Pack=1); all calls Cdecl.
 */
#define _POSIX_C_SOURCE 200809L
#include <iconv.h>
#include <pthread.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

#define EXPORT __attribute__((visibility("default")))

#pragma pack(push, 1)
typedef struct {
    int nPort;
    char szAddress[64];
    char szName[64];
} KNServerInfomation;
#pragma pack(pop)

/* Callback table in the order of KnMsCallback.KNApiLoginCallback. */
typedef struct {
    void (*onDisconnected)(void *h);
    void (*onConnected)(void *h, void *pResponse);
    void (*onRtnMarketServerInfo)(void *h, void *pInfo);
    void (*onRtnTradeServerInfo)(void *h, void *pInfo);
    void (*onInitCompleted)(void *h, int errorID);
} LgCallbacks;

typedef struct {
    LgCallbacks cb;
    void *userData;
    pthread_mutex_t lock;
    pthread_t thread;
    int hasThread;
    int connected;
    char host[128];
    int port;
} LgHandle;

static FILE *open_data(const char *name)
{
    char path[1024];
    const char *dir = getenv("KN_STUB_DATA");
    snprintf(path, sizeof path, "%s/%s", dir && *dir ? dir : "StubData", name);
    return fopen(path, "r");
}

/* 127.0.0.0/8, ::1 and localhost are this machine; everything else is refused. */
static int is_loopback(const char *host)
{
    if (!host) return 0;
    if (!strcasecmp(host, "localhost") || !strcmp(host, "::1")) return 1;
    return strncmp(host, "127.", 4) == 0;
}

static void to_gbk(const char *utf8, char *out, size_t outSize)
{
    memset(out, 0, outSize);
    iconv_t cd = iconv_open("GBK", "UTF-8");
    if (cd != (iconv_t)-1) {
        char *in = (char *)utf8, *o = out;
        size_t inLeft = strlen(utf8), outLeft = outSize - 1;
        size_t r = iconv(cd, &in, &inLeft, &o, &outLeft);
        iconv_close(cd);
        if (r != (size_t)-1) return;
        memset(out, 0, outSize);
    }
    strncpy(out, utf8, outSize - 1);
}

static void trim(char *s)
{
    size_t n = strlen(s);
    while (n && (s[n - 1] == '\n' || s[n - 1] == '\r' || s[n - 1] == ' ')) s[--n] = 0;
}

static void *login_session(void *arg)
{
    LgHandle *h = arg;
    if (!is_loopback(h->host)) {
        if (h->cb.onInitCompleted) h->cb.onInitCompleted(h, -1);
        if (h->cb.onDisconnected) h->cb.onDisconnected(h);
        return NULL;
    }
    pthread_mutex_lock(&h->lock);
    h->connected = 1;
    pthread_mutex_unlock(&h->lock);
    if (h->cb.onConnected) h->cb.onConnected(h, NULL);
    if (h->cb.onInitCompleted) h->cb.onInitCompleted(h, 0);

    FILE *fp = open_data("marketservers.csv");
    if (fp) {
        char line[512];
        int first = 1;
        while (fgets(line, sizeof line, fp)) {
            trim(line);
            if (first) { first = 0; continue; } /* header name,address,port */
            char *name = strtok(line, ","), *addr = strtok(NULL, ","), *port = strtok(NULL, ",");
            if (!name || !addr || !port) continue;
            KNServerInfomation info;
            memset(&info, 0, sizeof info);
            info.nPort = atoi(port);
            to_gbk(addr, info.szAddress, sizeof info.szAddress);
            to_gbk(name, info.szName, sizeof info.szName);
            pthread_mutex_lock(&h->lock);
            int still = h->connected;
            pthread_mutex_unlock(&h->lock);
            if (!still) break;
            if (h->cb.onRtnMarketServerInfo) h->cb.onRtnMarketServerInfo(h, &info);
        }
        fclose(fp);
    }
    /* NULL closes the list (the C# side then disconnects from the login server). */
    pthread_mutex_lock(&h->lock);
    int still = h->connected;
    pthread_mutex_unlock(&h->lock);
    if (still && h->cb.onRtnMarketServerInfo) h->cb.onRtnMarketServerInfo(h, NULL);
    return NULL;
}

EXPORT void *KNLgSrvApiCreateHandle(void *pCallback)
{
    LgHandle *h = calloc(1, sizeof *h);
    if (!h) return NULL;
    /* The caller frees its table right after this call, so keep a copy. */
    if (pCallback) memcpy(&h->cb, pCallback, sizeof h->cb);
    pthread_mutex_init(&h->lock, NULL);
    return h;
}

static void join_session(LgHandle *h)
{
    if (!h->hasThread) return;
    if (pthread_equal(h->thread, pthread_self())) pthread_detach(h->thread);
    else pthread_join(h->thread, NULL);
    h->hasThread = 0;
}

EXPORT int KNLgSrvApiDisconnect(void *handle)
{
    LgHandle *h = handle;
    if (!h) return -1;
    pthread_mutex_lock(&h->lock);
    int was = h->connected;
    h->connected = 0;
    pthread_mutex_unlock(&h->lock);
    if (was && h->cb.onDisconnected) h->cb.onDisconnected(h);
    return 0;
}

EXPORT int KNLgSrvApiConnect(void *handle, const char *host, int port)
{
    LgHandle *h = handle;
    if (!h) return -1;
    join_session(h); /* one session at a time per handle */
    snprintf(h->host, sizeof h->host, "%s", host ? host : "");
    h->port = port;
    if (pthread_create(&h->thread, NULL, login_session, h) != 0) return -1;
    h->hasThread = 1;
    return is_loopback(h->host) ? 0 : -1;
}

EXPORT void KNLgSrvApiRelease(void *handle)
{
    LgHandle *h = handle;
    if (!h) return;
    pthread_mutex_lock(&h->lock);
    h->connected = 0;
    pthread_mutex_unlock(&h->lock);
    if (h->hasThread && pthread_equal(h->thread, pthread_self())) {
        pthread_detach(h->thread);
        return; /* released from its own callback: leave the block to the thread */
    }
    join_session(h);
    pthread_mutex_destroy(&h->lock);
    free(h);
}

EXPORT void KNLgSrvApiBindUserData(void *handle, void *data)
{
    if (handle) ((LgHandle *)handle)->userData = data;
}

EXPORT void *KNLgSrvApiGetUserData(void *handle)
{
    return handle ? ((LgHandle *)handle)->userData : NULL;
}
