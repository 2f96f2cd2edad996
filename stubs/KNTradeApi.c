/*
 * KNTradeApi stand-in: the broker's trade server and its client API in one
 * library, for running the client without the real native KNTradeApi.dll.
 *
 * It keeps the accounts of stubs/data/accounts.csv (their opening positions in
 * positions.csv, instrument terms in instruments.csv), read from the folder
 * named by KN_STUB_DATA or else ./StubData. Orders are checked against funds
 * and positions, limit orders fill when a last price pushed through
 * PushDepthMarketData crosses them, market orders fill at the last price, and
 * every answer goes back through the callback table registered with
 * SetMsgCallBack, from one worker thread of this library, in order.
 *
 * Layouts follow ElteRio/TradeApi (Pack=1 structs, ANSI/UTF-8 strings,
 * C# bool as 4-byte int, Cdecl).
 */
#define _POSIX_C_SOURCE 200809L
#include <ctype.h>
#include <math.h>
#include <pthread.h>
#include <stdarg.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <time.h>

#define EXPORT __attribute__((visibility("default")))

/* ---- wire structs (Pack = 1, as the C# StructLayout declarations) ---- */
#pragma pack(push, 1)
typedef struct { int ErrorID; char ErrorMsg[81]; } KNTRspInfoField;
typedef struct {
    char tradeDay[9]; char loginTime[9]; char brokerID[11]; char subAccountID[16];
    char subAccountName[32]; char accountType; int frontID; int sessionID;
} KNTTradeLoginField;
typedef struct {
    char brokerID[11]; char subAccountID[16]; char subAccountName[32]; char accountType;
} KNTSubAccountInfoChangedField;
typedef struct {
    int orderIndex; char subAccountID[13]; char subAccountName[32]; char exchangeName[32];
    char instrumentID[31]; char operatorID[16]; char orderPriceType; char direction;
    char offsetFlag; char hedgeFlag; double limitPrice; int volumeTotalOriginal;
    char volumeCondition; char orderStatus; char orderStatusMsg[81]; double priceDiffer;
    double tradeAvgPrice; double frozenCommission; double frozenMargin; int userForceClose;
    char orderType; int volumeTraded; int volumeTotal; char insertDate[9]; char insertTime[9];
    int sessionID; int frontID; int requestID;
} KNTOrderField;
typedef struct {
    int orderIndex; char subAccountID[13]; char subAccountName[32]; char exchangeName[32];
    char instrumentID[31]; char operatorID[16]; char tradeID[21]; char direction;
    char offsetFlag; char hedgeFlag; double price; int volume; char tradeDate[9];
    char tradeTime[9]; char tradeType; double commission; int sequenceNo;
    int userForceClose; int requestID;
} KNTTradeField;
typedef struct {
    char subAccountID[13]; char subAccountName[32]; char exchangeName[32]; char productID[31];
    char instrumentID[31]; char side; char hedgeFlag; int ydPosition; int tdPosition;
    double useMargin; double positionProfit; double traitProfit; int closableVolume;
    double lastPrice; double openAvgPrice; double avgPrice; int tdClosableVolume;
    int ydClosableVolume;
} KNTPositionTotalField;
typedef struct {
    char subAccountID[13]; char subAccountName[32]; double deposit; double withdraw;
    double frozenMargin; double frozenCommission; double currMargin; double commission;
    double closeProfit; double positionProfit; double available; double withdrawQuota;
    double totayStaticFund; double totayDynamicFund; double riskRate; char tradeRight;
    char currencyID[4]; double preBalance; double preCredit; double credit;
} KNTTradingAccountField;
typedef struct { char noticeType; char noticeCentent[501]; } KNTNoticeField;
typedef struct { char subAccountID[16]; int orderIndex; } KNTCancelOrderRespField;
typedef struct { char instrumentID[32]; char hedgeFlag; int buyOpenVolume; int sellOpenVolume; } KNTAvailableOpenVolume;
typedef struct { char fromCurrencyID[4]; char toCurrencyID[4]; double exchangeRate; } KNTExchangeRateField;
typedef struct { char isConfirm; char confirmDay[9]; char subAccountID[16]; } KNTQryConfirmSettlementInfoRespField;
typedef struct { char confirmDay[9]; char subAccountID[16]; } KNTConfirmSettlementInfoRespField;
typedef struct {
    char tradingDay[9]; char subAccountID[16]; int sequenceNo; char *content; int contentLength;
} KNTQrySettlementInfoRespField;
typedef struct { char subAccountID[16]; char oldPassword[41]; char newPassword[41]; } KNTUserPasswordUpdateField;
typedef struct {
    char szExchangeID[32]; char szInstrumentID[32]; long long szUpdateTime; double nLastPrice;
    double nPreSettlementPrice; double nPreClosePrice; double nPreOpenInterest; double nOpenPrice;
    double nSettlementPrice; double nHighestPrice; double nLowestPrice; double AveragePrice;
    int Volume; int OpenInterest; double UpperLimitPrice; double LowerLimitPrice;
    int BidVolume1; double BidPrice1; int AskVolume1; double AskPrice1;
} KNDtSrvMarketDataField;
#pragma pack(pop)

/* Callback table, in the field order of KnTradeCallBack.KnTradeApiCallback. */
typedef struct {
    void (*onConnected)(void);
    void (*onDisconnected)(void);
    void (*onRspLogin)(void *loginInfo, void *rsp, int requestID, int isLast);
    void (*onRspLogout)(void *rsp, int isLast);
    void (*onQryRspConfirmSettlementInfo)(void *data, void *rsp, int isLast);
    void (*onRspSettlementInfo)(void *data, void *rsp, int isLast);
    void (*onRspConfirmSettlementInfo)(void *data, void *rsp, int isLast);
    void (*onRspModifyPassword)(void *data, void *rsp, int requestID, int isLast);
    void (*onRtnLoadStatus)(int isCompleted, double percent, const char *statusInfo);
    void (*onRtnMonitorLine)(void *data);
    void (*onRtnOrder)(void *data);
    void (*onRtnTrade)(void *data);
    void (*onRtnPositionTotal)(void *data);
    void (*onRtnSubaccountFund)(void *data);
    void (*onRtnNotice)(void *data);
    void (*onRtnAccountInfo)(void *data);
    void (*onRspSubAccountFund)(void *data);
    void (*onRspOrderInsert)(void *order, void *rsp, int requestID, int isLast);
    void (*onRspOrderAction)(void *data, void *rsp, int requestID, int isLast);
    void (*onRspExchangeRate)(void *data, void *rsp, int isLast);
    void (*onRtnExchangeStatus)(void *data);
    void (*onRspAvailableOpenVolume)(void *data, void *rsp, int requestID, int isLast);
} KnTradeApiCallback;

