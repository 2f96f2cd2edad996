/*
 * KNChart.c - stands in for the native chart engine (KNChart.dll) that the
 * candlestick chart (KNCandlestickMap) and the intraday chart
 * (KNTickMap) call through ElteRio/ChartApi/KnIChart.cs.
 *
 * Only the entry points the C# code calls are here:
 *  - candlestick factory: base-unit bars are stored per instrument and unit
 *    (shared by every factory), aggregated into N x unit bars, and older bars
 *    are asked for through the callback the C# side registers;
 *  - coordinate axes: an X axis of bar slots (bar size, scrolling) and Y axes
 *    whose value range follows the visible data of the indicators bound to them;
 *  - the indicators the charts create (candlestick, volume, MA, EMA, MACD, BOLL,
 *    KDJ, RSI, BIAS, DMI, OBV, BBI, WR, DMA, CCI, CR and its MA, PSY and its MA),
 *    computed with their usual formulas;
 *  - the intraday chart: minute slots from the sessions string, a price axis
 *    symmetric around the previous settlement price, volume and position axes.
 *
 * Times are seconds since 1970 (as KnTimeHelper.StampToDateTime reads them);
 * calendar fields use local time. Minute bars are taken as stamped with the
 * minute they start. Pixel values count up from the bottom of an axis.
 *
 * Build: gcc -shared -fPIC -O2 -o libKNChart.so KNChart.c -lpthread -lm
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <math.h>
#include <time.h>
#include <pthread.h>

#define EXPORT __attribute__((visibility("default")))

/* ---- structures shared with the C# side (layouts as in KnChartDefinition.cs / KnIndicatorData.cs) ---- */
typedef struct { int x, y; } KNPoint;
typedef struct { int w, h; } KNSize;
typedef struct { KNPoint position; KNSize size; } KNRect;
typedef struct {
    double high, low, open, close;
    int volume, position;
    int64_t updateTime, tradingDay, beginTimeOfPeriod, endTimeOfPeriod;
} KNCandlestickChartField;
typedef struct { KNCandlestickChartField value; KNPoint high, low; KNRect bar; } KNCandlestickData;
typedef struct { int index; int position; double value; } KNCoordinateField;
typedef struct { double value; KNPoint position; } KNLineData;
typedef struct { int value; KNRect bar; } KNVolumeData;
typedef struct { double up, mid, down; KNPoint pu, pm, pd; } KNBollingerBandsData;
typedef struct { double k, d, j; KNPoint pk, pd, pj; } KNKDJData;
typedef struct { double dif, dea; KNPoint pdif, pdea; KNRect bar; } KNMACDData;
typedef struct { double ddd, ama; KNPoint pddd, pama; } KNDMAData;
typedef struct { double pdi, mdi, adx, adxr; KNPoint ppdi, pmdi, padx, padxr; } KNDMIData;
typedef struct { float position; double value; } KNYAxisField;
typedef struct {
    int64_t time; double price; int volume; double avgPrice; int openInterest;
    int index; float x, y_avg, y_tick, y_volume, y_position;
} KNTimeAxisField;
#pragma pack(push, 1)
typedef struct { int64_t dtpTime; double NewPrice; double AvgPrice; int Volume; int Holdings; } KNTickIn;
#pragma pack(pop)

typedef void (*FactoryCallback)(void *factory, const char *contractId, int unit, int64_t time, int quantity, int direction);

enum { U_SEC, U_MIN, U_DAY, U_WEEK, U_MONTH, U_QUARTER, U_YEAR, U_HOUR };

static pthread_mutex_t g_lock;
static pthread_once_t g_once = PTHREAD_ONCE_INIT;
static void init_lock(void)
{
    pthread_mutexattr_t a;
    pthread_mutexattr_init(&a);
    pthread_mutexattr_settype(&a, PTHREAD_MUTEX_RECURSIVE);
    pthread_mutex_init(&g_lock, &a);
}
static void LOCK(void) { pthread_once(&g_once, init_lock); pthread_mutex_lock(&g_lock); }
static void UNLOCK(void) { pthread_mutex_unlock(&g_lock); }

/* ---------------------------------------------------------------- time helpers */
static int64_t days_from_civil(int y, int m, int d)
{
    y -= m <= 2;
    int64_t era = (y >= 0 ? y : y - 399) / 400;
    int64_t yoe = y - era * 400;
    int64_t doy = (153 * (m + (m > 2 ? -3 : 9)) + 2) / 5 + d - 1;
    int64_t doe = yoe * 365 + yoe / 4 - yoe / 100 + doy;
    return era * 146097 + doe - 719468;
}
static void local_tm(int64_t t, struct tm *out) { time_t tt = (time_t)t; localtime_r(&tt, out); }
static int minute_of_day(int64_t t) { struct tm tm; local_tm(t, &tm); return tm.tm_hour * 60 + tm.tm_min; }
/* trading date of a bar as y/m/d; tradingDay may be yyyymmdd or a time stamp, else the bar's own date */
static void bar_date(const KNCandlestickChartField *b, int *y, int *m, int *d)
{
    int64_t td = b->tradingDay;
    if (td >= 19000101 && td <= 29991231) { *y = (int)(td / 10000); *m = (int)(td / 100 % 100); *d = (int)(td % 100); return; }
    struct tm tm; local_tm(td > 100000000 ? td : b->updateTime, &tm);
    *y = tm.tm_year + 1900; *m = tm.tm_mon + 1; *d = tm.tm_mday;
}
static int64_t bar_days(const KNCandlestickChartField *b) { int y, m, d; bar_date(b, &y, &m, &d); return days_from_civil(y, m, d); }
static int64_t local_hours(int64_t t) { struct tm tm; local_tm(t, &tm); return (t + tm.tm_gmtoff) / 3600; }

/* order units by duration so finer live bars can be merged into coarser stores */
static int unit_rank(int u)
{
    switch (u) { case U_SEC: return 0; case U_MIN: return 1; case U_HOUR: return 2; case U_DAY: return 3;
    case U_WEEK: return 4; case U_MONTH: return 5; case U_QUARTER: return 6; case U_YEAR: return 7; }
    return -1;
}
/* key of the unit-long period a bar falls in */
static int64_t period_key(const KNCandlestickChartField *b, int unit)
{
    int y, m, d;
    switch (unit) {
    case U_SEC: return b->updateTime;
    case U_MIN: return b->updateTime / 60;
    case U_HOUR: return local_hours(b->updateTime);
    case U_DAY: return bar_days(b);
    case U_WEEK: return (bar_days(b) + 3) / 7;
    case U_MONTH: bar_date(b, &y, &m, &d); return y * 12 + m - 1;
    case U_QUARTER: bar_date(b, &y, &m, &d); return (y * 12 + m - 1) / 3;
    case U_YEAR: bar_date(b, &y, &m, &d); return y;
    }
    return b->updateTime;
}

/* ---------------------------------------------------------------- sessions */
typedef struct { int n; int s[16], e[16]; int total; } Sessions;
static void parse_sessions(Sessions *ss, const char *str)
{
    memset(ss, 0, sizeof *ss);
    if (!str) return;
    const char *p = str;
    while (*p && ss->n < 16) {
        int h1, m1, h2, m2, used = 0;
        if (sscanf(p, " %d:%d-%d:%d%n", &h1, &m1, &h2, &m2, &used) == 4 && used > 0) {
            ss->s[ss->n] = h1 * 60 + m1; ss->e[ss->n] = h2 * 60 + m2;
            int len = ss->e[ss->n] - ss->s[ss->n]; if (len <= 0) len += 1440;
            ss->total += len; ss->n++;
            p += used;
        }
        const char *c = strchr(p, ',');
        if (!c) break;
        p = c + 1;
    }
}
/* index of the session minute a time of day falls in; a session's end minute maps to its last minute */
static int session_slot(const Sessions *ss, int mod)
{
    int off = 0;
    for (int i = 0; i < ss->n; i++) {
        int s = ss->s[i], e = ss->e[i], len = e - s;
        if (len > 0) { if (mod >= s && mod < e) return off + mod - s; }
        else { len += 1440; if (mod >= s) return off + mod - s; if (mod < e) return off + 1440 - s + mod; }
        off += len;
    }
    off = 0;
    for (int i = 0; i < ss->n; i++) {
        int len = ss->e[i] - ss->s[i]; if (len <= 0) len += 1440;
        if (mod == ss->e[i]) return off + len - 1;
        off += len;
    }
    return -1;
}

/* ---------------------------------------------------------------- bar store per instrument and unit */
typedef struct Store {
    char contract[64]; int unit;
    KNCandlestickChartField *bars; int n, cap;
    int64_t mergedFineTime; int mergedFineVolume; /* last finer bar merged into the last bar */
    struct Store *next;
} Store;
static Store *g_stores;

