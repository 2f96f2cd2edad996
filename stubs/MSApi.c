/*
 * MSApi stand-in: the market-data server and its client API (MSApi.dll), for
 * running the client without the real library or server.
 *
 * Data come from the data folder (KN_STUB_DATA, else ./StubData):
 *   exchanges.csv   exchange,name
 *   products.csv    exchange,product,name,main,limitRatio,sessions
 *                   (sessions is the rest of the line, "HH:MM-HH:MM,...")
 *   instruments.csv exchange,product,instrument,name,priceTick,multiplier,
 *                   marginRatio,preSettle,commission
 *   bars/<instrument>.csv  tradingDay,time,open,high,low,close,volume,openInterest
 *                   1-minute bars; time is the minute start in UTC+8 wall-clock
 *                   time, rows at 18:00 or later are the night session held on
 *                   the evening before the trading day.
 * The trading days of the data are mapped onto the calendar so that the last
 * one is today (UTC+8) and the earlier ones the weekdays before it. Times sent
 * to the client are Unix seconds.
 *
 * Connecting accepts only this machine's loopback addresses (others get
 * onError and onDisconnected). Once connected, a replay thread moves a cursor
 * through today's minutes (starting at 09:30, wrapping back there at the end)
 * once a second, REPLAY_STEPS ticks per 1-minute bar walking open -> low/high
 * -> close; subscribed instruments get quotes, trade details, depth (up to 10
 * levels, as many as the subscription asks: the order book shows 1, 5 or 10) and
 * the forming bar of each subscribed candlestick unit. History queries
 * (candlesticks in minute/hour/day/week/month/quarter/year units aggregated from
 * the minute bars, intraday minute records, trade details) are answered up to
 * the cursor. KN_STUB_MARKET_STOP_AFTER=N drops the connection once, N seconds
 * after it was made (onDisconnected).
 *
 * Layouts follow ElteRio/KnMsApi.cs, KnMsCallback.cs
 * (KNDtSrvApiCallback), KnDataStruct.2.cs and MarketDepthLevel.cs (Pack=1,
 * ANSI/UTF-8 strings, C# bool as a 4-byte int); all calls Cdecl.
 */
#define _POSIX_C_SOURCE 200809L
#include <errno.h>
#include <math.h>
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <time.h>

#define EXPORT __attribute__((visibility("default")))
#define UTC8 28800
#define REPLAY_STEPS 5
#define DEPTH_LEVELS 10
#define MAXDAYS 64

/* ---- wire structs (Pack = 1, as the C# StructLayout declarations) ---- */
#pragma pack(push, 1)
typedef struct {
    char instrumentId[32]; int64_t tradeDay; int64_t updateTime; uint8_t unit;
    double open, close, high, low, uplimit, downlimit; int volume; int position;
} KNDtSrvCandlestickDataField;
typedef struct {
    char szExchangeID[32]; char szExchangeName[32]; char tag[128]; int64_t time;
} KNDtSrvExchangeField;
typedef struct {
    char szExchangeID[32]; char szProductID[32]; char szInstrumentID[32]; char tag[128];
    char szInstrumentName[32]; uint8_t productClass; char yearMonth[5]; uint8_t callOrPut;
    char strikePrice[10]; char underlyingFuturesContractSymbol[32];
} KNDtSrvInstrumentField;
typedef struct {
    char szExchangeID[32]; char szInstrumentID[32]; int64_t szUpdateTime;
    double nLastPrice, nPreSettlementPrice, nPreClosePrice, nPreOpenInterest, nOpenPrice,
        nSettlementPrice, nHighestPrice, nLowestPrice, AveragePrice;
    int Volume; int OpenInterest; double UpperLimitPrice, LowerLimitPrice;
    int BidVolume1; double BidPrice1; int AskVolume1; double AskPrice1;
} KNDtSrvMarketDataField;
typedef struct {
    char szExchangeID[32]; char szProductID[32]; char szProductName[32]; char tag[128];
    int nProductClass; int nVolumeMultiple; double dbPriceTick;
    int nMaxMarketOrderVolume, nMinMarketOrderVolume, nMaxLimitOrderVolume, nMinLimitOrderVolume;
    char cTradeCurrencyID[4]; char szOpenCloseTime[64];
} KNDtSrvProductField;
typedef struct {
    char instrumentId[32]; uint8_t type; uint8_t unit; int64_t beginTime; int64_t endTime; int number;
} KNDtSrvQryCandlestickDataField;
typedef struct { char InstrumentID[32]; int64_t StartTime; int64_t EndTime; } KNDtSrvQryHistoryDataField;
typedef struct { char InstrumentID[32]; } KNDtSrvQryHistoryTradeDetailField;
typedef struct {
    int64_t tradeDay; int64_t updateTime; uint8_t unit;
    double open, close, high, low, uplimit, downlimit; int volume; int position;
} KNDtSrvRspCandlestickDataField;
typedef struct { int64_t dtpTime; double NewPrice; double AvgPrice; int Volume; int Holdings; } KNDtSrvRspHistoryDataField;
typedef struct {
    char szInstrumentID[32]; int64_t lTime; double dbPrice; int nVolume; int nAddPosition; uint8_t cFlag;
} KNDtSrvRtnTradeDetailField;
typedef struct { char instrumentId[32]; uint8_t unit; } KNDtSrvUnsubCandlestickDataField;
typedef struct {
    char contractId[32]; int64_t tradeTime; int64_t updateTime;
    double dbOpenPrice, dbHighestPrice, dbLowestPrice, dbPreSettlementPrice, dbPreClosePrice,
        dbStatementPrice, dbUpperLimitPrice, dbLowerLimitPrice;
    int PreOpenInterest;
} KNMarketDataField;
typedef struct { float price; int volume; } MarketDepthLevel;
typedef struct {
    char exchangeId[32]; char contractId[32]; int64_t updateTime; int bidDepth; int askDepth;
    MarketDepthLevel bid[64]; MarketDepthLevel ask[64];
} KNMarketDepthField;
#pragma pack(pop)

/* Callback table in the order of KnMsCallback.KNDtSrvApiCallback. */
typedef struct {
    void (*onDisconnected)(void *h);
    void (*onConnected)(void *h, int error, const char *host, int port);
    void (*onRspHistoryData)(void *h, void *field, int reqID);
    void (*onRtnCandlestickData)(void *h, void *field);
    void (*onRtnMarketData)(void *h, void *field, int reqID);
    void (*onRspCandlestickData)(void *h, const char *instrumentID, void *fields, int size, int reqID);
    void (*onRspHistoryTradeDetail)(void *h, void *field, int reqID);
    void (*onRtnTradeDetail)(void *h, void *field);
    void (*onRtnMarketDepth)(void *h, void *field);
    void (*onRtnMarketDataL1)(void *h, void *field);
    void (*onRspSubMarketDepth)(void *h, const char *exchangeID, const char *instrumentID, int errorID, const char *message, int reqID);
    void (*onRspServerInfo)(void *h, void *info);
    void (*onRspExchange)(void *h, void *field, int reqID);
    void (*onAuthenticate)(void *h, int retCode);
    void (*onError)(void *h, int error, const char *message);
    void (*onRspProduct)(void *h, void *field, int reqID);
    void (*onRspInstrument)(void *h, void *field, int reqID);
} MsCallbacks;