/* enum values of DorriVik.BravaTor (KnMacro.cs) */
#define D_BUY '0'
#define D_SELL '1'
#define OF_OPEN '0'
#define OF_CLOSETODAY '3'
#define OF_CLOSEYESTERDAY '4'
#define PT_LIMIT '0'
#define PT_LAST '1'
#define PT_COMPETITOR '2'
#define PT_LIST '3'
#define PT_ANY '4'
#define PT_MARKET '5'
#define OS_ALLTRADED '0'
#define OS_QUEUEING '3'
#define OS_CANCELED '5'
#define OS_ERROR 'X'
#define SIDE_LONG '2' /* KNTSide.Bull */
#define SIDE_SHORT '3' /* KNTSide.Bear */

/* largest volume one order may carry (GetMaxInsertOrderVolume) */
#define MAX_LIMIT_ORDER_VOLUME 500
#define MAX_MARKET_ORDER_VOLUME 200
#define BROKER_ID "0001"
#define FRONT_ID 1

/* ---- server state ---- */
typedef struct {
    char exchange[16], product[32], id[32], name[64];
    double tick, mult, ratio, preSettle, commission;
    double last, bid1, ask1, upper, lower; /* from PushDepthMarketData; 0 = none yet */
} Instrument;

typedef struct {
    int ins; char side, hedge;
    int yd, td, ydFrozen, tdFrozen;
    double ydHold, tdHold, ydOpen, tdOpen; /* price x lots: mark-to-market basis / open cost */
} Position;

typedef struct {
    KNTOrderField f;
    int ins, market, closeYd, closeTd;
} Order;

typedef struct {
    char id[16], password[41], name[32];
    double preBalance, closeProfit, commission;
    int confirmed; char confirmDay[9];
    Position *pos; int npos, cappos;
    Order *orders; int norders, caporders;
    KNTTradeField *trades; int ntrades, captrades;
} Account;

static pthread_mutex_t g_lock = PTHREAD_MUTEX_INITIALIZER;
static Instrument *g_ins; static int g_nins, g_capins;
static Account *g_acc; static int g_nacc;
static int g_loaded;
static Account *g_cur;               /* the logged-in account of this client, NULL if none */
static int g_session = 10000, g_reqId, g_orderIndex, g_tradeSeq;
static char g_tradeDay[9];
static char *g_contents[16]; static int g_ncontent; /* settlement texts the client may still read */

/* ---- event queue and worker thread ---- */
enum {
    EV_CONNECTED, EV_RSP_LOGIN, EV_RSP_LOGOUT, EV_QRY_CONFIRM, EV_SETTLEMENT, EV_CONFIRM,
    EV_MODIFY_PWD, EV_LOAD_STATUS, EV_RTN_ORDER, EV_RTN_TRADE, EV_RTN_POSITION, EV_RTN_FUND,
    EV_RTN_NOTICE, EV_RTN_ACCOUNT, EV_RSP_FUND, EV_RSP_ORDER_INSERT, EV_RSP_ORDER_ACTION,
    EV_RSP_RATE, EV_RSP_AVAILABLE
};

typedef struct Ev {
    int kind; void *data; int hasRsp; KNTRspInfoField rsp; int reqId, isLast, done;
    double percent; char *text; struct Ev *next;
} Ev;

static KnTradeApiCallback g_cb;
static int g_cbSet, g_worker; /* g_worker: a worker thread is running (under g_qlock) */
static pthread_mutex_t g_qlock = PTHREAD_MUTEX_INITIALIZER;
static pthread_cond_t g_qcond = PTHREAD_COND_INITIALIZER;
static Ev *g_head, *g_tail;

/* copy src into a fixed char field, cutting only at a UTF-8 character boundary */
static void scpy(char *dst, size_t n, const char *src)
{
    size_t len = src ? strlen(src) : 0;
    if (len >= n) {
        len = n - 1;
        while (len > 0 && ((unsigned char)src[len] & 0xC0) == 0x80) len--;
    }
    if (len) memcpy(dst, src, len);
    dst[len] = 0;
}
#define SCPY(field, src) scpy((field), sizeof(field), (src))

static Ev *ev_new(int kind, const void *data, size_t size, int err, const char *msg, int reqId)
{
    Ev *e = calloc(1, sizeof(Ev));
    e->kind = kind; e->reqId = reqId; e->isLast = 1;
    if (data) { e->data = malloc(size); memcpy(e->data, data, size); }
    if (msg) { e->hasRsp = 1; e->rsp.ErrorID = err; SCPY(e->rsp.ErrorMsg, msg); }
    return e;
}

static void *worker(void *arg);

/* queue an event; the worker thread runs while there is work and ends after a short idle
 * spell, so no thread of this library outlives the client's use of it (Mono waits at exit for
 * threads that have run managed callbacks) */
static void ev_push(Ev *e)
{
    pthread_t th;
    pthread_mutex_lock(&g_qlock);
    if (g_tail) g_tail->next = e; else g_head = e;
    g_tail = e;
    if (g_worker) pthread_cond_signal(&g_qcond);
    else if (pthread_create(&th, NULL, worker, NULL) == 0) { pthread_detach(th); g_worker = 1; }
    pthread_mutex_unlock(&g_qlock);
}

static void emit(int kind, const void *data, size_t size, int err, const char *msg, int reqId)
{
    ev_push(ev_new(kind, data, size, err, msg, reqId));
}

static void dispatch(Ev *e)
{
    void *d = e->data, *r = e->hasRsp ? &e->rsp : NULL;
    switch (e->kind) {
    case EV_CONNECTED: if (g_cb.onConnected) g_cb.onConnected(); break;
    case EV_RSP_LOGIN: if (g_cb.onRspLogin) g_cb.onRspLogin(d, r, e->reqId, e->isLast); break;
    case EV_RSP_LOGOUT: if (g_cb.onRspLogout) g_cb.onRspLogout(r, e->isLast); break;
    case EV_QRY_CONFIRM: if (g_cb.onQryRspConfirmSettlementInfo) g_cb.onQryRspConfirmSettlementInfo(d, r, e->isLast); break;
    case EV_SETTLEMENT: if (g_cb.onRspSettlementInfo) g_cb.onRspSettlementInfo(d, r, e->isLast); break;
    case EV_CONFIRM: if (g_cb.onRspConfirmSettlementInfo) g_cb.onRspConfirmSettlementInfo(d, r, e->isLast); break;
    case EV_MODIFY_PWD: if (g_cb.onRspModifyPassword) g_cb.onRspModifyPassword(d, r, e->reqId, e->isLast); break;
    case EV_LOAD_STATUS: if (g_cb.onRtnLoadStatus) g_cb.onRtnLoadStatus(e->done, e->percent, e->text); break;
    case EV_RTN_ORDER: if (g_cb.onRtnOrder) g_cb.onRtnOrder(d); break;
    case EV_RTN_TRADE: if (g_cb.onRtnTrade) g_cb.onRtnTrade(d); break;
    case EV_RTN_POSITION: if (g_cb.onRtnPositionTotal) g_cb.onRtnPositionTotal(d); break;
    case EV_RTN_FUND: if (g_cb.onRtnSubaccountFund) g_cb.onRtnSubaccountFund(d); break;
    case EV_RTN_NOTICE: if (g_cb.onRtnNotice) g_cb.onRtnNotice(d); break;
    case EV_RTN_ACCOUNT: if (g_cb.onRtnAccountInfo) g_cb.onRtnAccountInfo(d); break;
    case EV_RSP_FUND: if (g_cb.onRspSubAccountFund) g_cb.onRspSubAccountFund(d); break;
    case EV_RSP_ORDER_INSERT: if (g_cb.onRspOrderInsert) g_cb.onRspOrderInsert(d, r, e->reqId, e->isLast); break;
    case EV_RSP_ORDER_ACTION: if (g_cb.onRspOrderAction) g_cb.onRspOrderAction(d, r, e->reqId, e->isLast); break;
    case EV_RSP_RATE: if (g_cb.onRspExchangeRate) g_cb.onRspExchangeRate(d, r, e->isLast); break;
    case EV_RSP_AVAILABLE: if (g_cb.onRspAvailableOpenVolume) g_cb.onRspAvailableOpenVolume(d, r, e->reqId, e->isLast); break;
    }
}