static Store *store_get(const char *contract, int unit, int create)
{
    for (Store *s = g_stores; s; s = s->next)
        if (s->unit == unit && strcmp(s->contract, contract ? contract : "") == 0) return s;
    if (!create) return NULL;
    Store *s = calloc(1, sizeof *s);
    strncpy(s->contract, contract ? contract : "", sizeof s->contract - 1);
    s->unit = unit; s->next = g_stores; g_stores = s;
    return s;
}
/* insert or replace by updateTime, keeping the bars in time order */
static void store_put(Store *s, const KNCandlestickChartField *b)
{
    int lo = 0, hi = s->n;
    while (lo < hi) { int mid = (lo + hi) / 2; if (s->bars[mid].updateTime < b->updateTime) lo = mid + 1; else hi = mid; }
    if (lo < s->n && s->bars[lo].updateTime == b->updateTime) { s->bars[lo] = *b; return; }
    if (s->n == s->cap) { s->cap = s->cap ? s->cap * 2 : 256; s->bars = realloc(s->bars, s->cap * sizeof *s->bars); }
    memmove(s->bars + lo + 1, s->bars + lo, (s->n - lo) * sizeof *s->bars);
    s->bars[lo] = *b; s->n++;
}
/* a finer live bar updates the coarser store's last bar, or opens the next one */
static void store_merge_fine(Store *s, const KNCandlestickChartField *b)
{
    if (s->n == 0) return;
    KNCandlestickChartField *last = &s->bars[s->n - 1];
    int64_t kb = period_key(b, s->unit), kl = period_key(last, s->unit);
    if (kb < kl) return;
    if (kb == kl) {
        if (b->high > last->high) last->high = b->high;
        if (b->low < last->low) last->low = b->low;
        last->close = b->close;
        last->position = b->position;
        if (s->mergedFineTime == b->updateTime) last->volume += b->volume - s->mergedFineVolume;
        else if (b->updateTime > s->mergedFineTime) last->volume += b->volume;
        if (b->updateTime >= s->mergedFineTime) { s->mergedFineTime = b->updateTime; s->mergedFineVolume = b->volume; }
    } else {
        KNCandlestickChartField nb = *b;
        store_put(s, &nb);
        s->mergedFineTime = b->updateTime; s->mergedFineVolume = b->volume;
    }
}

/* ---------------------------------------------------------------- objects */
#define MAGIC_FACTORY 0x4b4e4641
#define MAGIC_AXIS    0x4b4e4158
#define MAGIC_IND     0x4b4e494e
#define MAGIC_TICK    0x4b4e5443
#define MAGIC_DEAD    0

typedef struct Factory Factory;
typedef struct Axis {
    int magic; Factory *f; int role; /* 0 unknown, 1 x, 2 y */
    int length, barSize, minBarSize, autoZoom;
    int rightIndex; double scrollAcc;
    double vmin, vmax, scale;
    KNCoordinateField *coords; int ncoords, capcoords;
} Axis;

enum { I_CANDLE, I_VOLUME, I_MA, I_EMA, I_MACD, I_BOLL, I_KDJ, I_RSI, I_BIAS, I_DMI, I_OBV, I_BBI, I_WR, I_DMA, I_CCI, I_CR, I_CRMA, I_PSY };

typedef struct Ind {
    int magic; Factory *f; int type; Axis *x, *y;
    int p[4]; int cp; struct Ind *base;
    double *v[4]; int nv;           /* computed series, NaN where undefined */
    void *rec; int recsize;          /* records with positions handed to the caller */
} Ind;

struct Factory {
    int magic; char contract[64]; char exchange[32];
    int period, unit; Sessions ss;
    FactoryCallback cb; int64_t requestedTime;
    KNCandlestickData *bars; int n, cap;
    Axis **axes; int naxes; Ind **inds; int ninds;
    Ind *candle;
    int dataDirty, layoutDirty;
};

static Factory **g_factories; static int g_nfactories;

static int is_factory(void *p) { for (int i = 0; i < g_nfactories; i++) if (g_factories[i] == p) return ((Factory *)p)->magic == MAGIC_FACTORY; return 0; }
static Axis *as_axis(void *p) { if (!p) return NULL; Axis *a = p; for (int i = 0; i < g_nfactories; i++) { Factory *f = g_factories[i]; if (f->magic != MAGIC_FACTORY) continue; for (int j = 0; j < f->naxes; j++) if (f->axes[j] == a) return a->magic == MAGIC_AXIS ? a : NULL; } return NULL; }
static Ind *as_ind(void *p) { if (!p) return NULL; Ind *x = p; for (int i = 0; i < g_nfactories; i++) { Factory *f = g_factories[i]; if (f->magic != MAGIC_FACTORY) continue; if (f->candle == x) return x; for (int j = 0; j < f->ninds; j++) if (f->inds[j] == x) return x->magic == MAGIC_IND ? x : NULL; } return NULL; }
static Factory *as_factory(void *p) { return (p && is_factory(p)) ? (Factory *)p : NULL; }

/* pending older-data request, fired after the lock is released */
static struct { int pending; FactoryCallback cb; void *f; char contract[64]; int unit; int64_t time; int qty; } g_req;
static void fire_pending(void)
{
    LOCK();
    int p = g_req.pending; g_req.pending = 0;
    FactoryCallback cb = g_req.cb; void *f = g_req.f; char c[64]; memcpy(c, g_req.contract, sizeof c);
    int unit = g_req.unit; int64_t t = g_req.time; int q = g_req.qty;
    UNLOCK();
    if (p && cb) cb(f, c, unit, t, q, 1);
}

static int data_unit(int unit) { return unit == U_QUARTER ? U_MONTH : unit; }
static int data_mult(const Factory *f) { int p = f->period > 0 ? f->period : 1; return f->unit == U_QUARTER ? 3 * p : p; }

/* ---------------------------------------------------------------- aggregation */
static int64_t group_key(const Factory *f, const KNCandlestickChartField *b, int *ordinal, int64_t *lastDay)
{
    int N = f->period > 0 ? f->period : 1;
    int y, m, d;
    switch (f->unit) {
    case U_SEC: return b->updateTime / N;
    case U_MIN: {
        int64_t day = bar_days(b);
        int slot = f->ss.n ? session_slot(&f->ss, minute_of_day(b->updateTime)) : -1;
        if (slot < 0) return day * 100000 + 50000 + minute_of_day(b->updateTime) / N;
        return day * 100000 + slot / N;
    }
    case U_HOUR: {
        int64_t day = bar_days(b);
        if (day != *lastDay) { *lastDay = day; *ordinal = 0; } else (*ordinal)++;
        return day * 1000 + *ordinal / N;
    }
    case U_DAY: return bar_days(b) / N;
    case U_WEEK: return ((bar_days(b) + 3) / 7) / N;
    case U_MONTH: bar_date(b, &y, &m, &d); return (y * 12 + m - 1) / N;
    case U_QUARTER: bar_date(b, &y, &m, &d); return (y * 12 + m - 1) / (3 * N);
    case U_YEAR: bar_date(b, &y, &m, &d); return y / N;
    }
    return b->updateTime;
}

static void rebuild_bars(Factory *f)
{
    int64_t oldFirst = f->n ? f->bars[0].value.updateTime : 0;
    int hadBars = f->n > 0;
    f->n = 0;
    Store *s = store_get(f->contract, data_unit(f->unit), 0);
    if (s) {
        int ordinal = 0; int64_t lastDay = INT64_MIN; int64_t cur = 0;
        for (int i = 0; i < s->n; i++) {
            const KNCandlestickChartField *b = &s->bars[i];
            int64_t k = group_key(f, b, &ordinal, &lastDay);
            if (f->n == 0 || k != cur) {
                if (f->n == f->cap) { f->cap = f->cap ? f->cap * 2 : 256; f->bars = realloc(f->bars, f->cap * sizeof *f->bars); }
                KNCandlestickData *a = &f->bars[f->n++];
                memset(a, 0, sizeof *a);
                a->value = *b;
                a->value.beginTimeOfPeriod = b->updateTime;
                a->value.endTimeOfPeriod = b->updateTime;
                cur = k;
            } else {
                KNCandlestickChartField *v = &f->bars[f->n - 1].value;
                if (b->high > v->high) v->high = b->high;
                if (b->low < v->low) v->low = b->low;
                v->close = b->close; v->volume += b->volume; v->position = b->position;
                v->tradingDay = b->tradingDay; v->endTimeOfPeriod = b->updateTime;
            }
        }
    }
    /* older bars put in front shift the view so the same bars stay on screen */
    if (hadBars && f->n) {
        int shift = 0;
        while (shift < f->n && f->bars[shift].value.updateTime < oldFirst) shift++;
        if (shift) for (int i = 0; i < f->naxes; i++) if (f->axes[i]->role != 2) f->axes[i]->rightIndex += shift;
    }
}

/* ---------------------------------------------------------------- series helpers */
#define NANV (NAN)
static double *new_series(int n) { double *d = malloc((n > 0 ? n : 1) * sizeof(double)); for (int i = 0; i < n; i++) d[i] = NANV; return d; }
static void s_ma(const double *src, int n, int N, double *out)
{
    if (N < 1) N = 1;
    double sum = 0; int run = 0;
    for (int i = 0; i < n; i++) {
        if (isnan(src[i])) { sum = 0; run = 0; out[i] = NANV; continue; }
        sum += src[i]; run++;
        if (run > N) { sum -= src[i - N]; run = N; }
        out[i] = run == N ? sum / N : NANV;
    }
}
static void s_ema(const double *src, int n, int N, double *out)
{
    if (N < 1) N = 1;
    double prev = NANV;
    for (int i = 0; i < n; i++) {
        if (isnan(src[i])) { out[i] = NANV; continue; }
        prev = isnan(prev) ? src[i] : (2 * src[i] + (N - 1) * prev) / (N + 1);
        out[i] = prev;
    }
}
/* SMA(X,N,M): Y = (M*X + (N-M)*Y') / N, seeded with the first value */
static void s_sma(const double *src, int n, int N, int M, double *out, double seed)
{
    if (N < 1) N = 1;
    double prev = seed;
    for (int i = 0; i < n; i++) {
        if (isnan(src[i])) { out[i] = NANV; continue; }
        prev = isnan(prev) ? src[i] : (M * src[i] + (N - M) * prev) / N;
        out[i] = prev;
    }
}
static double win_max(const double *a, int i, int N) { double m = -INFINITY; for (int k = i - N + 1; k <= i; k++) if (a[k] > m) m = a[k]; return m; }
static double win_min(const double *a, int i, int N) { double m = INFINITY; for (int k = i - N + 1; k <= i; k++) if (a[k] < m) m = a[k]; return m; }