/* ---- the data set ---- */
typedef struct { char id[32]; char name[96]; } Exchange;
typedef struct {
    char ex[32], id[32], name[96], main[32], sessions[128]; double limit; double tick; int mult;
} Product;
typedef struct { int64_t t; int day; double o, h, l, c; int v, oi; } Bar;
typedef struct {
    char ex[32], prod[32], id[32], name[96];
    double tick, csvPreSettle; int mult;
    Product *p;
    Bar *bars; int nbars;
    long long *cumVol; double *cumTurn, *dayHigh, *dayLow; /* day-cumulative through bar i */
    int dayFirst[MAXDAYS];                                  /* first bar of a day, -1 if none */
    double preSettle[MAXDAYS], preClose[MAXDAYS]; int preOI[MAXDAYS];
} Inst;

static Exchange *g_ex; static int g_nex;
static Product *g_pr; static int g_npr;
static Inst *g_in; static int g_nin;
static int g_ndays; static int64_t g_tradeDay[MAXDAYS]; /* midnight UTC+8 of each mapped day */
static int64_t *g_timeline; static int g_ntimeline, g_startIdx; /* today's minutes */
static pthread_once_t g_once = PTHREAD_ONCE_INIT;

static FILE *open_data(const char *name)
{
    char path[1024];
    const char *dir = getenv("KN_STUB_DATA");
    snprintf(path, sizeof path, "%s/%s", dir && *dir ? dir : "StubData", name);
    return fopen(path, "r");
}

static void chomp(char *s)
{
    size_t n = strlen(s);
    while (n && (s[n - 1] == '\n' || s[n - 1] == '\r')) s[--n] = 0;
}

/* Splits at commas in place; returns the field count, the last one keeps the rest. */
static int split(char *s, char **f, int max)
{
    int n = 0;
    f[n++] = s;
    while (n < max && (s = strchr(s, ','))) { *s++ = 0; f[n++] = s; }
    return n;
}

static void copystr(char *dst, size_t size, const char *src)
{
    size_t n = 0;
    memset(dst, 0, size);
    while (src && n < size - 1 && src[n]) { dst[n] = src[n]; n++; }
}

static double round_tick(double v, double tick)
{
    return tick > 0 ? floor(v / tick + 0.5) * tick : v;
}

/* days since 1970-01-01 <-> civil date (proleptic Gregorian) */
static int64_t days_from_civil(int y, int m, int d)
{
    y -= m <= 2;
    int64_t era = (y >= 0 ? y : y - 399) / 400;
    int yoe = (int)(y - era * 400);
    int doy = (153 * (m + (m > 2 ? -3 : 9)) + 2) / 5 + d - 1;
    int doe = yoe * 365 + yoe / 4 - yoe / 100 + doy;
    return era * 146097 + doe - 719468;
}

static void civil_from_days(int64_t z, int *y, int *m, int *d)
{
    z += 719468;
    int64_t era = (z >= 0 ? z : z - 146096) / 146097;
    int doe = (int)(z - era * 146097);
    int yoe = (doe - doe / 1460 + doe / 36524 - doe / 146096) / 365;
    int doy = doe - (365 * yoe + yoe / 4 - yoe / 100);
    int mp = (5 * doy + 2) / 153;
    *d = doy - (153 * mp + 2) / 5 + 1;
    *m = mp + (mp < 10 ? 3 : -9);
    *y = (int)(yoe + era * 400) + (*m <= 2);
}

static int weekday(int64_t dayNum) { return (int)(((dayNum + 3) % 7 + 7) % 7); } /* 0 = Monday */

static int64_t prev_weekday(int64_t dayNum)
{
    do dayNum--; while (weekday(dayNum) >= 5);
    return dayNum;
}

static int cmp_bar(const void *a, const void *b)
{
    int64_t x = ((const Bar *)a)->t, y = ((const Bar *)b)->t;
    return x < y ? -1 : x > y;
}

static int cmp_i64(const void *a, const void *b)
{
    int64_t x = *(const int64_t *)a, y = *(const int64_t *)b;
    return x < y ? -1 : x > y;
}

static Product *find_product(const char *ex, const char *id)
{
    for (int i = 0; i < g_npr; i++)
        if (!strcmp(g_pr[i].ex, ex) && !strcmp(g_pr[i].id, id)) return &g_pr[i];
    return NULL;
}

static Inst *find_inst(const char *id)
{
    for (int i = 0; i < g_nin; i++)
        if (!strcmp(g_in[i].id, id)) return &g_in[i];
    return NULL;
}

typedef struct { int ymd; int hhmm; double o, h, l, c; int v, oi; } RawBar;

static RawBar *read_bars(const char *id, int *count)
{
    char name[128], line[256];
    snprintf(name, sizeof name, "bars/%s.csv", id);
    FILE *fp = open_data(name);
    *count = 0;
    if (!fp) return NULL;
    int cap = 4096, n = 0;
    RawBar *r = malloc(cap * sizeof *r);
    while (r && fgets(line, sizeof line, fp)) {
        int ymd, hh, mm, v, oi; double o, h, l, c;
        if (sscanf(line, "%d,%d:%d,%lf,%lf,%lf,%lf,%d,%d", &ymd, &hh, &mm, &o, &h, &l, &c, &v, &oi) != 9)
            continue; /* header or malformed */
        if (n == cap) { cap *= 2; RawBar *nr = realloc(r, cap * sizeof *r); if (!nr) break; r = nr; }
        r[n++] = (RawBar){ ymd, hh * 60 + mm, o, h, l, c, v, oi };
    }
    fclose(fp);
    *count = n;
    return r;
}