static void *worker(void *arg)
{
    (void)arg;
    for (;;) {
        pthread_mutex_lock(&g_qlock);
        while (!g_head) {
            struct timespec until;
            clock_gettime(CLOCK_REALTIME, &until);
            until.tv_nsec += 300000000L;
            if (until.tv_nsec >= 1000000000L) { until.tv_sec++; until.tv_nsec -= 1000000000L; }
            if (pthread_cond_timedwait(&g_qcond, &g_qlock, &until) != 0 && !g_head) {
                g_worker = 0;
                pthread_mutex_unlock(&g_qlock);
                return NULL;
            }
        }
        Ev *e = g_head;
        g_head = e->next;
        if (!g_head) g_tail = NULL;
        pthread_mutex_unlock(&g_qlock);
        dispatch(e); /* no lock held: a callback may call back into this library */
        free(e->data); free(e->text); free(e);
    }
    return NULL;
}

/* ---- data files ---- */
static FILE *open_data(const char *name)
{
    const char *dir = getenv("KN_STUB_DATA");
    char path[1024];
    snprintf(path, sizeof path, "%s/%s", dir && *dir ? dir : "StubData", name);
    return fopen(path, "r");
}

/* split a CSV line in place; returns the field count */
static int split(char *line, char **f, int max)
{
    int n = 0;
    line[strcspn(line, "\r\n")] = 0;
    if (!*line) return 0;
    f[n++] = line;
    for (char *p = line; *p && n < max; p++)
        if (*p == ',') { *p = 0; f[n++] = p + 1; }
    return n;
}

static Instrument *ins_add(void)
{
    if (g_nins == g_capins) {
        g_capins = g_capins ? g_capins * 2 : 32;
        g_ins = realloc(g_ins, g_capins * sizeof(Instrument));
    }
    memset(&g_ins[g_nins], 0, sizeof(Instrument));
    return &g_ins[g_nins++];
}

/* index of an instrument; an id the file doesn't list (e.g. a main-contract alias) takes the
 * terms of its product, found from the id's leading letters */
static int ins_find(const char *id)
{
    char prod[32]; size_t k = 0;
    if (!id || !*id) return -1;
    for (int i = 0; i < g_nins; i++)
        if (strcmp(g_ins[i].id, id) == 0) return i;
    while (id[k] && isalpha((unsigned char)id[k]) && k < sizeof prod - 1) { prod[k] = id[k]; k++; }
    prod[k] = 0;
    if (!k) return -1;
    for (int i = 0; i < g_nins; i++)
        if (strcasecmp(g_ins[i].product, prod) == 0) {
            Instrument base = g_ins[i], *n = ins_add();
            *n = base;
            SCPY(n->id, id);
            n->last = n->bid1 = n->ask1 = n->upper = n->lower = 0;
            return g_nins - 1;
        }
    return -1;
}

static Account *acc_find(const char *id)
{
    for (int i = 0; i < g_nacc; i++)
        if (id && strcmp(g_acc[i].id, id) == 0) return &g_acc[i];
    return NULL;
}

static Position *pos_get(Account *a, int ins, char side, char hedge, int create)
{
    for (int i = 0; i < a->npos; i++)
        if (a->pos[i].ins == ins && a->pos[i].side == side && a->pos[i].hedge == hedge) return &a->pos[i];
    if (!create) return NULL;
    if (a->npos == a->cappos) {
        a->cappos = a->cappos ? a->cappos * 2 : 16;
        a->pos = realloc(a->pos, a->cappos * sizeof(Position));
    }
    Position *p = &a->pos[a->npos++];
    memset(p, 0, sizeof *p);
    p->ins = ins; p->side = side; p->hedge = hedge;
    return p;
}

static void load_data(void)
{
    char line[1024], *f[16];
    FILE *fp;
    time_t now = time(NULL);
    struct tm tm;
    localtime_r(&now, &tm);
    strftime(g_tradeDay, sizeof g_tradeDay, "%Y%m%d", &tm);
    g_loaded = 1;

    /* exchange,product,instrument,name,priceTick,multiplier,marginRatio,preSettle,commission */
    if ((fp = open_data("instruments.csv"))) {
        fgets(line, sizeof line, fp);
        while (fgets(line, sizeof line, fp))
            if (split(line, f, 16) >= 9) {
                Instrument *in = ins_add();
                SCPY(in->exchange, f[0]); SCPY(in->product, f[1]); SCPY(in->id, f[2]); SCPY(in->name, f[3]);
                in->tick = atof(f[4]); in->mult = atof(f[5]); in->ratio = atof(f[6]);
                in->preSettle = atof(f[7]); in->commission = atof(f[8]);
            }
        fclose(fp);
    }
    /* account,password,name,balance */
    if ((fp = open_data("accounts.csv"))) {
        fgets(line, sizeof line, fp);
        while (fgets(line, sizeof line, fp))
            if (split(line, f, 16) >= 4) {
                g_acc = realloc(g_acc, (g_nacc + 1) * sizeof(Account));
                Account *a = &g_acc[g_nacc++];
                memset(a, 0, sizeof *a);
                SCPY(a->id, f[0]); SCPY(a->password, f[1]); SCPY(a->name, f[2]);
                a->preBalance = atof(f[3]);
            }
        fclose(fp);
    }
    /* account,instrument,side,volume,openPrice  (side long|short; yesterday's holdings) */
    if ((fp = open_data("positions.csv"))) {
        fgets(line, sizeof line, fp);
        while (fgets(line, sizeof line, fp)) {
            if (split(line, f, 16) < 5) continue;
            Account *a = acc_find(f[0]);
            int ins = ins_find(f[1]), vol = atoi(f[3]);
            if (!a || ins < 0 || vol <= 0) continue;
            Position *p = pos_get(a, ins, strcasecmp(f[2], "short") == 0 ? SIDE_SHORT : SIDE_LONG, '1', 1);
            double open = atof(f[4]), basis = g_ins[ins].preSettle > 0 ? g_ins[ins].preSettle : open;
            p->yd += vol; p->ydOpen += open * vol; p->ydHold += basis * vol;
        }
        fclose(fp);
    }
}

/* ---- accounting ---- */
static double ref_price(const Instrument *in) { return in->last > 0 ? in->last : in->preSettle; }