static void ind_free_series(Ind *x) { for (int i = 0; i < 4; i++) { free(x->v[i]); x->v[i] = NULL; } }

static void compute_ind(Factory *f, Ind *x, double **col)
{
    int n = f->n;
    double *O = col[0], *C = col[1], *H = col[2], *L = col[3], *V = col[4];
    ind_free_series(x);
    const double *src = (x->cp >= 0 && x->cp <= 5) ? col[x->cp] : C;
    if (x->base && x->base->magic == MAGIC_IND && x->base->v[0]) src = x->base->v[0];
    int P0 = x->p[0] > 0 ? x->p[0] : 1, P1 = x->p[1] > 0 ? x->p[1] : 1, P2 = x->p[2] > 0 ? x->p[2] : 1, P3 = x->p[3] > 0 ? x->p[3] : 1;
    (void)O;
    switch (x->type) {
    case I_CANDLE: x->nv = 0; break;
    case I_VOLUME: x->nv = 1; x->v[0] = new_series(n); for (int i = 0; i < n; i++) x->v[0][i] = V[i]; break;
    case I_MA: x->nv = 1; x->v[0] = new_series(n); s_ma(src, n, P0, x->v[0]); break;
    case I_EMA: x->nv = 1; x->v[0] = new_series(n); s_ema(src, n, P0, x->v[0]); break;
    case I_MACD: {
        double *a = new_series(n), *b = new_series(n);
        s_ema(src, n, P0, a); s_ema(src, n, P1, b);
        x->nv = 2; x->v[0] = new_series(n); x->v[1] = new_series(n);
        for (int i = 0; i < n; i++) x->v[0][i] = a[i] - b[i];
        s_ema(x->v[0], n, P2, x->v[1]);
        free(a); free(b);
        break;
    }
    case I_BOLL: {
        x->nv = 3; x->v[0] = new_series(n); x->v[1] = new_series(n); x->v[2] = new_series(n);
        s_ma(src, n, P0, x->v[1]);
        for (int i = 0; i < n; i++) {
            if (i < P1 - 1 || isnan(x->v[1][i])) continue;
            double m = 0; for (int k = i - P1 + 1; k <= i; k++) m += src[k]; m /= P1;
            double var = 0; for (int k = i - P1 + 1; k <= i; k++) var += (src[k] - m) * (src[k] - m);
            double sd = sqrt(var / P1);
            x->v[0][i] = x->v[1][i] + x->p[2] * sd;
            x->v[2][i] = x->v[1][i] - x->p[2] * sd;
        }
        break;
    }
    case I_KDJ: {
        double *rsv = new_series(n);
        for (int i = P0 - 1; i < n; i++) {
            double hh = win_max(H, i, P0), ll = win_min(L, i, P0);
            rsv[i] = hh > ll ? (C[i] - ll) / (hh - ll) * 100 : 50;
        }
        x->nv = 3; x->v[0] = new_series(n); x->v[1] = new_series(n); x->v[2] = new_series(n);
        s_sma(rsv, n, P1, 1, x->v[0], 50);
        s_sma(x->v[0], n, P2, 1, x->v[1], 50);
        for (int i = 0; i < n; i++) x->v[2][i] = 3 * x->v[0][i] - 2 * x->v[1][i];
        free(rsv);
        break;
    }
    case I_RSI: {
        double *up = new_series(n), *ab = new_series(n), *su = new_series(n), *sa = new_series(n);
        for (int i = 1; i < n; i++) { double d = src[i] - src[i - 1]; up[i] = d > 0 ? d : 0; ab[i] = fabs(d); }
        s_sma(up, n, P0, 1, su, NANV); s_sma(ab, n, P0, 1, sa, NANV);
        x->nv = 1; x->v[0] = new_series(n);
        for (int i = 1; i < n; i++) if (!isnan(sa[i])) x->v[0][i] = sa[i] > 0 ? su[i] / sa[i] * 100 : 50;
        free(up); free(ab); free(su); free(sa);
        break;
    }
    case I_BIAS: {
        double *m = new_series(n); s_ma(src, n, P0, m);
        x->nv = 1; x->v[0] = new_series(n);
        for (int i = 0; i < n; i++) if (!isnan(m[i]) && m[i] != 0) x->v[0][i] = (src[i] - m[i]) / m[i] * 100;
        free(m);
        break;
    }
    case I_DMI: {
        double *tr = new_series(n), *dp = new_series(n), *dm = new_series(n);
        for (int i = 1; i < n; i++) {
            double a = H[i] - L[i], b = fabs(H[i] - C[i - 1]), c = fabs(L[i] - C[i - 1]);
            tr[i] = a > b ? (a > c ? a : c) : (b > c ? b : c);
            double hd = H[i] - H[i - 1], ld = L[i - 1] - L[i];
            dp[i] = (hd > 0 && hd > ld) ? hd : 0;
            dm[i] = (ld > 0 && ld > hd) ? ld : 0;
        }
        x->nv = 4; for (int k = 0; k < 4; k++) x->v[k] = new_series(n);
        double *dx = new_series(n);
        for (int i = P0; i < n; i++) {
            double st = 0, sp = 0, sm = 0;
            for (int k = i - P0 + 1; k <= i; k++) { st += tr[k]; sp += dp[k]; sm += dm[k]; }
            if (st <= 0) continue;
            x->v[0][i] = sp * 100 / st; x->v[1][i] = sm * 100 / st;
            double s = x->v[0][i] + x->v[1][i];
            dx[i] = s > 0 ? fabs(x->v[1][i] - x->v[0][i]) / s * 100 : 0;
        }
        s_ma(dx, n, P1, x->v[2]);
        for (int i = P1; i < n; i++) if (!isnan(x->v[2][i]) && !isnan(x->v[2][i - P1])) x->v[3][i] = (x->v[2][i] + x->v[2][i - P1]) / 2;
        free(tr); free(dp); free(dm); free(dx);
        break;
    }
    case I_OBV: {
        x->nv = 1; x->v[0] = new_series(n);
        double acc = 0;
        for (int i = 0; i < n; i++) {
            if (i > 0) acc += C[i] > C[i - 1] ? V[i] : (C[i] < C[i - 1] ? -V[i] : 0);
            x->v[0][i] = acc;
        }
        break;
    }
    case I_BBI: {
        double *a = new_series(n), *b = new_series(n), *c = new_series(n), *d = new_series(n);
        s_ma(src, n, P0, a); s_ma(src, n, P1, b); s_ma(src, n, P2, c); s_ma(src, n, P3, d);
        x->nv = 1; x->v[0] = new_series(n);
        for (int i = 0; i < n; i++) x->v[0][i] = (a[i] + b[i] + c[i] + d[i]) / 4;
        free(a); free(b); free(c); free(d);
        break;
    }
    case I_WR: {
        x->nv = 1; x->v[0] = new_series(n);
        for (int i = P0 - 1; i < n; i++) {
            double hh = win_max(H, i, P0), ll = win_min(L, i, P0);
            x->v[0][i] = hh > ll ? (hh - C[i]) / (hh - ll) * 100 : 0;
        }
        break;
    }
    case I_DMA: {
        double *a = new_series(n), *b = new_series(n);
        s_ma(src, n, P0, a); s_ma(src, n, P1, b);
        x->nv = 2; x->v[0] = new_series(n); x->v[1] = new_series(n);
        for (int i = 0; i < n; i++) x->v[0][i] = a[i] - b[i];
        s_ma(x->v[0], n, P2, x->v[1]);
        free(a); free(b);
        break;
    }
    case I_CCI: {
        double *typ = new_series(n), *m = new_series(n);
        for (int i = 0; i < n; i++) typ[i] = (H[i] + L[i] + C[i]) / 3;
        s_ma(typ, n, P0, m);
        x->nv = 1; x->v[0] = new_series(n);
        for (int i = P0 - 1; i < n; i++) {
            double ad = 0; for (int k = i - P0 + 1; k <= i; k++) ad += fabs(typ[k] - m[i]); ad /= P0;
            x->v[0][i] = ad > 0 ? (typ[i] - m[i]) / (0.015 * ad) : 0;
        }
        free(typ); free(m);
        break;
    }
    case I_CR: {
        x->nv = 1; x->v[0] = new_series(n);
        for (int i = P0; i < n; i++) {
            double up = 0, dn = 0;
            for (int k = i - P0 + 1; k <= i; k++) {
                double mid = (H[k - 1] + L[k - 1]) / 2;
                up += H[k] - mid > 0 ? H[k] - mid : 0;
                dn += mid - L[k] > 0 ? mid - L[k] : 0;
            }
            x->v[0][i] = dn > 0 ? up / dn * 100 : NANV;
        }
        break;
    }
    case I_CRMA: {
        /* MA(CR,M) drawn M/2.5+1 bars later, as the CR lines are usually plotted */
        const double *cr = (x->base && x->base->v[0]) ? x->base->v[0] : NULL;
        x->nv = 1; x->v[0] = new_series(n);
        if (cr) {
            double *m = new_series(n); s_ma(cr, n, P0, m);
            int sh = (int)(P0 / 2.5 + 1);
            for (int i = sh; i < n; i++) x->v[0][i] = m[i - sh];
            free(m);
        }
        break;
    }
    case I_PSY: {
        x->nv = 1; x->v[0] = new_series(n);
        for (int i = P0; i < n; i++) {
            int c = 0; for (int k = i - P0 + 1; k <= i; k++) if (src[k] > src[k - 1]) c++;
            x->v[0][i] = c * 100.0 / P0;
        }
        break;
    }
    }
}