static void load_data(void)
{
    char line[1024], *f[16];
    FILE *fp;
    int first;

    if ((fp = open_data("exchanges.csv"))) {
        for (first = 1; fgets(line, sizeof line, fp); first = 0) {
            chomp(line);
            if (first || split(line, f, 2) < 2) continue;
            g_ex = realloc(g_ex, (g_nex + 1) * sizeof *g_ex);
            copystr(g_ex[g_nex].id, 32, f[0]); copystr(g_ex[g_nex].name, 96, f[1]);
            g_nex++;
        }
        fclose(fp);
    }
    if ((fp = open_data("products.csv"))) {
        for (first = 1; fgets(line, sizeof line, fp); first = 0) {
            chomp(line);
            if (first || split(line, f, 6) < 6) continue;
            g_pr = realloc(g_pr, (g_npr + 1) * sizeof *g_pr);
            Product *p = &g_pr[g_npr++];
            memset(p, 0, sizeof *p);
            copystr(p->ex, 32, f[0]); copystr(p->id, 32, f[1]); copystr(p->name, 96, f[2]);
            copystr(p->main, 32, f[3]); p->limit = atof(f[4]); copystr(p->sessions, 128, f[5]);
        }
        fclose(fp);
    }

    /* instruments and their raw bars */
    RawBar **raw = NULL; int *nraw = NULL;
    int ymds[MAXDAYS], nymd = 0;
    if ((fp = open_data("instruments.csv"))) {
        for (first = 1; fgets(line, sizeof line, fp); first = 0) {
            chomp(line);
            if (first || split(line, f, 9) < 9) continue;
            g_in = realloc(g_in, (g_nin + 1) * sizeof *g_in);
            raw = realloc(raw, (g_nin + 1) * sizeof *raw);
            nraw = realloc(nraw, (g_nin + 1) * sizeof *nraw);
            Inst *in = &g_in[g_nin];
            memset(in, 0, sizeof *in);
            copystr(in->ex, 32, f[0]); copystr(in->prod, 32, f[1]); copystr(in->id, 32, f[2]);
            copystr(in->name, 96, f[3]);
            in->tick = atof(f[4]); in->mult = atoi(f[5]); in->csvPreSettle = atof(f[7]);
            in->p = find_product(in->ex, in->prod);
            if (in->p && in->p->tick == 0) { in->p->tick = in->tick; in->p->mult = in->mult; }
            raw[g_nin] = read_bars(in->id, &nraw[g_nin]);
            for (int i = 0; i < nraw[g_nin]; i++) {
                int k = 0;
                while (k < nymd && ymds[k] != raw[g_nin][i].ymd) k++;
                if (k == nymd && nymd < MAXDAYS) ymds[nymd++] = raw[g_nin][i].ymd;
            }
            g_nin++;
        }
        fclose(fp);
    }

    /* map the data's trading days onto today and the weekdays before it */
    for (int i = 1; i < nymd; i++)
        for (int j = i; j > 0 && ymds[j - 1] > ymds[j]; j--) { int t = ymds[j]; ymds[j] = ymds[j - 1]; ymds[j - 1] = t; }
    g_ndays = nymd;
    int64_t dayNum[MAXDAYS];
    int64_t today = ((int64_t)time(NULL) + UTC8) / 86400;
    for (int d = nymd - 1; d >= 0; d--) {
        dayNum[d] = d == nymd - 1 ? today : prev_weekday(dayNum[d + 1]);
        g_tradeDay[d] = dayNum[d] * 86400 - UTC8;
    }

    for (int k = 0; k < g_nin; k++) {
        Inst *in = &g_in[k];
        int n = nraw[k];
        in->bars = calloc(n ? n : 1, sizeof *in->bars);
        for (int i = 0; i < n; i++) {
            RawBar *r = &raw[k][i];
            int d = 0;
            while (d < nymd && ymds[d] != r->ymd) d++;
            if (d == nymd) continue;
            int64_t cal = r->hhmm >= 18 * 60 ? prev_weekday(dayNum[d]) : dayNum[d];
            in->bars[in->nbars++] = (Bar){ cal * 86400 + r->hhmm * 60 - UTC8, d, r->o, r->h, r->l, r->c, r->v, r->oi };
        }
        free(raw[k]);
        qsort(in->bars, in->nbars, sizeof *in->bars, cmp_bar);
        int m = in->nbars ? in->nbars : 1;
        in->cumVol = calloc(m, sizeof *in->cumVol); in->cumTurn = calloc(m, sizeof *in->cumTurn);
        in->dayHigh = calloc(m, sizeof *in->dayHigh); in->dayLow = calloc(m, sizeof *in->dayLow);
        for (int d = 0; d < MAXDAYS; d++) in->dayFirst[d] = -1;
        double settle = 0, lastClose = 0; int lastOI = 0, prevDay = -1;
        for (int i = 0; i < in->nbars; i++) {
            Bar *b = &in->bars[i];
            if (b->day != prevDay) {
                /* a new trading day: close the previous one */
                if (prevDay >= 0) {
                    double v = (double)in->cumVol[i - 1];
                    settle = v > 0 ? round_tick(in->cumTurn[i - 1] / v, in->tick) : lastClose;
                }
                in->dayFirst[b->day] = i;
                in->preSettle[b->day] = prevDay >= 0 ? settle : b->o;
                in->preClose[b->day] = prevDay >= 0 ? lastClose : b->o;
                in->preOI[b->day] = prevDay >= 0 ? lastOI : b->oi;
                prevDay = b->day;
                in->cumVol[i] = b->v; in->cumTurn[i] = b->c * b->v;
                in->dayHigh[i] = b->h; in->dayLow[i] = b->l;
            } else {
                in->cumVol[i] = in->cumVol[i - 1] + b->v;
                in->cumTurn[i] = in->cumTurn[i - 1] + b->c * b->v;
                in->dayHigh[i] = fmax(in->dayHigh[i - 1], b->h);
                in->dayLow[i] = fmin(in->dayLow[i - 1], b->l);
            }
            lastClose = b->c; lastOI = b->oi;
        }
        /* today's pre-settlement is the one instruments.csv states */
        if (nymd > 0 && in->csvPreSettle > 0) in->preSettle[nymd - 1] = in->csvPreSettle;
    }
    free(raw); free(nraw);

    /* today's minutes over all instruments, and the replay start (09:30) */
    int total = 0;
    for (int k = 0; k < g_nin; k++)
        if (nymd && g_in[k].dayFirst[nymd - 1] >= 0) total += g_in[k].nbars - g_in[k].dayFirst[nymd - 1];
    g_timeline = malloc((total ? total : 1) * sizeof *g_timeline);
    for (int k = 0; k < g_nin; k++) {
        if (!nymd || g_in[k].dayFirst[nymd - 1] < 0) continue;
        for (int i = g_in[k].dayFirst[nymd - 1]; i < g_in[k].nbars; i++) g_timeline[g_ntimeline++] = g_in[k].bars[i].t;
    }
    qsort(g_timeline, g_ntimeline, sizeof *g_timeline, cmp_i64);
    int u = 0;
    for (int i = 0; i < g_ntimeline; i++)
        if (!u || g_timeline[u - 1] != g_timeline[i]) g_timeline[u++] = g_timeline[i];
    g_ntimeline = u;
    g_startIdx = 0;
    for (int i = 0; i < g_ntimeline; i++) {
        int mod = (int)(((g_timeline[i] + UTC8) % 86400) / 60);
        if (mod >= 9 * 60 + 30 && mod < 18 * 60) { g_startIdx = i; break; }
    }
}

/* ---- the replay: prices of a bar at a tick ---- */

static double path_price(const Bar *b, double tick, int s)
{
    int up = b->c >= b->o;
    switch (s) {
    case 0: return b->o;
    case 1: return up ? b->l : b->h;
    case 2: return up ? b->h : b->l;
    case 3: return round_tick((b->c + (up ? b->h : b->l)) / 2, tick);
    default: return b->c;
    }
}

/* The bar as it stands after tick s (REPLAY_STEPS - 1 = complete). */
static Bar partial_bar(const Inst *in, int i, int s)
{
    Bar b = in->bars[i];
    if (s >= REPLAY_STEPS - 1) return b;
    Bar p = b;
    p.h = p.l = p.c = path_price(&b, in->tick, 0);
    for (int k = 1; k <= s; k++) {
        double x = path_price(&b, in->tick, k);
        p.h = fmax(p.h, x); p.l = fmin(p.l, x); p.c = x;
    }
    p.v = (int)((long long)b.v * (s + 1) / REPLAY_STEPS);
    int prevOI = i > 0 ? in->bars[i - 1].oi : b.oi;
    p.oi = prevOI + (b.oi - prevOI) * (s + 1) / REPLAY_STEPS;
    return p;
}