static int sign_of(char side) { return side == SIDE_LONG ? 1 : -1; }

static double pos_margin(const Position *p)
{
    const Instrument *in = &g_ins[p->ins];
    return (p->ydHold + p->tdHold) * in->mult * in->ratio;
}

static double pos_profit(const Position *p, double basis)
{
    const Instrument *in = &g_ins[p->ins];
    return sign_of(p->side) * (ref_price(in) * (p->yd + p->td) - basis) * in->mult + 0.0; /* no -0 */
}

static int order_live(const Order *o)
{
    return o->f.orderStatus != OS_ALLTRADED && o->f.orderStatus != OS_CANCELED && o->f.orderStatus != OS_ERROR;
}

static void fund_fill(const Account *a, KNTTradingAccountField *f)
{
    double margin = 0, profit = 0, fm = 0, fc = 0;
    memset(f, 0, sizeof *f);
    for (int i = 0; i < a->npos; i++) {
        margin += pos_margin(&a->pos[i]);
        profit += pos_profit(&a->pos[i], a->pos[i].ydHold + a->pos[i].tdHold);
    }
    for (int i = 0; i < a->norders; i++)
        if (order_live(&a->orders[i])) { fm += a->orders[i].f.frozenMargin; fc += a->orders[i].f.frozenCommission; }
    SCPY(f->subAccountID, a->id); SCPY(f->subAccountName, a->name);
    f->frozenMargin = fm; f->frozenCommission = fc; f->currMargin = margin;
    f->commission = a->commission; f->closeProfit = a->closeProfit; f->positionProfit = profit;
    f->totayStaticFund = a->preBalance;
    f->totayDynamicFund = a->preBalance + a->closeProfit + profit - a->commission;
    f->available = f->totayDynamicFund - margin - fm - fc;
    f->withdrawQuota = f->available - (profit > 0 ? profit : 0);
    if (f->withdrawQuota < 0) f->withdrawQuota = 0;
    f->riskRate = f->totayDynamicFund > 0 ? margin / f->totayDynamicFund * 100.0 : 0;
    f->tradeRight = '0';
    SCPY(f->currencyID, "CNY");
    f->preBalance = a->preBalance;
}

static void pos_fill(const Account *a, const Position *p, KNTPositionTotalField *f)
{
    const Instrument *in = &g_ins[p->ins];
    int vol = p->yd + p->td;
    memset(f, 0, sizeof *f);
    SCPY(f->subAccountID, a->id); SCPY(f->subAccountName, a->name);
    SCPY(f->exchangeName, in->exchange); SCPY(f->productID, in->product); SCPY(f->instrumentID, in->id);
    f->side = p->side; f->hedgeFlag = p->hedge;
    f->ydPosition = p->yd; f->tdPosition = p->td;
    f->useMargin = pos_margin(p);
    f->positionProfit = pos_profit(p, p->ydHold + p->tdHold);
    f->traitProfit = pos_profit(p, p->ydOpen + p->tdOpen);
    f->ydClosableVolume = p->yd - p->ydFrozen;
    f->tdClosableVolume = p->td - p->tdFrozen;
    f->closableVolume = f->ydClosableVolume + f->tdClosableVolume;
    f->lastPrice = ref_price(in);
    f->openAvgPrice = vol ? (p->ydOpen + p->tdOpen) / vol : 0;
    f->avgPrice = vol ? (p->ydHold + p->tdHold) / vol : 0;
}

static int is_current(const Account *a) { return a && a == g_cur; }

static void emit_fund(const Account *a)
{
    KNTTradingAccountField f;
    fund_fill(a, &f);
    emit(EV_RTN_FUND, &f, sizeof f, 0, NULL, 0);
}

static void emit_pos(const Account *a, const Position *p)
{
    KNTPositionTotalField f;
    pos_fill(a, p, &f);
    emit(EV_RTN_POSITION, &f, sizeof f, 0, NULL, 0);
}

static void now_time(char *buf9)
{
    time_t t = time(NULL);
    struct tm tm;
    localtime_r(&t, &tm);
    strftime(buf9, 9, "%H:%M:%S", &tm);
}

/* SHFE and INE keep today's and yesterday's closes apart; other exchanges close oldest first */
static int splits_today(const Instrument *in)
{
    return strcasecmp(in->exchange, "SHFE") == 0 || strcasecmp(in->exchange, "INE") == 0;
}

/* ---- matching ---- */
/* fill the rest of an order at price; with mark set the position and fund updates follow the
 * trade and order reports at once, else the caller sends them */
static void fill_order(Account *a, Order *o, double price, int mark)
{
    Instrument *in = &g_ins[o->ins];
    KNTOrderField *f = &o->f;
    int vol = f->volumeTotal, cur = is_current(a);
    double comm = in->commission * vol;
    char side = f->offsetFlag == OF_OPEN ? (f->direction == D_BUY ? SIDE_LONG : SIDE_SHORT)
                                         : (f->direction == D_BUY ? SIDE_SHORT : SIDE_LONG);
    Position *p = pos_get(a, o->ins, side, f->hedgeFlag, 1);

    if (f->offsetFlag == OF_OPEN) {
        p->td += vol; p->tdOpen += price * vol; p->tdHold += price * vol;
    } else {
        int y = o->closeYd, t = o->closeTd;
        double holdOut = 0, out;
        if (y) { /* the closed lots leave at their average basis */
            out = p->ydHold / p->yd * y; holdOut += out; p->ydHold -= out;
            p->ydOpen -= p->ydOpen / p->yd * y;
            p->yd -= y; p->ydFrozen -= y;
        }
        if (t) {
            out = p->tdHold / p->td * t; holdOut += out; p->tdHold -= out;
            p->tdOpen -= p->tdOpen / p->td * t;
            p->td -= t; p->tdFrozen -= t;
        }
        a->closeProfit += sign_of(side) * (price * vol - holdOut) * in->mult;
    }
    a->commission += comm;

    if (a->ntrades == a->captrades) {
        a->captrades = a->captrades ? a->captrades * 2 : 32;
        a->trades = realloc(a->trades, a->captrades * sizeof(KNTTradeField));
    }
    KNTTradeField *t = &a->trades[a->ntrades++];
    char id[21];
    memset(t, 0, sizeof *t);
    t->orderIndex = f->orderIndex;
    SCPY(t->subAccountID, a->id); SCPY(t->subAccountName, a->name); SCPY(t->exchangeName, in->exchange);
    SCPY(t->instrumentID, in->id); SCPY(t->operatorID, a->id);
    snprintf(id, sizeof id, "%d", ++g_tradeSeq);
    SCPY(t->tradeID, id);
    t->direction = f->direction; t->offsetFlag = f->offsetFlag; t->hedgeFlag = f->hedgeFlag;
    t->price = price; t->volume = vol;
    SCPY(t->tradeDate, g_tradeDay); now_time(t->tradeTime);
    t->tradeType = '0'; t->commission = comm; t->sequenceNo = g_tradeSeq; t->requestID = f->requestID;

    f->volumeTraded += vol; f->volumeTotal = 0; f->tradeAvgPrice = price;
    f->frozenMargin = 0; f->frozenCommission = 0;
    f->orderStatus = OS_ALLTRADED;
    SCPY(f->orderStatusMsg, "全部成交");

    if (cur) {
        emit(EV_RTN_TRADE, t, sizeof *t, 0, NULL, 0);
        emit(EV_RTN_ORDER, f, sizeof *f, 0, NULL, 0);
        if (mark) { emit_pos(a, p); emit_fund(a); }
    }
}