/* ---------------------------------------------------------------- layout */
static int x_slots(const Axis *a) { int b = a->barSize > 0 ? a->barSize : 1; int n = a->length / b; return n > 0 ? n : 1; }
static int x_left(const Axis *a) { return a->rightIndex - x_slots(a) + 1; }

static void x_clamp(Axis *a)
{
    int n = x_slots(a);
    if (a->rightIndex < n - 1) a->rightIndex = n - 1;
}

static void x_build(Axis *a)
{
    Factory *f = a->f;
    int n = x_slots(a);
    if (a->capcoords < n) { a->capcoords = n; a->coords = realloc(a->coords, n * sizeof *a->coords); }
    a->ncoords = n;
    int left = x_left(a), b = a->barSize > 0 ? a->barSize : 1;
    for (int i = 0; i < n; i++) {
        int idx = left + i;
        a->coords[i].index = idx;
        a->coords[i].position = i * b;
        a->coords[i].value = (idx >= 0 && idx < f->n) ? (double)f->bars[idx].value.updateTime : (double)idx;
    }
}

static void ind_extent(Ind *x, int from, int to, double *lo, double *hi, int *zeroBase)
{
    Factory *f = x->f;
    for (int i = from; i <= to; i++) {
        if (i < 0 || i >= f->n) continue;
        if (x->type == I_CANDLE) {
            if (f->bars[i].value.low < *lo) *lo = f->bars[i].value.low;
            if (f->bars[i].value.high > *hi) *hi = f->bars[i].value.high;
            continue;
        }
        for (int k = 0; k < x->nv; k++) {
            double v = x->v[k][i];
            if (isnan(v)) continue;
            if (v < *lo) *lo = v;
            if (v > *hi) *hi = v;
        }
        if (x->type == I_MACD && !isnan(x->v[0][i]) && !isnan(x->v[1][i])) {
            double m = 2 * (x->v[0][i] - x->v[1][i]);
            if (m < *lo) *lo = m;
            if (m > *hi) *hi = m;
            if (0 < *lo) *lo = 0;
            if (0 > *hi) *hi = 0;
        }
        if (x->type == I_VOLUME) { if (0 < *lo) *lo = 0; *zeroBase = 1; }
    }
}

static double nice_step(double raw)
{
    if (raw <= 0 || !isfinite(raw)) return 1;
    double e = pow(10, floor(log10(raw))), m = raw / e;
    return (m <= 1 ? 1 : m <= 2 ? 2 : m <= 2.5 ? 2.5 : m <= 5 ? 5 : 10) * e;
}

static void y_build(Axis *a)
{
    Factory *f = a->f;
    double lo = INFINITY, hi = -INFINITY; int zeroBase = 0;
    for (int i = 0; i < f->ninds + 1; i++) {
        Ind *x = i < f->ninds ? f->inds[i] : f->candle;
        if (!x || x->y != a || !x->x) continue;
        ind_extent(x, x_left(x->x), x->x->rightIndex, &lo, &hi, &zeroBase);
    }
    if (!isfinite(lo) || !isfinite(hi)) { lo = 0; hi = 1; }
    double r = hi - lo;
    if (r <= 0) { r = fabs(hi) > 0 ? fabs(hi) * 0.02 : 1; lo -= r / 2; hi += r / 2; }
    else { double pad = r * 0.05; hi += pad; if (!(zeroBase && lo >= 0)) lo -= pad; }
    if (zeroBase && lo < 0 && lo > -r * 0.06) lo = 0;
    int len = a->length > 1 ? a->length : 1;
    a->vmin = lo; a->vmax = hi; a->scale = (hi - lo) / len;
    int minb = a->minBarSize > 0 ? a->minBarSize : 30;
    int count = len / minb; if (count < 1) count = 1;
    double step = nice_step((hi - lo) / count);
    double first = ceil(lo / step) * step;
    int n = 0;
    for (double v = first; v <= hi + step * 1e-9 && n < 1000; v = first + step * ++n) ;
    if (n < 1) n = 1;
    if (a->capcoords < n) { a->capcoords = n; a->coords = realloc(a->coords, n * sizeof *a->coords); }
    a->ncoords = n;
    for (int i = 0; i < n; i++) {
        double v = first + step * i;
        if (v > hi) v = lo;
        if (fabs(v) < step * 1e-9) v = 0;
        a->coords[i].index = i;
        a->coords[i].value = v;
        a->coords[i].position = (int)lround((v - lo) / a->scale);
    }
}

static int ypx(const Axis *a, double v)
{
    if (!a || a->scale <= 0 || isnan(v)) return 0;
    double p = (v - a->vmin) / a->scale;
    if (p > 1e6) p = 1e6;
    if (p < -1e6) p = -1e6;
    return (int)lround(p);
}

static void ind_records(Ind *x)
{
    Factory *f = x->f;
    int n = f->n;
    Axis *ax = x->x, *ay = x->y;
    int b = (ax && ax->barSize > 0) ? ax->barSize : 1;
    int left = ax ? x_left(ax) : 0;
    int w = (int)lround(b * 0.7); if (w < 1) w = 1; if (w > b) w = b;
    int gap = (b - w) / 2;
    /* bars left of the view get -1; bars right of it keep their place past the axis end
       (the chart's scroll limit reads the newest bar's x even when it is off screen) */
    #define SLOTX(i) ((i) >= left ? ((i) - left) * b : -1)
    #define CENTX(i) ((i) >= left ? ((i) - left) * b + b / 2 : -1)
    #define BARX(i)  ((i) >= left ? ((i) - left) * b + gap : -1)
    if (x->type == I_CANDLE) {
        for (int i = 0; i < n; i++) {
            KNCandlestickData *d = &f->bars[i];
            double top = d->value.open > d->value.close ? d->value.open : d->value.close;
            double bot = d->value.open > d->value.close ? d->value.close : d->value.open;
            d->high.x = d->low.x = CENTX(i);
            d->high.y = ypx(ay, d->value.high); d->low.y = ypx(ay, d->value.low);
            d->bar.position.x = BARX(i); d->bar.size.w = w;
            d->bar.position.y = ypx(ay, bot); d->bar.size.h = ypx(ay, top) - d->bar.position.y;
        }
        return;
    }
    size_t rs = 0;
    switch (x->type) {
    case I_VOLUME: rs = sizeof(KNVolumeData); break;
    case I_MACD: rs = sizeof(KNMACDData); break;
    case I_BOLL: rs = sizeof(KNBollingerBandsData); break;
    case I_KDJ: rs = sizeof(KNKDJData); break;
    case I_DMA: rs = sizeof(KNDMAData); break;
    case I_DMI: rs = sizeof(KNDMIData); break;
    default: rs = sizeof(KNLineData); break;
    }
    free(x->rec);
    x->rec = calloc(n > 0 ? n : 1, rs); x->recsize = (int)rs;
    for (int i = 0; i < n; i++) {
        void *r = (char *)x->rec + rs * i;
        int cx = CENTX(i);
        switch (x->type) {
        case I_VOLUME: {
            KNVolumeData *d = r; int y0 = ypx(ay, 0), y1 = ypx(ay, x->v[0][i]);
            d->value = (int)x->v[0][i];
            d->bar.position.x = BARX(i); d->bar.size.w = w;
            d->bar.position.y = y0 < y1 ? y0 : y1; d->bar.size.h = abs(y1 - y0);
            break;
        }
        case I_MACD: {
            KNMACDData *d = r; d->dif = x->v[0][i]; d->dea = x->v[1][i];
            d->pdif.x = d->pdea.x = cx; d->pdif.y = ypx(ay, d->dif); d->pdea.y = ypx(ay, d->dea);
            int y0 = ypx(ay, 0), y1 = ypx(ay, 2 * (d->dif - d->dea));
            d->bar.position.x = SLOTX(i); d->bar.size.w = b;
            d->bar.position.y = y0 < y1 ? y0 : y1; d->bar.size.h = abs(y1 - y0);
            break;
        }
        case I_BOLL: {
            KNBollingerBandsData *d = r; d->up = x->v[0][i]; d->mid = x->v[1][i]; d->down = x->v[2][i];
            d->pu.x = d->pm.x = d->pd.x = cx;
            d->pu.y = ypx(ay, d->up); d->pm.y = ypx(ay, d->mid); d->pd.y = ypx(ay, d->down);
            break;
        }
        case I_KDJ: {
            KNKDJData *d = r; d->k = x->v[0][i]; d->d = x->v[1][i]; d->j = x->v[2][i];
            d->pk.x = d->pd.x = d->pj.x = cx;
            d->pk.y = ypx(ay, d->k); d->pd.y = ypx(ay, d->d); d->pj.y = ypx(ay, d->j);
            break;
        }
        case I_DMA: {
            KNDMAData *d = r; d->ddd = x->v[0][i]; d->ama = x->v[1][i];
            d->pddd.x = d->pama.x = cx; d->pddd.y = ypx(ay, d->ddd); d->pama.y = ypx(ay, d->ama);
            break;
        }
        case I_DMI: {
            KNDMIData *d = r; d->pdi = x->v[0][i]; d->mdi = x->v[1][i]; d->adx = x->v[2][i]; d->adxr = x->v[3][i];
            d->ppdi.x = d->pmdi.x = d->padx.x = d->padxr.x = cx;
            d->ppdi.y = ypx(ay, d->pdi); d->pmdi.y = ypx(ay, d->mdi); d->padx.y = ypx(ay, d->adx); d->padxr.y = ypx(ay, d->adxr);
            break;
        }
        default: {
            KNLineData *d = r; d->value = x->v[0][i]; d->position.x = cx; d->position.y = ypx(ay, d->value);
            break;
        }
        }
    }
}