/* Last bar at or before time t, -1 if none. */
static int bar_at(const Inst *in, int64_t t)
{
    int lo = 0, hi = in->nbars - 1, r = -1;
    while (lo <= hi) {
        int mid = (lo + hi) / 2;
        if (in->bars[mid].t <= t) { r = mid; lo = mid + 1; } else hi = mid - 1;
    }
    return r;
}

/* Cursor position: bar index i and its tick s for an instrument at (t, step). */
static int cursor_bar(const Inst *in, int64_t t, int step, int *s)
{
    int i = bar_at(in, t);
    *s = (i >= 0 && in->bars[i].t == t) ? step : REPLAY_STEPS - 1;
    return i;
}

static uint32_t mix(uint32_t x)
{
    x ^= x >> 16; x *= 0x7feb352dU; x ^= x >> 15; x *= 0x846ca68bU; x ^= x >> 16;
    return x;
}

typedef struct {
    double last, prevPrice, open, high, low, avg, bid1, ask1, up, down;
    long long volume; int oi, prevOI; int64_t time; int day;
} Quote;

static int quote_at(const Inst *in, int64_t t, int step, Quote *q)
{
    int s, i = cursor_bar(in, t, step, &s);
    if (i < 0) return 0;
    Bar p = partial_bar(in, i, s);
    const Bar *b = &in->bars[i];
    int d = b->day, i0 = in->dayFirst[d];
    long long before = i > i0 ? in->cumVol[i - 1] : 0;
    double turn = (i > i0 ? in->cumTurn[i - 1] : 0) + p.c * p.v;
    memset(q, 0, sizeof *q);
    q->day = d;
    q->last = p.c;
    q->prevPrice = s > 0 ? path_price(b, in->tick, s - 1) : (i > 0 ? in->bars[i - 1].c : b->o);
    q->open = in->bars[i0].o;
    q->high = i > i0 ? fmax(in->dayHigh[i - 1], p.h) : p.h;
    q->low = i > i0 ? fmin(in->dayLow[i - 1], p.l) : p.l;
    q->volume = before + p.v;
    q->avg = q->volume > 0 ? round_tick(turn / q->volume, in->tick / 10) : p.c;
    q->oi = p.oi;
    q->prevOI = s > 0 ? partial_bar(in, i, s - 1).oi : (i > 0 ? in->bars[i - 1].oi : p.oi);
    q->time = b->t + (int64_t)(s + 1) * 60 / (REPLAY_STEPS + 1);
    double lim = in->p ? in->p->limit : 0.1;
    q->up = round_tick(in->preSettle[d] * (1 + lim), in->tick);
    q->down = round_tick(in->preSettle[d] * (1 - lim), in->tick);
    if (q->last >= q->prevPrice) { q->ask1 = q->last; q->bid1 = q->last - in->tick; }
    else { q->bid1 = q->last; q->ask1 = q->last + in->tick; }
    return 1;
}

static int level_volume(const Inst *in, const Quote *q, int side, int level)
{
    return 1 + (int)(mix((uint32_t)q->time * 131u + (uint32_t)(in - g_in) * 7919u + (uint32_t)(side * 64 + level)) % 300);
}

static void fill_market(const Inst *in, const Quote *q, KNDtSrvMarketDataField *m)
{
    memset(m, 0, sizeof *m);
    copystr(m->szExchangeID, 32, in->ex); copystr(m->szInstrumentID, 32, in->id);
    m->szUpdateTime = q->time; m->nLastPrice = q->last;
    m->nPreSettlementPrice = in->preSettle[q->day]; m->nPreClosePrice = in->preClose[q->day];
    m->nPreOpenInterest = in->preOI[q->day]; m->nOpenPrice = q->open; m->nSettlementPrice = 0;
    m->nHighestPrice = q->high; m->nLowestPrice = q->low; m->AveragePrice = q->avg;
    m->Volume = (int)q->volume; m->OpenInterest = q->oi;
    m->UpperLimitPrice = q->up; m->LowerLimitPrice = q->down;
    m->BidPrice1 = q->bid1; m->BidVolume1 = level_volume(in, q, 0, 0);
    m->AskPrice1 = q->ask1; m->AskVolume1 = level_volume(in, q, 1, 0);
}

static void fill_depth(const Inst *in, const Quote *q, int levels, KNMarketDepthField *m)
{
    memset(m, 0, sizeof *m);
    copystr(m->exchangeId, 32, in->ex); copystr(m->contractId, 32, in->id);
    m->updateTime = q->time;
    if (levels <= 0 || levels > DEPTH_LEVELS) levels = DEPTH_LEVELS;
    m->bidDepth = m->askDepth = levels;
    for (int k = 0; k < levels; k++) {
        m->bid[k].price = (float)(q->bid1 - k * in->tick); m->bid[k].volume = level_volume(in, q, 0, k);
        m->ask[k].price = (float)(q->ask1 + k * in->tick); m->ask[k].volume = level_volume(in, q, 1, k);
    }
}

static void fill_l1(const Inst *in, const Quote *q, KNMarketDataField *m)
{
    memset(m, 0, sizeof *m);
    copystr(m->contractId, 32, in->id);
    m->tradeTime = g_tradeDay[q->day]; m->updateTime = q->time;
    m->dbOpenPrice = q->open; m->dbHighestPrice = q->high; m->dbLowestPrice = q->low;
    m->dbPreSettlementPrice = in->preSettle[q->day]; m->dbPreClosePrice = in->preClose[q->day];
    m->dbStatementPrice = 0; m->dbUpperLimitPrice = q->up; m->dbLowerLimitPrice = q->down;
    m->PreOpenInterest = in->preOI[q->day];
}

static void fill_detail(const Inst *in, const Quote *q, KNDtSrvRtnTradeDetailField *m)
{
    memset(m, 0, sizeof *m);
    copystr(m->szInstrumentID, 32, in->id);
    m->lTime = q->time; m->dbPrice = q->last; m->nVolume = (int)q->volume;
    m->nAddPosition = q->oi - q->prevOI;
    m->cFlag = q->last >= q->prevPrice ? 1 : 2; /* 1 active buy, 2 active sell */
}

/* ---- candlesticks aggregated from the minute bars ---- */

typedef struct { KNDtSrvRspCandlestickDataField f; int64_t lastTime; } Candle;

static int64_t bucket(const Bar *b, int unit, int64_t *start)
{
    int64_t dn = (g_tradeDay[b->day] + UTC8) / 86400;
    int y, m, d;
    switch (unit) {
    case 1: *start = b->t; return b->t;
    case 7: { int64_t k = (b->t + UTC8) / 3600; *start = k * 3600 - UTC8; return k; }
    case 2: *start = g_tradeDay[b->day]; return dn;
    case 3: { int64_t w = (dn + 3) / 7; *start = (w * 7 - 3) * 86400 - UTC8; return w; }
    case 4: case 5: case 6:
        civil_from_days(dn, &y, &m, &d);
        if (unit == 5) m = (m - 1) / 3 * 3 + 1;
        if (unit == 6) m = 1;
        *start = days_from_civil(y, m, 1) * 86400 - UTC8;
        return (int64_t)y * 12 + m;
    default: return -1;
    }
}