static int crosses(const Order *o, double last)
{
    if (last <= 0) return 0;
    return o->f.direction == D_BUY ? last <= o->f.limitPrice + 1e-9 : last >= o->f.limitPrice - 1e-9;
}

static char rsp_price_type(char ptype, char dir)
{
    switch (ptype) {
    case PT_LAST: return '4';
    case PT_COMPETITOR: return dir == D_BUY ? '8' : 'C';
    case PT_LIST: return dir == D_BUY ? 'C' : '8';
    case PT_ANY: case PT_MARKET: return '1';
    default: return '2';
    }
}

/* enter one order for account a; answers through onRspOrderInsert and fills at once when the
 * market allows. *reqOut gets the request id. */
static void order_insert(Account *a, const char *id, char dir, char off, char hedge, int vol,
                         char ptype, double price, int overTick, int *reqOut)
{
    int req = ++g_reqId, ins = ins_find(id), err = 0;
    const char *msg = NULL;
    Instrument *in = ins >= 0 ? &g_ins[ins] : NULL;
    Order o;
    KNTOrderField *f = &o.f;
    if (reqOut) *reqOut = req;

    memset(&o, 0, sizeof o);
    o.ins = ins;
    f->orderIndex = ++g_orderIndex;
    SCPY(f->subAccountID, a->id); SCPY(f->subAccountName, a->name);
    if (in) SCPY(f->exchangeName, in->exchange);
    SCPY(f->instrumentID, id ? id : ""); SCPY(f->operatorID, a->id);
    f->orderPriceType = rsp_price_type(ptype, dir);
    f->direction = dir; f->offsetFlag = off; f->hedgeFlag = hedge;
    f->volumeTotalOriginal = vol; f->volumeTotal = vol;
    f->volumeCondition = '1'; f->orderType = '0';
    SCPY(f->insertDate, g_tradeDay); now_time(f->insertTime);
    f->sessionID = g_session; f->frontID = FRONT_ID; f->requestID = req;

    if (!in) { err = 16; msg = "合约不存在"; }
    else if (vol <= 0) { err = 22; msg = "报单手数错误"; }
    else if (dir != D_BUY && dir != D_SELL) { err = 23; msg = "买卖方向错误"; }
    if (!err) {
        double base = ref_price(in), tick = in->tick > 0 ? in->tick : 1, limit = 0;
        switch (ptype) {
        case PT_LIMIT:
            limit = price > 0 ? price : base + overTick * tick; /* no price given: the last price */
            if (price > 0 && in->upper > 0 && (price > in->upper + 1e-9 || price < in->lower - 1e-9)) {
                err = 32; msg = "报单价格超出涨跌停板";
            }
            break;
        case PT_LAST: limit = base + overTick * tick; break;
        case PT_COMPETITOR: limit = (dir == D_BUY ? (in->ask1 > 0 ? in->ask1 : base) : (in->bid1 > 0 ? in->bid1 : base)) + overTick * tick; break;
        case PT_LIST: limit = (dir == D_BUY ? (in->bid1 > 0 ? in->bid1 : base) : (in->ask1 > 0 ? in->ask1 : base)) + overTick * tick; break;
        case PT_ANY: case PT_MARKET:
            if (in->last <= 0) { err = 24; msg = "无行情，市价委托无法成交"; }
            o.market = 1; limit = in->last; break;
        default: err = 23; msg = "价格类型错误";
        }
        if (!err && limit <= 0) { err = 24; msg = "无行情价格"; }
        f->limitPrice = limit;
    }
    if (!err && off == OF_OPEN) {
        KNTTradingAccountField fund;
        double margin = f->limitPrice * vol * in->mult * in->ratio, comm = in->commission * vol;
        fund_fill(a, &fund);
        if (fund.available < margin + comm) { err = 31; msg = "可用资金不足"; }
        else { f->frozenMargin = margin; f->frozenCommission = comm; }
    } else if (!err) {
        Position *p = pos_get(a, ins, dir == D_BUY ? SIDE_SHORT : SIDE_LONG, hedge, 0);
        int yd = p ? p->yd - p->ydFrozen : 0, td = p ? p->td - p->tdFrozen : 0;
        if (splits_today(in) && off == OF_CLOSEYESTERDAY) td = 0;
        if (splits_today(in) && off == OF_CLOSETODAY) yd = 0;
        if (vol > yd + td) { err = 30; msg = "平仓量超过可平持仓量"; }
        else {
            o.closeYd = vol < yd ? vol : yd;
            o.closeTd = vol - o.closeYd;
            p->ydFrozen += o.closeYd; p->tdFrozen += o.closeTd;
            f->frozenCommission = in->commission * vol;
        }
    }
    f->orderStatus = err ? OS_ERROR : OS_QUEUEING;
    SCPY(f->orderStatusMsg, err ? msg : "已报单");

    if (a->norders == a->caporders) {
        a->caporders = a->caporders ? a->caporders * 2 : 32;
        a->orders = realloc(a->orders, a->caporders * sizeof(Order));
    }
    a->orders[a->norders] = o;
    Order *po = &a->orders[a->norders++];
    if (is_current(a)) {
        emit(EV_RSP_ORDER_INSERT, f, sizeof *f, err, err ? msg : "已报单", req);
        if (err) return;
        if (off == OF_OPEN || f->frozenCommission > 0) emit_fund(a);
        if (off != OF_OPEN) emit_pos(a, pos_get(a, ins, dir == D_BUY ? SIDE_SHORT : SIDE_LONG, hedge, 0));
    }
    if (!err && (po->market || crosses(po, in->last))) fill_order(a, po, in->last, 1);
}

static int order_cancel(Account *a, Order *o)
{
    Position *p = NULL;
    if (!order_live(o)) return 0;
    if (o->f.offsetFlag != OF_OPEN) {
        p = pos_get(a, o->ins, o->f.direction == D_BUY ? SIDE_SHORT : SIDE_LONG, o->f.hedgeFlag, 0);
        if (p) { p->ydFrozen -= o->closeYd; p->tdFrozen -= o->closeTd; }
    }
    o->f.orderStatus = OS_CANCELED;
    o->f.frozenMargin = 0; o->f.frozenCommission = 0;
    SCPY(o->f.orderStatusMsg, "已撤单");
    if (is_current(a)) {
        emit(EV_RTN_ORDER, &o->f, sizeof o->f, 0, NULL, 0);
        if (p) emit_pos(a, p);
        emit_fund(a);
    }
    return 1;
}

static void cancel_all(Account *a)
{
    for (int i = 0; i < a->norders; i++) order_cancel(a, &a->orders[i]);
}