static void want_older(Factory *f)
{
    if (!f->cb || f->n == 0) return;
    int need = 0;
    for (int i = 0; i < f->naxes; i++) {
        Axis *a = f->axes[i];
        if (a->role == 2) continue;
        int n = x_slots(a);
        if (f->n < n && n - f->n > need) need = n - f->n;
    }
    if (need <= 0) return;
    Store *s = store_get(f->contract, data_unit(f->unit), 0);
    int64_t t = (s && s->n) ? s->bars[0].updateTime : f->bars[0].value.updateTime;
    if (t == f->requestedTime) return;
    f->requestedTime = t;
    g_req.pending = 1; g_req.cb = f->cb; g_req.f = f;
    strncpy(g_req.contract, f->contract, sizeof g_req.contract - 1);
    g_req.unit = data_unit(f->unit); g_req.time = t; g_req.qty = need * data_mult(f);
}

static void refresh(Factory *f)
{
    if (!f || (!f->dataDirty && !f->layoutDirty)) return;
    if (f->dataDirty) {
        rebuild_bars(f);
        int n = f->n;
        double *col[6];
        for (int k = 0; k < 6; k++) col[k] = new_series(n);
        for (int i = 0; i < n; i++) {
            KNCandlestickChartField *v = &f->bars[i].value;
            col[0][i] = v->open; col[1][i] = v->close; col[2][i] = v->high; col[3][i] = v->low;
            col[4][i] = v->volume; col[5][i] = v->position;
        }
        for (int i = 0; i < f->ninds; i++) if (f->inds[i]->magic == MAGIC_IND) compute_ind(f, f->inds[i], col);
        for (int k = 0; k < 6; k++) free(col[k]);
    }
    for (int i = 0; i < f->naxes; i++) if (f->axes[i]->role != 2) { x_clamp(f->axes[i]); x_build(f->axes[i]); }
    for (int i = 0; i < f->naxes; i++) if (f->axes[i]->role == 2) y_build(f->axes[i]);
    ind_records(f->candle);
    for (int i = 0; i < f->ninds; i++) if (f->inds[i]->magic == MAGIC_IND) ind_records(f->inds[i]);
    if (f->dataDirty) want_older(f);
    f->dataDirty = f->layoutDirty = 0;
}

static void touch(Factory *f, int data) { if (!f) return; if (data) f->dataDirty = 1; f->layoutDirty = 1; }

/* ================================================================ factory API */
EXPORT void *KNFactoryCreate(const char *contractID, int period, int unit)
{
    LOCK();
    Factory *f = calloc(1, sizeof *f);
    f->magic = MAGIC_FACTORY;
    strncpy(f->contract, contractID ? contractID : "", sizeof f->contract - 1);
    f->period = period > 0 ? period : 1; f->unit = unit;
    Ind *c = calloc(1, sizeof *c);
    c->magic = MAGIC_IND; c->f = f; c->type = I_CANDLE;
    f->candle = c;
    g_factories = realloc(g_factories, (g_nfactories + 1) * sizeof *g_factories);
    g_factories[g_nfactories++] = f;
    f->dataDirty = f->layoutDirty = 1;
    UNLOCK();
    return f;
}

EXPORT void KNFactorySetCallback(void *factory, void *callback)
{
    LOCK();
    Factory *f = as_factory(factory);
    /* the C# side passes a pointer to a struct whose only member is the function pointer */
    if (f) f->cb = callback ? *(FactoryCallback *)callback : NULL;
    UNLOCK();
}

EXPORT void KNFactorySetOpenCloseTime(void *factory, const char *openCloseTime, const char *exchangeID)
{
    LOCK();
    Factory *f = as_factory(factory);
    if (f) {
        parse_sessions(&f->ss, openCloseTime);
        strncpy(f->exchange, exchangeID ? exchangeID : "", sizeof f->exchange - 1);
        touch(f, 1);
    }
    UNLOCK();
}

EXPORT void KNSetFactoryPreiodUnit(void *factory, int period, int unit)
{
    LOCK();
    Factory *f = as_factory(factory);
    if (f) {
        f->period = period > 0 ? period : 1; f->unit = unit;
        f->n = 0; f->requestedTime = 0;
        for (int i = 0; i < f->naxes; i++) f->axes[i]->rightIndex = 0;
        touch(f, 1);
        refresh(f);
    }
    UNLOCK();
    fire_pending();
}

EXPORT void KNFactoryUpdateMarketData(void *factory, void *data, int size, int unit)
{
    LOCK();
    Factory *f = as_factory(factory);
    if (f && data && size > 0) {
        const KNCandlestickChartField *in = data;
        Store *s = store_get(f->contract, unit, 1);
        for (int i = 0; i < size; i++) {
            KNCandlestickChartField b = in[i];
            b.beginTimeOfPeriod = b.endTimeOfPeriod = b.updateTime;
            store_put(s, &b);
            /* a finer bar also moves the current bar of every coarser store of the instrument */
            for (Store *o = g_stores; o; o = o->next)
                if (o != s && strcmp(o->contract, f->contract) == 0 && unit_rank(o->unit) > unit_rank(unit))
                    store_merge_fine(o, &b);
        }
        for (int i = 0; i < g_nfactories; i++)
            if (g_factories[i]->magic == MAGIC_FACTORY && strcmp(g_factories[i]->contract, f->contract) == 0)
                touch(g_factories[i], 1);
        refresh(f);
    }
    UNLOCK();
    fire_pending();
}

EXPORT void KNFactoryClearMarketData(const char *contractId, int unit)
{
    LOCK();
    int units[2] = { unit, data_unit(unit) };
    for (int k = 0; k < 2; k++) {
        Store *s = store_get(contractId, units[k], 0);
        if (s) { s->n = 0; s->mergedFineTime = 0; s->mergedFineVolume = 0; }
    }
    for (int i = 0; i < g_nfactories; i++)
        if (g_factories[i]->magic == MAGIC_FACTORY && contractId && strcmp(g_factories[i]->contract, contractId) == 0) {
            g_factories[i]->requestedTime = 0;
            touch(g_factories[i], 1);
        }
    UNLOCK();
}

EXPORT int KNFactoryDebugGetMarketDataSize(const char *contractId, int unit)
{
    LOCK();
    Store *s = store_get(contractId, data_unit(unit), 0);
    int n = s ? s->n : 0;
    UNLOCK();
    return n;
}

EXPORT void KNFactoryDebugGetMarketData(const char *contractId, int unit, void *data)
{
    LOCK();
    Store *s = store_get(contractId, data_unit(unit), 0);
    if (s && data && s->n) memcpy(data, s->bars, s->n * sizeof *s->bars);
    UNLOCK();
}

static void ind_release(Ind *x)
{
    ind_free_series(x); free(x->rec); x->rec = NULL;
    x->magic = MAGIC_DEAD; x->x = x->y = NULL;
}

EXPORT void KNFactoryDestory(void *factory)
{
    LOCK();
    Factory *f = as_factory(factory);
    if (f) {
        for (int i = 0; i < f->ninds; i++) { ind_release(f->inds[i]); }
        for (int i = 0; i < f->naxes; i++) { free(f->axes[i]->coords); f->axes[i]->coords = NULL; f->axes[i]->magic = MAGIC_DEAD; }
        free(f->bars); f->bars = NULL; f->n = f->cap = 0;
        f->candle->magic = MAGIC_DEAD;
        f->magic = MAGIC_DEAD;   /* the husk stays so a stale handle is recognised, not followed */
        f->cb = NULL;
    }
    UNLOCK();
}

/* ================================================================ axes */
EXPORT void *KNCoordinateAxisCreate(void *factory, int length)
{
    LOCK();
    Factory *f = as_factory(factory);
    Axis *a = NULL;
    if (f) {
        a = calloc(1, sizeof *a);
        a->magic = MAGIC_AXIS; a->f = f; a->length = length; a->barSize = 10; a->minBarSize = 30;
        a->role = f->naxes == 0 ? 1 : 0;  /* the factory's first axis is its time axis */
        a->rightIndex = 0;
        f->axes = realloc(f->axes, (f->naxes + 1) * sizeof *f->axes);
        f->axes[f->naxes++] = a;
        touch(f, 0);
    }
    UNLOCK();
    return a;
}

EXPORT void KNCoordinateAxisSetLength(void *axis, int length)
{
    LOCK();
    Axis *a = as_axis(axis);
    if (a) { a->length = length; touch(a->f, 0); refresh(a->f); }
    UNLOCK();
    fire_pending();
}

EXPORT void KNCoordinateAxisSetMinBarSize(void *axis, int px)
{
    LOCK();
    Axis *a = as_axis(axis);
    if (a) { a->minBarSize = px; if (a->role == 0) a->role = 2; touch(a->f, 0); }
    UNLOCK();
}

EXPORT void KNCoordinateAxisSetBarSize(void *axis, int px)
{
    LOCK();
    Axis *a = as_axis(axis);
    if (a) { a->barSize = px > 0 ? px : 1; a->role = 1; a->scrollAcc = 0; touch(a->f, 0); refresh(a->f); }
    UNLOCK();
    fire_pending();
}

EXPORT void KNCoordinateAxisSetAutoZoom(void *axis)
{
    LOCK();
    Axis *a = as_axis(axis);
    if (a) { a->autoZoom = 1; if (a->role == 0) a->role = 2; touch(a->f, 0); }
    UNLOCK();
}