/* All candles of a unit up to the cursor (the last one possibly forming). */
static int build_candles(const Inst *in, int unit, int64_t t, int step, Candle **out)
{
    *out = NULL;
    int s, last = cursor_bar(in, t, step, &s);
    if (last < 0 || unit < 1 || unit > 7) return 0;
    Candle *c = malloc((last + 1) * sizeof *c);
    if (!c) return 0;
    int n = 0; int64_t key = 0, start;
    for (int i = 0; i <= last; i++) {
        Bar b = i == last ? partial_bar(in, i, s) : in->bars[i];
        int64_t k = bucket(&b, unit, &start);
        double lim = in->p ? in->p->limit : 0.1;
        if (!n || k != key) {
            key = k;
            KNDtSrvRspCandlestickDataField *f = &c[n++].f;
            memset(f, 0, sizeof *f);
            f->updateTime = start; f->unit = (uint8_t)unit; f->open = b.o;
            f->high = b.h; f->low = b.l; f->volume = 0;
        }
        Candle *x = &c[n - 1];
        x->f.high = fmax(x->f.high, b.h); x->f.low = fmin(x->f.low, b.l); x->f.close = b.c;
        x->f.volume += b.v; x->f.position = b.oi; x->f.tradeDay = g_tradeDay[b.day];
        x->f.uplimit = round_tick(in->preSettle[b.day] * (1 + lim), in->tick);
        x->f.downlimit = round_tick(in->preSettle[b.day] * (1 - lim), in->tick);
        x->lastTime = b.t;
    }
    *out = c;
    return n;
}

/* ---- handles ---- */

typedef struct { char id[32]; char ex[32]; int reqID; int levels; int level1; uint8_t unit; } Sub;
typedef struct { Sub *v; int n; } SubSet;

enum { J_CONNECT, J_EXCHANGE, J_PRODUCT, J_INSTRUMENT, J_SNAPSHOT, J_DEPTHACK, J_HISTORY, J_CANDLE, J_TRADEDETAIL };
typedef struct Job {
    int kind, reqID, i1; char a[32], b[32];
    uint8_t type, unit; int64_t t1, t2;
    struct Job *next;
} Job;

typedef struct {
    MsCallbacks cb;
    void *userData;
    pthread_mutex_t lock;   /* state, queue, subscriptions */
    pthread_cond_t cond;
    pthread_mutex_t cbLock; /* one callback batch at a time */
    Job *head, *tail;
    pthread_t worker, replay;
    int started, stop;
    char (*hosts)[128]; int *ports; int nhosts;
    int connected; time_t connectedAt; int stopFired;
    int64_t curT; int curIdx, step;
    SubSet md, depth, candle;
} MsHandle;

static void subset_put(SubSet *s, const Sub *x, int matchUnit)
{
    for (int i = 0; i < s->n; i++)
        if (!strcmp(s->v[i].id, x->id) && (!matchUnit || s->v[i].unit == x->unit)) { s->v[i] = *x; return; }
    Sub *nv = realloc(s->v, (s->n + 1) * sizeof *nv);
    if (!nv) return;
    s->v = nv; s->v[s->n++] = *x;
}

static void subset_del(SubSet *s, const char *id, int matchUnit, uint8_t unit)
{
    for (int i = 0; i < s->n; i++)
        if (!strcmp(s->v[i].id, id) && (!matchUnit || s->v[i].unit == unit)) { s->v[i--] = s->v[--s->n]; }
}

static Sub *subset_copy(MsHandle *h, SubSet *s, int *n)
{
    Sub *c = NULL;
    *n = s->n;
    if (s->n && (c = malloc(s->n * sizeof *c))) memcpy(c, s->v, s->n * sizeof *c);
    if (!c) *n = 0;
    (void)h;
    return c;
}

static void post(MsHandle *h, const Job *j)
{
    Job *x = malloc(sizeof *x);
    if (!x) return;
    *x = *j; x->next = NULL;
    pthread_mutex_lock(&h->lock);
    if (h->tail) h->tail->next = x; else h->head = x;
    h->tail = x;
    pthread_cond_broadcast(&h->cond);
    pthread_mutex_unlock(&h->lock);
}

static int is_loopback(const char *host)
{
    if (!host) return 0;
    if (!strcasecmp(host, "localhost") || !strcmp(host, "::1")) return 1;
    return strncmp(host, "127.", 4) == 0;
}

static void do_connect(MsHandle *h)
{
    int pick = -1;
    pthread_mutex_lock(&h->lock);
    for (int i = 0; i < h->nhosts && pick < 0; i++)
        if (is_loopback(h->hosts[i])) pick = i;
    char host[128] = ""; int port = 0;
    if (pick >= 0) { strcpy(host, h->hosts[pick]); port = h->ports[pick]; }
    else if (h->nhosts) { strcpy(host, h->hosts[0]); port = h->ports[0]; }
    if (pick >= 0) {
        h->connected = 1; h->connectedAt = time(NULL);
        if (h->curT == 0 && g_ntimeline) { h->curIdx = g_startIdx; h->curT = g_timeline[g_startIdx]; h->step = 0; }
    }
    pthread_mutex_unlock(&h->lock);
    pthread_mutex_lock(&h->cbLock);
    if (pick >= 0) {
        if (h->cb.onConnected) h->cb.onConnected(h, 0, host, port);
    } else {
        char msg[256];
        snprintf(msg, sizeof msg, "market server %s:%d refused: only this machine (127.0.0.1) is served", host, port);
        if (h->cb.onConnected) h->cb.onConnected(h, -1, host, port);
        if (h->cb.onError) h->cb.onError(h, -1, msg);
        if (h->cb.onDisconnected) h->cb.onDisconnected(h);
    }
    pthread_mutex_unlock(&h->cbLock);
}

static void answer_exchanges(MsHandle *h, int reqID)
{
    for (int i = 0; i < g_nex; i++) {
        KNDtSrvExchangeField f;
        memset(&f, 0, sizeof f);
        copystr(f.szExchangeID, 32, g_ex[i].id); copystr(f.szExchangeName, 32, g_ex[i].name);
        f.time = time(NULL);
        if (h->cb.onRspExchange) h->cb.onRspExchange(h, &f, reqID);
    }
    if (h->cb.onRspExchange) h->cb.onRspExchange(h, NULL, reqID);
}

static void answer_products(MsHandle *h, const char *ex, int reqID)
{
    for (int i = 0; i < g_npr; i++) {
        Product *p = &g_pr[i];
        if (*ex && strcmp(ex, p->ex)) continue;
        KNDtSrvProductField f;
        memset(&f, 0, sizeof f);
        copystr(f.szExchangeID, 32, p->ex); copystr(f.szProductID, 32, p->id);
        copystr(f.szProductName, 32, p->name); copystr(f.tag, 128, "期货");
        f.nProductClass = 1; f.nVolumeMultiple = p->mult; f.dbPriceTick = p->tick;
        f.nMaxMarketOrderVolume = 100; f.nMinMarketOrderVolume = 1;
        f.nMaxLimitOrderVolume = 500; f.nMinLimitOrderVolume = 1;
        copystr(f.cTradeCurrencyID, 4, "CNY"); copystr(f.szOpenCloseTime, 64, p->sessions);
        if (h->cb.onRspProduct) h->cb.onRspProduct(h, &f, reqID);
    }
    if (h->cb.onRspProduct) h->cb.onRspProduct(h, NULL, reqID);
}