/* close everything closable in one position: SHFE/INE split into yesterday and today orders */
static void close_position(Account *a, Position *p, char ptype, int overTick)
{
    const Instrument *in = &g_ins[p->ins];
    char dir = p->side == SIDE_LONG ? D_SELL : D_BUY;
    int yd = p->yd - p->ydFrozen, td = p->td - p->tdFrozen, tick = dir == D_BUY ? overTick : -overTick;
    char id[32];
    SCPY(id, in->id);
    if (splits_today(in)) {
        if (yd > 0) order_insert(a, id, dir, OF_CLOSEYESTERDAY, p->hedge, yd, ptype, 0, tick, NULL);
        if (td > 0) order_insert(a, id, dir, OF_CLOSETODAY, p->hedge, td, ptype, 0, tick, NULL);
    } else if (yd + td > 0) {
        order_insert(a, id, dir, '1', p->hedge, yd + td, ptype, 0, tick, NULL);
    }
}

/* ---- exported API ---- */
/* the table is copied: the caller may free or reuse its block */
EXPORT void SetMsgCallBack(void *pCallback)
{
    pthread_mutex_lock(&g_lock);
    if (pCallback) { memcpy(&g_cb, pCallback, sizeof g_cb); g_cbSet = 1; }
    pthread_mutex_unlock(&g_lock);
}

static void emit_status(int done, double percent, const char *text)
{
    Ev *e = ev_new(EV_LOAD_STATUS, NULL, 0, 0, NULL, 0);
    e->done = done; e->percent = percent; e->text = strdup(text);
    ev_push(e);
}

EXPORT int Login(const char *address, const char *subAccountID, const char *password)
{
    KNTTradeLoginField lf;
    Account *a;
    int req;
    (void)address; /* the server runs in this library; the address is only the client's setting */
    if (!g_cbSet) return 0;
    pthread_mutex_lock(&g_lock);
    if (!g_loaded) load_data();
    g_cur = NULL;
    g_session++;
    req = ++g_reqId;
    emit(EV_CONNECTED, NULL, 0, 0, NULL, 0);

    memset(&lf, 0, sizeof lf);
    SCPY(lf.tradeDay, g_tradeDay); now_time(lf.loginTime); SCPY(lf.brokerID, BROKER_ID);
    SCPY(lf.subAccountID, subAccountID ? subAccountID : "");
    lf.accountType = '0'; lf.frontID = FRONT_ID; lf.sessionID = g_session;
    a = acc_find(subAccountID);
    if (!a || !password || strcmp(a->password, password) != 0) {
        emit(EV_RSP_LOGIN, &lf, sizeof lf, 3, g_nacc ? "账号或密码错误" : "服务器无账户数据", req);
        pthread_mutex_unlock(&g_lock);
        return 1;
    }
    SCPY(lf.subAccountName, a->name);
    g_cur = a;
    emit(EV_RSP_LOGIN, &lf, sizeof lf, 0, "登录成功", req);

    KNTSubAccountInfoChangedField ai;
    memset(&ai, 0, sizeof ai);
    SCPY(ai.brokerID, BROKER_ID); SCPY(ai.subAccountID, a->id); SCPY(ai.subAccountName, a->name);
    ai.accountType = '0';
    emit(EV_RTN_ACCOUNT, &ai, sizeof ai, 0, NULL, 0);

    emit_status(0, 0, "登录成功，正在加载数据...");
    emit_status(0, 30, "正在查询委托...");
    for (int i = 0; i < a->norders; i++) emit(EV_RTN_ORDER, &a->orders[i].f, sizeof(KNTOrderField), 0, NULL, 0);
    emit_status(0, 60, "正在查询成交...");
    for (int i = 0; i < a->ntrades; i++) emit(EV_RTN_TRADE, &a->trades[i], sizeof(KNTTradeField), 0, NULL, 0);
    emit_status(0, 90, "正在查询持仓和资金...");
    emit_status(1, 100, "数据加载完成");
    for (int i = 0; i < a->npos; i++)
        if (a->pos[i].yd + a->pos[i].td > 0) emit_pos(a, &a->pos[i]);
    emit_fund(a);

    KNTNoticeField n;
    char text[501];
    memset(&n, 0, sizeof n);
    n.noticeType = '1';
    snprintf(text, sizeof text, "账户 %s（%s）已登录，交易日 %s。", a->id, a->name, g_tradeDay);
    SCPY(n.noticeCentent, text);
    emit(EV_RTN_NOTICE, &n, sizeof n, 0, NULL, 0);
    pthread_mutex_unlock(&g_lock);
    return 1;
}

EXPORT int Logout(void)
{
    int ok;
    pthread_mutex_lock(&g_lock);
    ok = g_cur != NULL;
    if (ok) emit(EV_RSP_LOGOUT, NULL, 0, 0, "登出成功", 0);
    g_cur = NULL;
    pthread_mutex_unlock(&g_lock);
    return ok;
}

EXPORT void Close(void)
{
    pthread_mutex_lock(&g_lock);
    g_cur = NULL;
    pthread_mutex_lock(&g_qlock);
    while (g_head) { Ev *e = g_head; g_head = e->next; free(e->data); free(e->text); free(e); }
    g_tail = NULL;
    pthread_mutex_unlock(&g_qlock);
    pthread_mutex_unlock(&g_lock);
}

EXPORT int ReqModifyPassword(const char *oldPassword, const char *newPassword)
{
    KNTUserPasswordUpdateField u;
    pthread_mutex_lock(&g_lock);
    Account *a = g_cur;
    if (!a) { pthread_mutex_unlock(&g_lock); return 0; }
    memset(&u, 0, sizeof u);
    SCPY(u.subAccountID, a->id); SCPY(u.oldPassword, oldPassword); SCPY(u.newPassword, newPassword);
    if (!oldPassword || strcmp(oldPassword, a->password) != 0)
        emit(EV_MODIFY_PWD, &u, sizeof u, 9, "原密码错误", ++g_reqId);
    else {
        SCPY(a->password, newPassword ? newPassword : "");
        emit(EV_MODIFY_PWD, &u, sizeof u, 0, "密码修改成功", ++g_reqId);
    }
    pthread_mutex_unlock(&g_lock);
    return 1;
}

EXPORT int ReqOrderInsert(const char *instrumentID, char direction, char offsetFlag, char hedgeFlag,
                          int volume, char priceType, double price, int overTick, int *requestID)
{
    pthread_mutex_lock(&g_lock);
    if (!g_cur) {
        if (requestID) *requestID = -1;
        pthread_mutex_unlock(&g_lock);
        return 0;
    }
    order_insert(g_cur, instrumentID, direction, offsetFlag, hedgeFlag, volume, priceType, price, overTick, requestID);
    pthread_mutex_unlock(&g_lock);
    return 1;
}

EXPORT int GetMaxInsertOrderVolume(const char *instrumentID, char priceType)
{
    (void)instrumentID;
    return priceType == PT_ANY || priceType == PT_MARKET ? MAX_MARKET_ORDER_VOLUME : MAX_LIMIT_ORDER_VOLUME;
}