/* positive px moves the content right (older bars come into view), negative towards newer bars */
EXPORT void KNCoordinateAxisScroll(void *axis, int px)
{
    LOCK();
    Axis *a = as_axis(axis);
    if (a) {
        Factory *f = a->f;
        refresh(f);
        int b = a->barSize > 0 ? a->barSize : 1;
        a->scrollAcc += px;
        int bars = (int)(a->scrollAcc / b);
        a->scrollAcc -= (double)bars * b;
        int target = a->rightIndex - bars;
        int n = x_slots(a);
        if (target - n + 1 < 0 && bars > 0 && f->cb && f->n) {
            /* scrolled past the oldest bar: ask for older ones */
            Store *s = store_get(f->contract, data_unit(f->unit), 0);
            int64_t t = (s && s->n) ? s->bars[0].updateTime : f->bars[0].value.updateTime;
            if (t != f->requestedTime) {
                f->requestedTime = t;
                g_req.pending = 1; g_req.cb = f->cb; g_req.f = f;
                strncpy(g_req.contract, f->contract, sizeof g_req.contract - 1);
                g_req.unit = data_unit(f->unit); g_req.time = t;
                g_req.qty = (n > 100 ? n : 100) * data_mult(f);
            }
        }
        a->rightIndex = target;
        touch(f, 0);
        refresh(f);
    }
    UNLOCK();
    fire_pending();
}

EXPORT int KNCoordinateAxisGetBarSize(void *axis)
{
    LOCK();
    Axis *a = as_axis(axis);
    int r = a ? a->barSize : 0;
    UNLOCK();
    return r;
}

EXPORT int KNCoordinateAxisSize(void *axis)
{
    LOCK();
    Axis *a = as_axis(axis);
    int r = 0;
    if (a) { refresh(a->f); r = a->ncoords; }
    UNLOCK();
    fire_pending();
    return r;
}

EXPORT double KNCoordinateAxisGetScale(void *axis)
{
    LOCK();
    Axis *a = as_axis(axis);
    double r = 0;
    if (a) { refresh(a->f); r = a->role == 2 ? a->scale : (double)a->barSize; }
    UNLOCK();
    return r;
}

EXPORT void *KNCoordinateAxisGetCoordinate(void *axis, int index)
{
    LOCK();
    Axis *a = as_axis(axis);
    void *r = NULL;
    if (a) { refresh(a->f); if (index >= 0 && index < a->ncoords) r = &a->coords[index]; }
    UNLOCK();
    return r;
}

EXPORT void *KNCoordinateAxisGetCoordinateByPx(void *axis, int pix)
{
    LOCK();
    Axis *a = as_axis(axis);
    void *r = NULL;
    if (a) {
        refresh(a->f);
        if (a->role == 2) {
            /* nearest tick */
            int best = -1, bd = 1 << 30;
            for (int i = 0; i < a->ncoords; i++) { int d = abs(a->coords[i].position - pix); if (d < bd) { bd = d; best = i; } }
            if (best >= 0) r = &a->coords[best];
        } else if (pix >= 0) {
            int b = a->barSize > 0 ? a->barSize : 1, i = pix / b;
            if (i < a->ncoords) r = &a->coords[i];
        }
    }
    UNLOCK();
    return r;
}

EXPORT int KNCoordinateAxisGetPxByValue(void *axis, double value)
{
    LOCK();
    Axis *a = as_axis(axis);
    int r = 0;
    if (a) {
        refresh(a->f);
        if (a->role == 2) r = ypx(a, value);
        else r = ((int)value - x_left(a)) * (a->barSize > 0 ? a->barSize : 1);
    }
    UNLOCK();
    return r;
}

/* ================================================================ indicators */
EXPORT void KNSetIndicatorAxis(void *handle, void *xAxis, void *yAxis)
{
    LOCK();
    Ind *x = as_ind(handle);
    if (x) {
        Axis *ax = as_axis(xAxis), *ay = as_axis(yAxis);
        x->x = ax; x->y = ay;
        if (ax) ax->role = 1;
        if (ay) ay->role = 2;
        touch(x->f, 0);
    }
    UNLOCK();
}

EXPORT void *KNIndicatorGetCandlestick(void *factory)
{
    LOCK();
    Factory *f = as_factory(factory);
    void *r = f ? f->candle : NULL;
    UNLOCK();
    return r;
}

static Ind *ind_new(void *factory, void *xAxis, void *yAxis, int type, int p0, int p1, int p2, int p3, int cp, void *base)
{
    LOCK();
    Factory *f = as_factory(factory);
    Ind *x = NULL;
    if (f) {
        x = calloc(1, sizeof *x);
        x->magic = MAGIC_IND; x->f = f; x->type = type;
        x->p[0] = p0; x->p[1] = p1; x->p[2] = p2; x->p[3] = p3; x->cp = cp;
        x->base = as_ind(base);
        x->x = as_axis(xAxis); x->y = as_axis(yAxis);
        if (x->x) x->x->role = 1;
        if (x->y) x->y->role = 2;
        f->inds = realloc(f->inds, (f->ninds + 1) * sizeof *f->inds);
        f->inds[f->ninds++] = x;
        touch(f, 1);
    }
    UNLOCK();
    return x;
}

EXPORT void *KNIndicatorCreateVolume(void *f, void *x, void *y, int cp) { return ind_new(f, x, y, I_VOLUME, 0, 0, 0, 0, cp, NULL); }
EXPORT void *KNIndicatorCreateMovingAverage(void *f, void *x, void *y, int period, int cp, void *base) { return ind_new(f, x, y, I_MA, period, 0, 0, 0, cp, base); }
EXPORT void *KNIndicatorCreateExponentialMovingAverage(void *f, void *x, void *y, int period, int cp) { return ind_new(f, x, y, I_EMA, period, 0, 0, 0, cp, NULL); }
EXPORT void *KNIndicatorCreateMovingAverageConvergenceDivergence(void *f, void *x, void *y, int fast, int slow, int dea, int cp) { return ind_new(f, x, y, I_MACD, fast, slow, dea, 0, cp, NULL); }
EXPORT void *KNIndicatorCreateBollingerBands(void *f, void *x, void *y, int maPeriod, int stdPeriod, int bandWidth, int cp) { return ind_new(f, x, y, I_BOLL, maPeriod, stdPeriod, bandWidth, 0, cp, NULL); }
EXPORT void *KNIndicatorCreateKDJ(void *f, void *x, void *y, int rsv, int k, int d) { return ind_new(f, x, y, I_KDJ, rsv, k, d, 0, 1, NULL); }
EXPORT void *KNIndicatorCreateRelativeStrengthIndex(void *f, void *x, void *y, int period, int cp) { return ind_new(f, x, y, I_RSI, period, 0, 0, 0, cp, NULL); }
EXPORT void *KNIndicatorCreateBias(void *f, void *x, void *y, int period, int cp) { return ind_new(f, x, y, I_BIAS, period, 0, 0, 0, cp, NULL); }
EXPORT void *KNIndicatorCreateDirectionalMovementIndex(void *f, void *x, void *y, int n, int m) { return ind_new(f, x, y, I_DMI, n, m, 0, 0, 1, NULL); }
EXPORT void *KNIndicatorCreateOnBalanceVolume(void *f, void *x, void *y) { return ind_new(f, x, y, I_OBV, 0, 0, 0, 0, 1, NULL); }
EXPORT void *KNIndicatorCreateBullAndBearIndex(void *f, void *x, void *y, int a, int b, int c, int d, int cp) { return ind_new(f, x, y, I_BBI, a, b, c, d, cp, NULL); }
EXPORT void *KNIndicatorCreateWilliamsRate(void *f, void *x, void *y, int period, int cp) { return ind_new(f, x, y, I_WR, period, 0, 0, 0, cp, NULL); }
EXPORT void *KNIndicatorCreateDifferentOfMovingAverage(void *f, void *x, void *y, int s, int l, int m, int cp) { return ind_new(f, x, y, I_DMA, s, l, m, 0, cp, NULL); }
EXPORT void *KNIndicatorCreateCommodityChannelIndex(void *f, void *x, void *y, int period, int cp) { return ind_new(f, x, y, I_CCI, period, 0, 0, 0, cp, NULL); }
EXPORT void *KNIndicatorCreateCR(void *f, void *x, void *y, int period, int cp) { return ind_new(f, x, y, I_CR, period, 0, 0, 0, cp, NULL); }
EXPORT void *KNIndicatorCreateCRMovingAverage(void *f, void *x, void *y, int period, int cp, void *base) { return ind_new(f, x, y, I_CRMA, period, 0, 0, 0, cp, base); }
EXPORT void *KNIndicatorCreatePsychologicalLine(void *f, void *x, void *y, int period, int cp) { return ind_new(f, x, y, I_PSY, period, 0, 0, 0, cp, NULL); }

EXPORT void KNIndicatorDestory(void *factory, void *indicator)
{
    LOCK();
    Factory *f = as_factory(factory);
    Ind *x = as_ind(indicator);
    if (f && x && x->f == f) {
        if (x == f->candle) { x->x = x->y = NULL; }   /* the factory's own candlestick stays */
        else {
            for (int i = 0; i < f->ninds; i++) if (f->inds[i]->base == x) f->inds[i]->base = NULL;
            ind_release(x);
        }
        touch(f, 0);
    }
    UNLOCK();
}

EXPORT int KNIndicatorGetBeginIndex(void *handle)
{
    LOCK();
    Ind *x = as_ind(handle);
    int r = 0;
    if (x) {
        refresh(x->f);
        if (x->type != I_CANDLE && x->nv > 0) { while (r < x->f->n && isnan(x->v[0][r])) r++; if (r >= x->f->n) r = 0; }
    }
    UNLOCK();
    return r;
}