static void answer_instruments(MsHandle *h, const char *ex, const char *prod, int cls, int reqID)
{
    for (int i = 0; cls == 1 && i < g_nin; i++) { /* the data set holds futures (class 1) only */
        Inst *in = &g_in[i];
        if ((*ex && strcmp(ex, in->ex)) || (*prod && strcmp(prod, in->prod))) continue;
        KNDtSrvInstrumentField f;
        memset(&f, 0, sizeof f);
        copystr(f.szExchangeID, 32, in->ex); copystr(f.szProductID, 32, in->prod);
        copystr(f.szInstrumentID, 32, in->id); copystr(f.szInstrumentName, 32, in->name);
        copystr(f.tag, 128, in->p && !strcmp(in->p->main, in->id) ? "主力合约" : "");
        f.productClass = 1;
        const char *digits = in->id + strcspn(in->id, "0123456789");
        copystr(f.yearMonth, 5, digits);
        if (h->cb.onRspInstrument) h->cb.onRspInstrument(h, &f, reqID);
    }
    if (h->cb.onRspInstrument) h->cb.onRspInstrument(h, NULL, reqID);
}

static void cursor(MsHandle *h, int64_t *t, int *step)
{
    pthread_mutex_lock(&h->lock);
    *t = h->curT; *step = h->step;
    pthread_mutex_unlock(&h->lock);
}

static void answer_candles(MsHandle *h, const Job *j)
{
    Inst *in = find_inst(j->a);
    int64_t t; int step;
    cursor(h, &t, &step);
    Candle *c = NULL;
    int n = in ? build_candles(in, j->unit, t, step, &c) : 0;
    int type = j->type & 0x07, count = j->i1, lo = 0, hi = n; /* answer c[lo..hi) */
    if (type == 1) {
        /* time range: candles overlapping [begin, end]; end 0 = up to now; count caps from the start */
        while (lo < n && c[lo].lastTime < j->t1) lo++;
        hi = lo;
        while (hi < n && (j->t2 == 0 || c[hi].f.updateTime <= j->t2)) hi++;
        if (count > 0 && hi - lo > count) hi = lo + count;
    } else {
        /* 0 (period) and 2 (count): the last count candles starting at or before end (0 = now) */
        while (hi > 0 && j->t2 != 0 && c[hi - 1].f.updateTime > j->t2) hi--;
        lo = count > 0 && hi > count ? hi - count : 0;
    }
    KNDtSrvRspCandlestickDataField *arr = NULL;
    int size = hi - lo;
    if (size > 0 && (arr = malloc(size * sizeof *arr)))
        for (int i = 0; i < size; i++) arr[i] = c[lo + i].f;
    if (!arr) size = 0;
    if (h->cb.onRspCandlestickData) h->cb.onRspCandlestickData(h, j->a, arr, size, j->reqID);
    free(arr);
    free(c);
}

static void answer_history(MsHandle *h, const Job *j)
{
    Inst *in = find_inst(j->a);
    int64_t t; int step;
    cursor(h, &t, &step);
    int s, last = in ? cursor_bar(in, t, step, &s) : -1;
    if (last >= 0) {
        int d = in->bars[last].day, i0 = in->dayFirst[d];
        for (int i = i0; i <= last; i++) {
            const Bar *b = &in->bars[i];
            if ((j->t1 && b->t < j->t1) || (j->t2 && b->t > j->t2)) continue;
            Quote q;
            quote_at(in, b->t, i == last ? s : REPLAY_STEPS - 1, &q);
            KNDtSrvRspHistoryDataField f = { b->t, q.last, q.avg, (int)q.volume, q.oi };
            if (h->cb.onRspHistoryData) h->cb.onRspHistoryData(h, &f, j->reqID);
        }
    }
    if (h->cb.onRspHistoryData) h->cb.onRspHistoryData(h, NULL, j->reqID);
}

static void answer_trade_detail(MsHandle *h, const Job *j)
{
    Inst *in = find_inst(j->a);
    int64_t t; int step, idx;
    pthread_mutex_lock(&h->lock);
    t = h->curT; step = h->step; idx = h->curIdx;
    pthread_mutex_unlock(&h->lock);
    /* the last 20 ticks of today, oldest first */
    KNDtSrvRtnTradeDetailField list[20]; int n = 0;
    while (in && n < 20 && idx >= 0 && idx < g_ntimeline) {
        Quote q;
        int s, i = cursor_bar(in, g_timeline[idx], step, &s);
        if (i >= 0 && in->bars[i].t == g_timeline[idx] && quote_at(in, g_timeline[idx], step, &q))
            fill_detail(in, &q, &list[n++]);
        if (--step < 0) { step = REPLAY_STEPS - 1; idx--; }
    }
    (void)t;
    for (int k = n - 1; k >= 0; k--)
        if (h->cb.onRspHistoryTradeDetail) h->cb.onRspHistoryTradeDetail(h, &list[k], j->reqID);
    if (h->cb.onRspHistoryTradeDetail) h->cb.onRspHistoryTradeDetail(h, NULL, j->reqID);
}

static void push_quote(MsHandle *h, const Inst *in, int64_t t, int step, int reqID)
{
    Quote q;
    if (!quote_at(in, t, step, &q)) return;
    KNDtSrvMarketDataField m;
    fill_market(in, &q, &m);
    if (h->cb.onRtnMarketData) h->cb.onRtnMarketData(h, &m, reqID);
}

/*
 * Callbacks run on a short-lived thread per batch, joined before the next one,
 * so the long-lived threads never enter managed code: Mono keeps a native
 * thread that called a delegate attached until it ends, and would wait for it
 * at exit.
 */
static __thread int tl_inCallback;

typedef struct { void *(*fn)(void *); void *arg; } CallbackRun;

static void *callback_thread(void *arg)
{
    CallbackRun *c = arg;
    tl_inCallback = 1;
    return c->fn(c->arg);
}

static void in_callback_thread(void *(*fn)(void *), void *arg)
{
    pthread_t t;
    CallbackRun c = { fn, arg };
    if (pthread_create(&t, NULL, callback_thread, &c) == 0) pthread_join(t, NULL);
}

typedef struct { MsHandle *h; Job *j; int connected; } JobRun;

static void *run_job(void *arg)
{
    JobRun *r = arg;
    MsHandle *h = r->h;
    Job *j = r->j;
    if (j->kind == J_CONNECT) { do_connect(h); return NULL; }
    pthread_mutex_lock(&h->cbLock);
    if (!r->connected) {
        if (h->cb.onError) h->cb.onError(h, -2, "not connected to the market server");
    } else switch (j->kind) {
    case J_EXCHANGE: answer_exchanges(h, j->reqID); break;
    case J_PRODUCT: answer_products(h, j->a, j->reqID); break;
    case J_INSTRUMENT: answer_instruments(h, j->a, j->b, j->i1, j->reqID); break;
    case J_CANDLE: answer_candles(h, j); break;
    case J_HISTORY: answer_history(h, j); break;
    case J_TRADEDETAIL: answer_trade_detail(h, j); break;
    case J_SNAPSHOT: {
        Inst *in = find_inst(j->a);
        int64_t t; int step;
        cursor(h, &t, &step);
        if (in) push_quote(h, in, t, step, j->reqID);
        break;
    }
    case J_DEPTHACK: {
        Inst *in = find_inst(j->b);
        if (h->cb.onRspSubMarketDepth)
            h->cb.onRspSubMarketDepth(h, j->a, j->b, in ? 0 : -1, in ? "" : "unknown instrument", j->reqID);
        int64_t t; int step; Quote q;
        cursor(h, &t, &step);
        if (in && quote_at(in, t, step, &q)) {
            KNMarketDepthField m;
            fill_depth(in, &q, j->i1, &m);
            if (h->cb.onRtnMarketDepth) h->cb.onRtnMarketDepth(h, &m);
        }
        break;
    }
    }
    pthread_mutex_unlock(&h->cbLock);
    return NULL;
}