EXPORT int ReqCancelOrderAction(int orderIndex)
{
    KNTCancelOrderRespField c;
    Order *o = NULL;
    pthread_mutex_lock(&g_lock);
    Account *a = g_cur;
    if (!a) { pthread_mutex_unlock(&g_lock); return 0; }
    for (int i = 0; i < a->norders; i++)
        if (a->orders[i].f.orderIndex == orderIndex) o = &a->orders[i];
    memset(&c, 0, sizeof c);
    SCPY(c.subAccountID, a->id); c.orderIndex = orderIndex;
    if (!o) emit(EV_RSP_ORDER_ACTION, &c, sizeof c, 25, "撤单找不到对应委托", ++g_reqId);
    else if (!order_live(o)) emit(EV_RSP_ORDER_ACTION, &c, sizeof c, 26, "委托已成交或已撤销，不能撤单", o->f.requestID);
    else {
        emit(EV_RSP_ORDER_ACTION, &c, sizeof c, 0, "撤单成功", o->f.requestID);
        order_cancel(a, o);
    }
    pthread_mutex_unlock(&g_lock);
    return 1;
}

EXPORT int CancelAllOrder(void)
{
    pthread_mutex_lock(&g_lock);
    if (!g_cur) { pthread_mutex_unlock(&g_lock); return 0; }
    cancel_all(g_cur);
    pthread_mutex_unlock(&g_lock);
    return 1;
}

EXPORT int ClearPosition(char priceType, int overTick)
{
    pthread_mutex_lock(&g_lock);
    Account *a = g_cur;
    if (!a) { pthread_mutex_unlock(&g_lock); return 0; }
    for (int i = 0; i < a->npos; i++) close_position(a, &a->pos[i], priceType, overTick);
    pthread_mutex_unlock(&g_lock);
    return 1;
}

EXPORT int ClearAllPosition(char priceType, int overTick)
{
    pthread_mutex_lock(&g_lock);
    Account *a = g_cur;
    if (!a) { pthread_mutex_unlock(&g_lock); return 0; }
    cancel_all(a);
    for (int i = 0; i < a->npos; i++) close_position(a, &a->pos[i], priceType, overTick);
    pthread_mutex_unlock(&g_lock);
    return 1;
}

/* direction is the held position's direction; hedgeFlag picks the position */
static Position *held(Account *a, const char *id, char direction, char hedge)
{
    int ins = ins_find(id);
    Position *p = ins >= 0 ? pos_get(a, ins, direction == D_BUY ? SIDE_LONG : SIDE_SHORT, hedge, 0) : NULL;
    return p && p->yd + p->td > 0 ? p : NULL;
}

EXPORT int BankHandPosition(const char *instrumentID, char direction, char hedgeFlag, char priceType, int overTick)
{
    pthread_mutex_lock(&g_lock);
    Account *a = g_cur;
    Position *p = a ? held(a, instrumentID, direction, hedgeFlag) : NULL;
    int vol = p ? p->yd - p->ydFrozen + p->td - p->tdFrozen : 0;
    if (vol <= 0) { pthread_mutex_unlock(&g_lock); return 0; }
    char rev = direction == D_BUY ? D_SELL : D_BUY;
    close_position(a, p, priceType, overTick);
    order_insert(a, instrumentID, rev, OF_OPEN, hedgeFlag, vol, priceType, 0, rev == D_BUY ? overTick : -overTick, NULL);
    pthread_mutex_unlock(&g_lock);
    return 1;
}

EXPORT int LockPosition(const char *instrumentID, char direction, char hedgeFlag, char priceType, int overTick)
{
    pthread_mutex_lock(&g_lock);
    Account *a = g_cur;
    Position *p = a ? held(a, instrumentID, direction, hedgeFlag) : NULL;
    if (!p) { pthread_mutex_unlock(&g_lock); return 0; }
    char rev = direction == D_BUY ? D_SELL : D_BUY;
    order_insert(a, instrumentID, rev, OF_OPEN, hedgeFlag, p->yd + p->td, priceType, 0, rev == D_BUY ? overTick : -overTick, NULL);
    pthread_mutex_unlock(&g_lock);
    return 1;
}

EXPORT int ReqQryAvailableOpenVolume(const char *instrumentID, char hedgeFlag)
{
    KNTAvailableOpenVolume v;
    KNTTradingAccountField fund;
    pthread_mutex_lock(&g_lock);
    Account *a = g_cur;
    if (!a) { pthread_mutex_unlock(&g_lock); return 0; }
    int ins = ins_find(instrumentID);
    memset(&v, 0, sizeof v);
    SCPY(v.instrumentID, instrumentID); v.hedgeFlag = hedgeFlag;
    if (ins < 0) emit(EV_RSP_AVAILABLE, &v, sizeof v, 16, "合约不存在", ++g_reqId);
    else {
        const Instrument *in = &g_ins[ins];
        double lot = ref_price(in) * in->mult * in->ratio + in->commission;
        fund_fill(a, &fund);
        v.buyOpenVolume = v.sellOpenVolume = lot > 0 && fund.available > 0 ? (int)floor(fund.available / lot) : 0;
        emit(EV_RSP_AVAILABLE, &v, sizeof v, 0, "", ++g_reqId);
    }
    pthread_mutex_unlock(&g_lock);
    return 1;
}

EXPORT int ReqQrySubAccountFund(void)
{
    KNTTradingAccountField f;
    pthread_mutex_lock(&g_lock);
    if (!g_cur) { pthread_mutex_unlock(&g_lock); return 0; }
    fund_fill(g_cur, &f);
    emit(EV_RSP_FUND, &f, sizeof f, 0, NULL, 0);
    pthread_mutex_unlock(&g_lock);
    return 1;
}

/* the accounts hold CNY only, so the rate table is CNY to CNY */
EXPORT int ReqQryTradeRate(void)
{
    KNTExchangeRateField r;
    pthread_mutex_lock(&g_lock);
    if (!g_cur) { pthread_mutex_unlock(&g_lock); return 0; }
    memset(&r, 0, sizeof r);
    SCPY(r.fromCurrencyID, "CNY"); SCPY(r.toCurrencyID, "CNY"); r.exchangeRate = 1.0;
    emit(EV_RSP_RATE, &r, sizeof r, 0, "", 0);
    pthread_mutex_unlock(&g_lock);
    return 1;
}

EXPORT int ReqQryConfirmSettlementInfo(void)
{
    KNTQryConfirmSettlementInfoRespField q;
    pthread_mutex_lock(&g_lock);
    Account *a = g_cur;
    if (!a) { pthread_mutex_unlock(&g_lock); return 0; }
    memset(&q, 0, sizeof q);
    q.isConfirm = a->confirmed ? '1' : '0';
    SCPY(q.confirmDay, a->confirmDay); SCPY(q.subAccountID, a->id);
    emit(EV_QRY_CONFIRM, &q, sizeof q, 0, "", 0);
    pthread_mutex_unlock(&g_lock);
    return 1;
}