EXPORT int KNIndicatorGetLastIndex(void *handle)
{
    LOCK();
    Ind *x = as_ind(handle);
    int r = -1;
    if (x) { refresh(x->f); r = x->f->n - 1; }
    UNLOCK();
    fire_pending();
    return r;
}

EXPORT void *KNIndicatorGetCandlestickData(void *handle, int index)
{
    LOCK();
    Ind *x = as_ind(handle);
    void *r = NULL;
    if (x) { refresh(x->f); if (index >= 0 && index < x->f->n) r = &x->f->bars[index]; }
    UNLOCK();
    return r;
}

/* one record of any indicator; NULL where the value is not defined yet */
static void *ind_get(void *handle, int index)
{
    LOCK();
    Ind *x = as_ind(handle);
    void *r = NULL;
    if (x) {
        refresh(x->f);
        if (x->type == I_CANDLE) { if (index >= 0 && index < x->f->n) r = &x->f->bars[index]; }
        else if (x->rec && index >= 0 && index < x->f->n && x->nv > 0) {
            int ok = 1;
            for (int k = 0; k < x->nv; k++) if (isnan(x->v[k][index]) && (k == 0 || x->type != I_DMI)) ok = 0;
            if (ok) r = (char *)x->rec + (size_t)x->recsize * index;
        }
    }
    UNLOCK();
    return r;
}

EXPORT void *KNIndicatorGetVolume(void *h, int i) { return ind_get(h, i); }
EXPORT void *KNIndicatorGetMovingAverage(void *h, int i) { return ind_get(h, i); }
EXPORT void *KNIndicatorGetExponentialMovingAverage(void *h, int i) { return ind_get(h, i); }
EXPORT void *KNIndicatorGetMovingAverageConvergenceDivergence(void *h, int i) { return ind_get(h, i); }
EXPORT void *KNIndicatorGetBollingerBands(void *h, int i) { return ind_get(h, i); }
EXPORT void *KNIndicatorGetKDJ(void *h, int i) { return ind_get(h, i); }
EXPORT void *KNIndicatorGetRelativeStrengthIndex(void *h, int i) { return ind_get(h, i); }
EXPORT void *KNIndicatorGetBias(void *h, int i) { return ind_get(h, i); }
EXPORT void *KNIndicatorGetDirectionalMovementIndex(void *h, int i) { return ind_get(h, i); }
EXPORT void *KNIndicatorGetOnBalanceVolume(void *h, int i) { return ind_get(h, i); }
EXPORT void *KNIndicatorGetBullAndBearIndex(void *h, int i) { return ind_get(h, i); }
EXPORT void *KNIndicatorGetWilliamsRate(void *h, int i) { return ind_get(h, i); }
EXPORT void *KNIndicatorGetDifferentOfMovingAverage(void *h, int i) { return ind_get(h, i); }
EXPORT void *KNIndicatorGetCommodityChannelIndex(void *h, int i) { return ind_get(h, i); }
EXPORT void *KNIndicatorGetCR(void *h, int i) { return ind_get(h, i); }
EXPORT void *KNIndicatorGetPsychologicalLine(void *h, int i) { return ind_get(h, i); }

/* the bar whose period holds updateTime */
EXPORT int KNIndicatorGetCandlestickIndexByUpdateTime(void *indicator, int64_t updateTime, int *index)
{
    LOCK();
    Ind *x = as_ind(indicator);
    int found = 0;
    if (x && index) {
        Factory *f = x->f;
        refresh(f);
        int lo = 0, hi = f->n - 1, best = -1;
        while (lo <= hi) { int mid = (lo + hi) / 2; if (f->bars[mid].value.updateTime <= updateTime) { best = mid; lo = mid + 1; } else hi = mid - 1; }
        if (best >= 0) {
            const KNCandlestickChartField *v = &f->bars[best].value;
            if (updateTime == v->updateTime || updateTime <= v->endTimeOfPeriod || best < f->n - 1) { *index = best; found = 1; }
        }
    }
    UNLOCK();
    return found;
}

/* ================================================================ intraday (tick) chart */
typedef struct {
    int magic; char contract[64]; char tradingDay[16];
    Sessions ss; double priceTick; int priceAuto, volumeAuto, positionAuto;
    double preSettle; int preOI; int dayCount;
    double center; int symmetric;
    int priceLen, volumeLen, positionLen, timeLen;
    /* per session minute */
    int total; int *has; int64_t *tm; double *price, *avg; int *vol, *oi;
    int first, last; int64_t lastTime; int lastSlot;
    int64_t cumBase; int cumKnown;
    KNTimeAxisField *rec; KNYAxisField *pa, *va; int npa, nva;
    double pLo, pHi, vMax, oLo, oHi;
    int dirty;
} Tick;

static Tick **g_ticks; static int g_nticks;
static Tick *as_tick(void *p) { for (int i = 0; i < g_nticks; i++) if (g_ticks[i] == p) return g_ticks[i]->magic == MAGIC_TICK ? g_ticks[i] : NULL; return NULL; }

static void tick_reset(Tick *t)
{
    for (int i = 0; i < t->total; i++) { t->has[i] = 0; t->vol[i] = 0; }
    t->first = t->last = -1; t->lastTime = 0; t->lastSlot = -1; t->cumBase = 0; t->cumKnown = 0;
}

EXPORT void *KNCreateTickChart(const char *contractID, const char *openCloseTime, const char *tradingDay,
                               double priceTick, int priceAutoZoom, int volumeAutoZoom, int positionAutoZoom)
{
    LOCK();
    Tick *t = calloc(1, sizeof *t);
    t->magic = MAGIC_TICK;
    strncpy(t->contract, contractID ? contractID : "", sizeof t->contract - 1);
    strncpy(t->tradingDay, tradingDay ? tradingDay : "", sizeof t->tradingDay - 1);
    parse_sessions(&t->ss, openCloseTime);
    t->total = t->ss.total > 0 ? t->ss.total : 1;
    t->priceTick = priceTick > 0 ? priceTick : 1;
    t->priceAuto = priceAutoZoom; t->volumeAuto = volumeAutoZoom; t->positionAuto = positionAutoZoom;
    t->dayCount = 1;
    t->has = calloc(t->total, sizeof(int)); t->tm = calloc(t->total, sizeof(int64_t));
    t->price = calloc(t->total, sizeof(double)); t->avg = calloc(t->total, sizeof(double));
    t->vol = calloc(t->total, sizeof(int)); t->oi = calloc(t->total, sizeof(int));
    t->rec = calloc(t->total, sizeof(KNTimeAxisField));
    tick_reset(t);
    /* the engine keeps a contract's minutes of the day: a chart made again for them starts
       with what the last one held (the client then asks only for what came after) */
    for (int i = 0; i < g_nticks; i++) {
        Tick *o = g_ticks[i];
        if (o->magic != MAGIC_DEAD || !o->has || o->total != t->total || strcmp(o->contract, t->contract) || strcmp(o->tradingDay, t->tradingDay)) continue;
        memcpy(t->has, o->has, t->total * sizeof(int)); memcpy(t->tm, o->tm, t->total * sizeof(int64_t));
        memcpy(t->price, o->price, t->total * sizeof(double)); memcpy(t->avg, o->avg, t->total * sizeof(double));
        memcpy(t->vol, o->vol, t->total * sizeof(int)); memcpy(t->oi, o->oi, t->total * sizeof(int));
        t->first = o->first; t->last = o->last; t->lastTime = o->lastTime; t->lastSlot = o->lastSlot;
        t->cumBase = o->cumBase; t->cumKnown = o->cumKnown;
        free(o->has); free(o->tm); free(o->price); free(o->avg); free(o->vol); free(o->oi);
        o->has = NULL; o->tm = NULL; o->price = o->avg = NULL; o->vol = o->oi = NULL;
    }
    t->priceLen = t->volumeLen = t->positionLen = t->timeLen = 100;
    t->dirty = 1;
    g_ticks = realloc(g_ticks, (g_nticks + 1) * sizeof *g_ticks);
    g_ticks[g_nticks++] = t;
    UNLOCK();
    return t;
}

EXPORT void KNDestoryTickChart(void *tickChart)
{
    LOCK();
    Tick *t = as_tick(tickChart);
    if (t) {
        /* the minutes stay with the husk until a chart for the same contract and day takes them */
        free(t->rec); free(t->pa); free(t->va);
        t->rec = NULL; t->pa = NULL; t->va = NULL;
        t->magic = MAGIC_DEAD;
    }
    UNLOCK();
}

EXPORT void KNSetTickChartParam(void *tickChart, const char *tradingDay, double preSettlementPrice, int preOpenInterest)
{
    LOCK();
    Tick *t = as_tick(tickChart);
    if (t) {
        strncpy(t->tradingDay, tradingDay ? tradingDay : "", sizeof t->tradingDay - 1);
        t->preSettle = preSettlementPrice; t->preOI = preOpenInterest; t->dirty = 1;
    }
    UNLOCK();
}

EXPORT void KNSetTickChartDayCount(void *tickChart, int dayCount)
{
    LOCK();
    Tick *t = as_tick(tickChart);
    if (t) t->dayCount = dayCount > 0 ? dayCount : 1;
    UNLOCK();
}

EXPORT void KNSetPriceAxisCenterSymmetry(void *tickChart, double centerValue, int useSymmetry)
{
    LOCK();
    Tick *t = as_tick(tickChart);
    if (t) { t->center = centerValue; t->symmetric = useSymmetry; t->dirty = 1; }
    UNLOCK();
}