static void *worker_main(void *arg)
{
    MsHandle *h = arg;
    for (;;) {
        pthread_mutex_lock(&h->lock);
        while (!h->head && !h->stop) pthread_cond_wait(&h->cond, &h->lock);
        if (h->stop) { pthread_mutex_unlock(&h->lock); return NULL; }
        Job *j = h->head;
        h->head = j->next;
        if (!h->head) h->tail = NULL;
        JobRun r = { h, j, h->connected };
        pthread_mutex_unlock(&h->lock);
        in_callback_thread(run_job, &r);
        free(j);
    }
}

static void *replay_tick(void *arg)
{
    MsHandle *h = arg;
    int nmd, ndp, ncd;
    int64_t t; int step;
    pthread_mutex_lock(&h->lock);
    if (++h->step >= REPLAY_STEPS) {
        h->step = 0;
        if (++h->curIdx >= g_ntimeline) h->curIdx = g_startIdx; /* end of data: start again */
        h->curT = g_timeline[h->curIdx];
    }
    t = h->curT; step = h->step;
    int connected = h->connected;
    Sub *md = subset_copy(h, &h->md, &nmd), *dp = subset_copy(h, &h->depth, &ndp), *cd = subset_copy(h, &h->candle, &ncd);
    pthread_mutex_unlock(&h->lock);

    if (connected) {
        pthread_mutex_lock(&h->cbLock);
        for (int k = 0; k < nmd; k++) {
            Inst *in = find_inst(md[k].id);
            Quote q;
            if (!in || bar_at(in, t) < 0 || in->bars[bar_at(in, t)].t != t || !quote_at(in, t, step, &q)) continue;
            KNDtSrvMarketDataField m;
            KNDtSrvRtnTradeDetailField d;
            fill_market(in, &q, &m);
            fill_detail(in, &q, &d);
            if (h->cb.onRtnMarketData) h->cb.onRtnMarketData(h, &m, md[k].reqID);
            if (h->cb.onRtnTradeDetail) h->cb.onRtnTradeDetail(h, &d);
        }
        for (int k = 0; k < ndp; k++) {
            Inst *in = find_inst(dp[k].id);
            Quote q;
            if (!in || bar_at(in, t) < 0 || in->bars[bar_at(in, t)].t != t || !quote_at(in, t, step, &q)) continue;
            KNMarketDepthField m;
            fill_depth(in, &q, dp[k].levels, &m);
            if (h->cb.onRtnMarketDepth) h->cb.onRtnMarketDepth(h, &m);
            if (dp[k].level1) {
                KNMarketDataField l1;
                fill_l1(in, &q, &l1);
                if (h->cb.onRtnMarketDataL1) h->cb.onRtnMarketDataL1(h, &l1);
            }
        }
        for (int k = 0; k < ncd; k++) {
            Inst *in = find_inst(cd[k].id);
            if (!in || bar_at(in, t) < 0 || in->bars[bar_at(in, t)].t != t) continue;
            Candle *c;
            int n = build_candles(in, cd[k].unit, t, step, &c);
            if (n > 0 && h->cb.onRtnCandlestickData) {
                KNDtSrvCandlestickDataField f;
                const KNDtSrvRspCandlestickDataField *r = &c[n - 1].f;
                memset(&f, 0, sizeof f);
                copystr(f.instrumentId, 32, in->id);
                f.tradeDay = r->tradeDay; f.updateTime = r->updateTime; f.unit = r->unit;
                f.open = r->open; f.close = r->close; f.high = r->high; f.low = r->low;
                f.uplimit = r->uplimit; f.downlimit = r->downlimit; f.volume = r->volume; f.position = r->position;
                h->cb.onRtnCandlestickData(h, &f);
            }
            free(c);
        }
        pthread_mutex_unlock(&h->cbLock);
    }
    free(md); free(dp); free(cd);
    return NULL;
}

static void *drop_feed(void *arg)
{
    MsHandle *h = arg;
    pthread_mutex_lock(&h->cbLock);
    if (h->cb.onDisconnected) h->cb.onDisconnected(h);
    pthread_mutex_unlock(&h->cbLock);
    return NULL;
}

static void *replay_main(void *arg)
{
    MsHandle *h = arg;
    const char *env = getenv("KN_STUB_MARKET_STOP_AFTER");
    int stopAfter = env ? atoi(env) : 0;
    struct timespec next;
    clock_gettime(CLOCK_REALTIME, &next);
    for (;;) {
        next.tv_sec += 1;
        pthread_mutex_lock(&h->lock);
        while (!h->stop && pthread_cond_timedwait(&h->cond, &h->lock, &next) != ETIMEDOUT) {}
        if (h->stop) { pthread_mutex_unlock(&h->lock); return NULL; }
        int drop = stopAfter > 0 && h->connected && !h->stopFired && time(NULL) - h->connectedAt >= stopAfter;
        if (drop) {
            /* the feed goes down once: subscriptions end with the connection */
            h->stopFired = 1; h->connected = 0;
            h->md.n = h->depth.n = h->candle.n = 0;
        }
        int started = h->curT != 0;
        pthread_mutex_unlock(&h->lock);
        if (drop) in_callback_thread(drop_feed, h);
        if (started && g_ntimeline) in_callback_thread(replay_tick, h);
    }
}

/* ---- exported API ---- */

EXPORT void *KNDtSrvApiCreateHandle(void *pCallback)
{
    pthread_once(&g_once, load_data);
    MsHandle *h = calloc(1, sizeof *h);
    if (!h) return NULL;
    /* The caller frees its table right after this call, so keep a copy. */
    if (pCallback) memcpy(&h->cb, pCallback, sizeof h->cb);
    pthread_mutex_init(&h->lock, NULL);
    pthread_mutex_init(&h->cbLock, NULL);
    pthread_cond_init(&h->cond, NULL);
    if (pthread_create(&h->worker, NULL, worker_main, h) == 0) {
        if (pthread_create(&h->replay, NULL, replay_main, h) == 0) h->started = 2;
        else h->started = 1;
    }
    return h;
}

EXPORT void KNDtSrvApiAddHost(void *handle, const char *szHost, int port)
{
    MsHandle *h = handle;
    if (!h || !szHost) return;
    pthread_mutex_lock(&h->lock);
    char (*hosts)[128] = realloc(h->hosts, (h->nhosts + 1) * sizeof *hosts);
    int *ports = hosts ? realloc(h->ports, (h->nhosts + 1) * sizeof *ports) : NULL;
    if (hosts) h->hosts = hosts;
    if (ports) {
        h->ports = ports;
        copystr(h->hosts[h->nhosts], 128, szHost);
        h->ports[h->nhosts++] = port;
    }
    pthread_mutex_unlock(&h->lock);
}