EXPORT int ReqConfirmSettlementInfo(void)
{
    KNTConfirmSettlementInfoRespField c;
    pthread_mutex_lock(&g_lock);
    Account *a = g_cur;
    if (!a) { pthread_mutex_unlock(&g_lock); return 0; }
    a->confirmed = 1;
    SCPY(a->confirmDay, g_tradeDay);
    memset(&c, 0, sizeof c);
    SCPY(c.confirmDay, a->confirmDay); SCPY(c.subAccountID, a->id);
    emit(EV_CONFIRM, &c, sizeof c, 0, "结算单确认成功", 0);
    pthread_mutex_unlock(&g_lock);
    return 1;
}

typedef struct { char *s; size_t len, cap; } Buf;

static void bprintf(Buf *b, const char *fmt, ...)
{
    va_list ap;
    for (;;) {
        va_start(ap, fmt);
        int n = vsnprintf(b->s + b->len, b->cap - b->len, fmt, ap);
        va_end(ap);
        if (n >= 0 && (size_t)n < b->cap - b->len) { b->len += n; return; }
        b->cap = b->cap * 2 + (n > 0 ? (size_t)n : 256);
        b->s = realloc(b->s, b->cap);
    }
}

static const char *dir_name(char d) { return d == D_BUY ? "买" : "卖"; }
static const char *off_name(char o)
{
    return o == OF_OPEN ? "开" : o == OF_CLOSETODAY ? "平今" : o == OF_CLOSEYESTERDAY ? "平昨" : "平";
}

/* the statement of the current trading day, built from the account's state */
static char *settlement_text(const Account *a)
{
    KNTTradingAccountField f;
    Buf b = { malloc(1024), 0, 1024 };
    fund_fill(a, &f);
    bprintf(&b, "结算单\r\n交易日期: %s    账户: %s    户名: %s    币种: CNY\r\n", g_tradeDay, a->id, a->name);
    bprintf(&b, "----------------------------------------------------------------\r\n资金状况\r\n");
    bprintf(&b, "上日结存: %.2f    平仓盈亏: %.2f    持仓盯市盈亏: %.2f    手续费: %.2f\r\n",
            f.preBalance, f.closeProfit, f.positionProfit, f.commission);
    bprintf(&b, "当日权益: %.2f    保证金占用: %.2f    可用资金: %.2f    风险度: %.2f%%\r\n",
            f.totayDynamicFund, f.currMargin, f.available, f.riskRate);
    bprintf(&b, "----------------------------------------------------------------\r\n成交记录\r\n");
    bprintf(&b, "%-10s %-8s %-10s %-4s %-4s %12s %6s %10s\r\n", "成交日期", "成交编号", "合约", "买卖", "开平", "成交价", "手数", "手续费");
    for (int i = 0; i < a->ntrades; i++) {
        const KNTTradeField *t = &a->trades[i];
        bprintf(&b, "%-10s %-8s %-10s %-4s %-4s %12.2f %6d %10.2f\r\n", t->tradeDate, t->tradeID, t->instrumentID,
                dir_name(t->direction), off_name(t->offsetFlag), t->price, t->volume, t->commission);
    }
    bprintf(&b, "共 %d 笔\r\n", a->ntrades);
    bprintf(&b, "----------------------------------------------------------------\r\n持仓汇总\r\n");
    bprintf(&b, "%-10s %-4s %6s %6s %12s %12s %12s\r\n", "合约", "多空", "昨仓", "今仓", "持仓均价", "保证金", "盯市盈亏");
    for (int i = 0; i < a->npos; i++) {
        KNTPositionTotalField p;
        if (a->pos[i].yd + a->pos[i].td == 0) continue;
        pos_fill(a, &a->pos[i], &p);
        bprintf(&b, "%-10s %-4s %6d %6d %12.2f %12.2f %12.2f\r\n", p.instrumentID, p.side == SIDE_LONG ? "多" : "空",
                p.ydPosition, p.tdPosition, p.avgPrice, p.useMargin, p.positionProfit);
    }
    return b.s;
}

EXPORT int ReqQrySettlementInfo(const char *queryDate)
{
    KNTQrySettlementInfoRespField s;
    char day[16]; size_t k = 0;
    pthread_mutex_lock(&g_lock);
    Account *a = g_cur;
    if (!a) { pthread_mutex_unlock(&g_lock); return 0; }
    for (const char *p = queryDate ? queryDate : ""; *p && k < sizeof day - 1; p++)
        if (isdigit((unsigned char)*p)) day[k++] = *p;
    day[k] = 0;
    if (k && strcmp(day, g_tradeDay) != 0) {
        emit(EV_SETTLEMENT, NULL, 0, 41, "该日无结算单", 0);
    } else {
        char *text = settlement_text(a);
        int slot = g_ncontent++ % 16;
        free(g_contents[slot]); /* the client reads the text after the callback; keep the last few */
        g_contents[slot] = text;
        memset(&s, 0, sizeof s);
        SCPY(s.tradingDay, g_tradeDay); SCPY(s.subAccountID, a->id);
        s.sequenceNo = 1; s.content = text; s.contentLength = (int)strlen(text);
        emit(EV_SETTLEMENT, &s, sizeof s, 0, "", 0);
    }
    pthread_mutex_unlock(&g_lock);
    return 1;
}

/* a quote from the client's market feed: resting orders that the last price crosses fill at
 * their limit price, and the current account's holdings in the instrument are re-marked */
EXPORT int PushDepthMarketData(const KNDtSrvMarketDataField *md)
{
    if (!md) return 0;
    pthread_mutex_lock(&g_lock);
    if (!g_loaded) load_data();
    char id[32];
    SCPY(id, md->szInstrumentID);
    int ins = ins_find(id);
    if (ins < 0 || md->nLastPrice <= 0) { pthread_mutex_unlock(&g_lock); return ins >= 0; }
    Instrument *in = &g_ins[ins];
    int moved = in->last != md->nLastPrice;
    in->last = md->nLastPrice;
    in->bid1 = md->BidPrice1 > 0 && md->BidPrice1 < 1e300 ? md->BidPrice1 : 0;
    in->ask1 = md->AskPrice1 > 0 && md->AskPrice1 < 1e300 ? md->AskPrice1 : 0;
    if (md->UpperLimitPrice > 0 && md->UpperLimitPrice < 1e300 && md->LowerLimitPrice >= 0 && md->LowerLimitPrice < md->UpperLimitPrice) {
        in->upper = md->UpperLimitPrice;
        in->lower = md->LowerLimitPrice;
    }
    for (int k = 0; k < g_nacc; k++) {
        Account *a = &g_acc[k];
        int filled = 0, held = 0;
        for (int i = 0; i < a->norders; i++) {
            Order *o = &a->orders[i];
            if (o->ins == ins && order_live(o) && crosses(o, in->last)) { fill_order(a, o, o->f.limitPrice, 0); filled = 1; }
        }
        if ((!moved && !filled) || !is_current(a)) continue;
        for (int i = 0; i < a->npos; i++)
            if (a->pos[i].ins == ins && (filled || a->pos[i].yd + a->pos[i].td > 0)) { emit_pos(a, &a->pos[i]); held = 1; }
        if (held || filled) emit_fund(a);
    }
    pthread_mutex_unlock(&g_lock);
    return 1;
}