#define TICK_LEN_SETTER(name, field) \
EXPORT void name(void *tickChart, int lenght) { LOCK(); Tick *t = as_tick(tickChart); if (t) { t->field = lenght > 1 ? lenght : 1; t->dirty = 1; } UNLOCK(); }
TICK_LEN_SETTER(KNSetPriceAxisLength, priceLen)
TICK_LEN_SETTER(KNSetVolumeAxisLength, volumeLen)
TICK_LEN_SETTER(KNSetPositionAxisLength, positionLen)
TICK_LEN_SETTER(KNSetTimeAxisLength, timeLen)

/* one record; live records carry the day's running volume, history records the minute's own */
static void tick_put(Tick *t, const KNTickIn *r, int live)
{
    if (!t->ss.n) return;
    int slot = session_slot(&t->ss, minute_of_day(r->dtpTime));
    if (slot < 0 || slot >= t->total) return;
    /* a later time on an earlier minute slot starts a new trading day */
    if (t->lastTime && r->dtpTime > t->lastTime + 3 * 3600 && slot <= t->lastSlot) tick_reset(t);
    if (r->dtpTime < t->lastTime - 600 && slot > t->lastSlot) return;
    int v;
    if (live) {
        if (!t->cumKnown) {
            int64_t sum = 0; for (int i = 0; i < t->total; i++) if (t->has[i]) sum += t->vol[i];
            t->cumBase = (sum > 0 && sum <= r->Volume) ? sum : r->Volume;
            t->cumKnown = 1;
        }
        int64_t d = (int64_t)r->Volume - t->cumBase;
        if (d < 0) d = 0;
        t->cumBase = r->Volume > t->cumBase ? r->Volume : t->cumBase;
        v = (t->has[slot] ? t->vol[slot] : 0) + (int)d;
    } else v = r->Volume;
    t->has[slot] = 1; t->tm[slot] = r->dtpTime; t->price[slot] = r->NewPrice; t->avg[slot] = r->AvgPrice;
    t->vol[slot] = v; t->oi[slot] = r->Holdings;
    if (t->first < 0 || slot < t->first) t->first = slot;
    if (slot > t->last) t->last = slot;
    if (r->dtpTime >= t->lastTime) { t->lastTime = r->dtpTime; t->lastSlot = slot; }
    t->dirty = 1;
}

static void tick_refresh(Tick *t)
{
    if (!t->dirty) return;
    t->dirty = 0;
    int n = t->first < 0 ? 0 : t->last - t->first + 1;
    double center = t->symmetric ? t->center : 0;
    double lo = INFINITY, hi = -INFINITY, vmax = 0, olo = INFINITY, ohi = -INFINITY;
    double pp = NAN, pa = 0; int po = 0; int64_t pt = 0;
    for (int i = 0; i < n; i++) {
        int s = t->first + i;
        KNTimeAxisField *r = &t->rec[i];
        if (t->has[s]) { pp = t->price[s]; pa = t->avg[s]; po = t->oi[s]; pt = t->tm[s]; r->volume = t->vol[s]; r->time = pt; }
        else { pt += 60; r->volume = 0; r->time = pt; }   /* a minute without trades keeps the last price */
        r->price = pp; r->avgPrice = pa; r->openInterest = po; r->index = i;
        if (pp < lo) lo = pp;
        if (pp > hi) hi = pp;
        if (r->volume > vmax) vmax = r->volume;
        if (po < olo) olo = po;
        if (po > ohi) ohi = po;
    }
    if (center <= 0) center = n ? t->rec[0].price : (t->preSettle > 0 ? t->preSettle : 1);
    double dev = 0;
    if (n) { dev = fabs(hi - center); if (fabs(center - lo) > dev) dev = fabs(center - lo); }
    for (int i = 0; i < n; i++) {       /* the average line counts when it is a price of the same scale */
        double a = t->rec[i].avgPrice;
        if (a > 0 && fabs(a - center) < center * 0.1 && fabs(a - center) > dev) dev = fabs(a - center);
    }
    double minDev = t->priceTick * 2; if (center * 0.002 > minDev) minDev = center * 0.002;
    if (dev < minDev) dev = minDev;
    dev *= 1.05;
    if (t->symmetric || !t->priceAuto) { t->pLo = center - dev; t->pHi = center + dev; }
    else { t->pLo = lo - dev * 0.05; t->pHi = hi + dev * 0.05; }
    /* price ticks: an odd count so the middle one is the centre */
    int k = t->priceLen / 60; if (k < 1) k = 1; if (k > 8) k = 8;
    t->npa = 2 * k + 1;
    t->pa = realloc(t->pa, t->npa * sizeof *t->pa);
    for (int j = 0; j < t->npa; j++) {
        t->pa[j].value = t->pLo + (t->pHi - t->pLo) * j / (2 * k);
        t->pa[j].position = (float)(t->priceLen * (double)j / (2 * k));
    }
    /* volume ticks from 0 */
    if (vmax <= 0) vmax = 1;
    int c = t->volumeLen / 30; if (c < 1) c = 1;
    double step = ceil(nice_step(vmax / c)); if (step < 1) step = 1;
    t->vMax = step * ceil(vmax / step);
    t->nva = (int)(t->vMax / step) + 1;
    t->va = realloc(t->va, t->nva * sizeof *t->va);
    for (int j = 0; j < t->nva; j++) { t->va[j].value = step * j; t->va[j].position = (float)(t->volumeLen * step * j / t->vMax); }
    if (!isfinite(olo)) { olo = t->preOI; ohi = t->preOI; }
    if (ohi <= olo) { ohi = olo + 1; }
    t->oLo = olo; t->oHi = ohi;
    float w = (float)t->timeLen / t->total;
    for (int i = 0; i < n; i++) {
        KNTimeAxisField *r = &t->rec[i];
        r->x = i * w;
        r->y_tick = (float)((r->price - t->pLo) / (t->pHi - t->pLo) * t->priceLen);
        r->y_avg = (float)((r->avgPrice - t->pLo) / (t->pHi - t->pLo) * t->priceLen);
        r->y_volume = (float)(r->volume / t->vMax * t->volumeLen);
        r->y_position = (float)((r->openInterest - t->oLo) / (t->oHi - t->oLo) * t->positionLen);
    }
}

EXPORT void KNUpdateMarketData(void *tickChart, void *data, int size)
{
    LOCK();
    Tick *t = as_tick(tickChart);
    if (t && data) {
        const KNTickIn *r = data;
        for (int i = 0; i < size; i++) tick_put(t, &r[i], 0);
    }
    UNLOCK();
}

EXPORT void KNUpdateMarketLastData(void *tickChart, void *data)
{
    LOCK();
    Tick *t = as_tick(tickChart);
    if (t && data) tick_put(t, (const KNTickIn *)data, 1);
    UNLOCK();
}

EXPORT double KNGetPriceAxisValueByPixel(void *tickChart, float pixel)
{
    LOCK(); Tick *t = as_tick(tickChart); double r = 0;
    if (t) { tick_refresh(t); r = t->pLo + (t->pHi - t->pLo) * pixel / t->priceLen; }
    UNLOCK(); return r;
}
EXPORT int KNGetVolumeAxisValueByPixel(void *tickChart, float pixel)
{
    LOCK(); Tick *t = as_tick(tickChart); int r = 0;
    if (t) { tick_refresh(t); r = (int)lround(t->vMax * pixel / t->volumeLen); if (r < 0) r = 0; }
    UNLOCK(); return r;
}
EXPORT int KNGetTimeAxisValueByPixel(void *tickChart, float pixel)
{
    LOCK(); Tick *t = as_tick(tickChart); int r = 0;
    if (t) { float w = (float)t->timeLen / t->total; r = (int)floorf(pixel / w + 0.5f); }
    UNLOCK(); return r;
}
EXPORT float KNGetPriceAxisPixelByValue(void *tickChart, double value)
{
    LOCK(); Tick *t = as_tick(tickChart); float r = 0;
    if (t) { tick_refresh(t); r = (float)((value - t->pLo) / (t->pHi - t->pLo) * t->priceLen); }
    UNLOCK(); return r;
}
EXPORT int KNGetPriceBarCount(void *tickChart) { LOCK(); Tick *t = as_tick(tickChart); int r = 0; if (t) { tick_refresh(t); r = t->npa; } UNLOCK(); return r; }
EXPORT int KNGetVolumeBarCount(void *tickChart) { LOCK(); Tick *t = as_tick(tickChart); int r = 0; if (t) { tick_refresh(t); r = t->nva; } UNLOCK(); return r; }
EXPORT int KNGetTimeBarCount(void *tickChart) { LOCK(); Tick *t = as_tick(tickChart); int r = t ? t->total : 0; UNLOCK(); return r; }
EXPORT void *KNGetPriceAxisData(void *tickChart, int index)
{
    LOCK(); Tick *t = as_tick(tickChart); void *r = NULL;
    if (t) { tick_refresh(t); if (index >= 0 && index < t->npa) r = &t->pa[index]; }
    UNLOCK(); return r;
}
EXPORT void *KNGetVolumeAxisData(void *tickChart, int index)
{
    LOCK(); Tick *t = as_tick(tickChart); void *r = NULL;
    if (t) { tick_refresh(t); if (index >= 0 && index < t->nva) r = &t->va[index]; }
    UNLOCK(); return r;
}
/* index 0 is the first minute with data; the caller shifts it to that minute's place on the time scale */
EXPORT void *KNGetTimeAxisData(void *tickChart, int index)
{
    LOCK(); Tick *t = as_tick(tickChart); void *r = NULL;
    if (t) { tick_refresh(t); if (t->first >= 0 && index >= 0 && index <= t->last - t->first) r = &t->rec[index]; }
    UNLOCK(); return r;
}