EXPORT void KNDtSrvApiDestroyHandle(void *handle)
{
    MsHandle *h = handle;
    if (!h) return;
    pthread_mutex_lock(&h->lock);
    h->stop = 1;
    pthread_cond_broadcast(&h->cond);
    pthread_mutex_unlock(&h->lock);
    if (tl_inCallback) return; /* destroyed from its own callback: the block is left alive */
    if (h->started >= 1) pthread_join(h->worker, NULL);
    if (h->started >= 2) pthread_join(h->replay, NULL);
    while (h->head) { Job *j = h->head; h->head = j->next; free(j); }
    free(h->hosts); free(h->ports); free(h->md.v); free(h->depth.v); free(h->candle.v);
    pthread_cond_destroy(&h->cond);
    pthread_mutex_destroy(&h->cbLock);
    pthread_mutex_destroy(&h->lock);
    free(h);
}

EXPORT int KNDtSrvApiConnect(void *handle)
{
    if (!handle) return -1;
    Job j = { .kind = J_CONNECT };
    post(handle, &j);
    return 0;
}

EXPORT int KNDtSrvApiDisconnect(void *handle)
{
    MsHandle *h = handle;
    if (!h) return -1;
    pthread_mutex_lock(&h->lock);
    int was = h->connected;
    h->connected = 0;
    h->md.n = h->depth.n = h->candle.n = 0;
    pthread_mutex_unlock(&h->lock);
    if (was) {
        pthread_mutex_lock(&h->cbLock);
        if (h->cb.onDisconnected) h->cb.onDisconnected(h);
        pthread_mutex_unlock(&h->cbLock);
    }
    return 0;
}

EXPORT void KNDtSrvApiBindUserData(void *handle, void *pData)
{
    if (handle) ((MsHandle *)handle)->userData = pData;
}

EXPORT void *KNDtSrvApiGetUserData(void *handle)
{
    return handle ? ((MsHandle *)handle)->userData : NULL;
}

EXPORT void KNDtSrvApiQryExchange(void *handle, int nReqID)
{
    if (!handle) return;
    Job j = { .kind = J_EXCHANGE, .reqID = nReqID };
    post(handle, &j);
}

EXPORT void KNDtSrvApiQryProduct(void *handle, const char *szExchangeID, int nReqID)
{
    if (!handle) return;
    Job j = { .kind = J_PRODUCT, .reqID = nReqID };
    copystr(j.a, 32, szExchangeID);
    post(handle, &j);
}

EXPORT int KNDtSrvApiQryInstrument(void *handle, const char *exchangeID, const char *productID, int productClass, int nReqID)
{
    if (!handle) return 0;
    Job j = { .kind = J_INSTRUMENT, .reqID = nReqID, .i1 = productClass };
    copystr(j.a, 32, exchangeID); copystr(j.b, 32, productID);
    post(handle, &j);
    return 1;
}

EXPORT void KNDtSrvApiSubMarketData(void *handle, const char *pInstrument, int nReqID)
{
    MsHandle *h = handle;
    if (!h || !pInstrument || !*pInstrument) return;
    Sub s = { .reqID = nReqID };
    copystr(s.id, 32, pInstrument);
    pthread_mutex_lock(&h->lock);
    subset_put(&h->md, &s, 0);
    pthread_mutex_unlock(&h->lock);
    Job j = { .kind = J_SNAPSHOT, .reqID = nReqID };
    copystr(j.a, 32, pInstrument);
    post(h, &j);
}

EXPORT void KNDtSrvApiUnsubMarketData(void *handle, const char *pInstrument, int nReqID)
{
    MsHandle *h = handle;
    (void)nReqID;
    if (!h || !pInstrument) return;
    pthread_mutex_lock(&h->lock);
    subset_del(&h->md, pInstrument, 0, 0);
    pthread_mutex_unlock(&h->lock);
}

EXPORT void KNDtSrvApiQryHistoryData(void *handle, void *pHistoryData, int nReqID)
{
    if (!handle || !pHistoryData) return;
    KNDtSrvQryHistoryDataField *q = pHistoryData;
    Job j = { .kind = J_HISTORY, .reqID = nReqID, .t1 = q->StartTime, .t2 = q->EndTime };
    copystr(j.a, 32, q->InstrumentID);
    post(handle, &j);
}

EXPORT void KNDtSrvApiSubCandlestickData(void *handle, void *pData, int nReqID)
{
    MsHandle *h = handle;
    (void)nReqID;
    if (!h || !pData) return;
    KNDtSrvUnsubCandlestickDataField *q = pData;
    Sub s = { .unit = q->unit };
    copystr(s.id, 32, q->instrumentId);
    pthread_mutex_lock(&h->lock);
    subset_put(&h->candle, &s, 1);
    pthread_mutex_unlock(&h->lock);
}

EXPORT void KNDtSrvApiUnsubCandlestickData(void *handle, void *pData, int nReqID)
{
    MsHandle *h = handle;
    (void)nReqID;
    if (!h || !pData) return;
    KNDtSrvUnsubCandlestickDataField *q = pData;
    char id[32];
    copystr(id, 32, q->instrumentId);
    pthread_mutex_lock(&h->lock);
    subset_del(&h->candle, id, 1, q->unit);
    pthread_mutex_unlock(&h->lock);
}

EXPORT void KNDtSrvApiQryCandlestickData(void *handle, void *pData, int nReqID)
{
    if (!handle || !pData) return;
    KNDtSrvQryCandlestickDataField *q = pData;
    Job j = { .kind = J_CANDLE, .reqID = nReqID, .type = q->type, .unit = q->unit,
              .t1 = q->beginTime, .t2 = q->endTime, .i1 = q->number };
    copystr(j.a, 32, q->instrumentId);
    post(handle, &j);
}

EXPORT void KNDtSrvApiQryHistoryTradeDetail(void *handle, void *pData, int nReqID)
{
    if (!handle || !pData) return;
    Job j = { .kind = J_TRADEDETAIL, .reqID = nReqID };
    copystr(j.a, 32, ((KNDtSrvQryHistoryTradeDetailField *)pData)->InstrumentID);
    post(handle, &j);
}

EXPORT void KNDtSrvApiSubMarketDepth(void *handle, const char *exchangeId, const char *contractId, int reqId, int levels, int level1)
{
    MsHandle *h = handle;
    if (!h || !contractId || !*contractId) return;
    Sub s = { .reqID = reqId, .levels = levels, .level1 = level1 != 0 };
    copystr(s.id, 32, contractId); copystr(s.ex, 32, exchangeId);
    pthread_mutex_lock(&h->lock);
    subset_put(&h->depth, &s, 0);
    pthread_mutex_unlock(&h->lock);
    Job j = { .kind = J_DEPTHACK, .reqID = reqId, .i1 = levels };
    copystr(j.a, 32, exchangeId); copystr(j.b, 32, contractId);
    post(h, &j);
}

EXPORT void KNDtSrvApiUnsubMarketDepth(void *handle, const char *exchangeId, const char *contractId)
{
    MsHandle *h = handle;
    (void)exchangeId;
    if (!h || !contractId) return;
    pthread_mutex_lock(&h->lock);
    subset_del(&h->depth, contractId, 0, 0);
    pthread_mutex_unlock(&h->lock);
}
