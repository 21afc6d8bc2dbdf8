/*
 * Stand-in for the VelneDor ad SDK's native iOS library, the "__Internal" functions that
 * src/VelneDor/Platforms/iOS/Externs.cs binds. Built with gcc into libtxad.so beside the game and found
 * through the resolver in stubs/VelneDor.
 *
 * Ads load at once: with the environment variable TXAD_NO_FILL=1 (read at each load) a load fails with
 * code 3 "no fill", else the ad is ready and its loaded callback runs. Show on a ready ad prints one line
 * to stdout ("[ad] rewarded video shown", "[ad] interstitial shown", "[ad] mix full screen shown",
 * "[ad] mixview shown", "[ad] banner shown"), then reports shown, for the full-screen kinds video start,
 * video end, the reward (rewarded video: "coin" x1) and closed; a full-screen ad must then load again.
 * Hide of a shown mixview / banner prints "[ad] mixview hidden" / "[ad] banner hidden" and keeps it loaded.
 * Callbacks run synchronously on the calling thread. Line items, ad units, load modes and the other
 * records are plain malloc'd structs read through their getters. Functions returning a C# `string` hand
 * back malloc'd copies, which the .NET marshaller frees; C# bools are 4-byte ints.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

typedef void (*cb_t)(void *client);
typedef void (*fail_cb_t)(void *client, int errorCode, const char *errorMessage);
typedef void (*reward_cb_t)(void *client, const char *rewardType, int rewardAmount);
typedef int (*filter_cb_t)(void *client, void *lineItem);
typedef int (*global_filter_cb_t)(void *lineItem);
typedef void (*track_cb_t)(void *trackerClient, void *info);
typedef void (*att_cb_t)(int status);

/* AdType values, as VelneDor.Api.AdType */
enum { KIND_BANNER = 1, KIND_INTERSTITIAL = 2, KIND_REWARDED = 3, KIND_MIXVIEW = 4, KIND_MIXFULLSCREEN = 5 };
#define NETWORK_MOCK 1 /* VelneDor.Api.Network.Mock */
#define NO_FILL_CODE 3
#define FILTERED_CODE 4
#define AD_MAGIC 0x54584144

static char *dup_str(const char *s) { return strdup(s ? s : ""); }

/* ---- plain records ---- */
typedef struct { char *type; int amount; } RewardItem;
typedef struct { char *id; int priority; char *channel; char *condition; } Segment;
typedef struct { int cacheCount, parallelCount, minErrorTime, maxErrorTime, minFreezeTime, maxFreezeTime; float delayFactor; } AutoLoadConfig;
typedef struct { int id; int parallelCount; int useWaterfallCacheFirst; AutoLoadConfig *autoLoadConfig; } LoadMode;
typedef struct AdUnit AdUnit;
typedef struct {
    char *mediationVersion, *name;
    int adType, network, priority;
    float ecpm;
    int requestTimeOut, headerBidding, headerBiddingTimeOut;
    char *serverExtras, *networkAdUnitId;
    AdUnit *adUnit;
} LineItem;
typedef struct { int count; LineItem **items; } LineItemArray;
struct AdUnit {
    char *name, *id;
    int adType;
    LoadMode *loadMode;
    int bannerAdSize, bannerRefreshInterval;
    RewardItem *rewardItem;
    Segment *segment;
    LineItemArray lineItems;
};
typedef struct { int count; void *configs[32]; } NetworkConfigs;
typedef struct { char *layout; unsigned areas; } NativeAdLayout;
typedef struct {
    LineItem *lineItem;
    char *title, *subTitle, *body, *advertiser, *callToAction, *iconUrl, *imageUrl, *clickUrl, *videoUrl, *rating, *store, *price;
    int isApp, contentType, renderType, adMode, videoDuration;
} AdContentInfo;
typedef struct { LineItem *lineItem; AdContentInfo *adContentInfo; } TrackerInfo;
typedef struct { AdUnit *adUnit; AdContentInfo *adContentInfo; } AdUnitInfo;
typedef struct { void *client; track_cb_t callbacks[24]; } Tracker;

/* ---- ads ---- */
typedef struct {
    int magic, kind;
    void *client;
    char *adUnitId, *sceneId;
    cb_t loaded, shown, clicked, closed, videoStarted, videoCompleted, rewardFailed;
    fail_cb_t failed;
    reward_cb_t rewarded;
    filter_cb_t filter;
    int ready, visible, muted, destroyed, released, busy;
    int position, x, y, adSize;
    float width, height;
    NativeAdLayout *layout;
    NetworkConfigs *networkConfigs;
    LineItem *lineItem;
    RewardItem *rewardItem;
} Ad;

/* ---- global state ---- */
static char *g_appId;
static int g_gdprConsent, g_logEnable, g_testMode, g_networkDebugMode, g_networkTestMode, g_pauseOnBackground;
static char *g_testServer;
static NetworkConfigs *g_networkConfigs;
static Segment *g_segment;
static global_filter_cb_t g_lineItemFilter;

static RewardItem *new_reward_item(const char *type, int amount)
{
    RewardItem *r = calloc(1, sizeof *r);
    r->type = dup_str(type);
    r->amount = amount;
    return r;
}

static Segment *new_segment(void)
{
    Segment *s = calloc(1, sizeof *s);
    s->id = dup_str("default");
    s->channel = dup_str("");
    s->condition = dup_str("");
    return s;
}

/* One line item and its ad unit for each ad: the waterfall of the stand-in has a single entry. */
static LineItem *new_line_item(int kind, const char *adUnitId)
{
    LineItem *li = calloc(1, sizeof *li);
    AdUnit *unit = calloc(1, sizeof *unit);
    LoadMode *mode = calloc(1, sizeof *mode);
    AutoLoadConfig *autoLoad = calloc(1, sizeof *autoLoad);
    char extras[512];

    li->mediationVersion = dup_str("1.0.0");
    li->name = dup_str(adUnitId);
    li->adType = kind;
    li->network = NETWORK_MOCK;
    li->priority = 1;
    li->ecpm = 1.0f;
    li->requestTimeOut = 10;
    li->headerBidding = 0;
    li->headerBiddingTimeOut = 0;
    snprintf(extras, sizeof extras, "{\"adUnitId\":\"%s\"}", adUnitId ? adUnitId : "");
    li->serverExtras = dup_str(extras);
    li->networkAdUnitId = dup_str(adUnitId);
    li->adUnit = unit;

    autoLoad->cacheCount = 1;
    autoLoad->parallelCount = 1;
    autoLoad->minErrorTime = 5;
    autoLoad->maxErrorTime = 60;
    autoLoad->minFreezeTime = 5;
    autoLoad->maxFreezeTime = 60;
    autoLoad->delayFactor = 2.0f;
    mode->id = 1; /* serial */
    mode->parallelCount = 1;
    mode->useWaterfallCacheFirst = 0;
    mode->autoLoadConfig = autoLoad;

    unit->name = dup_str(adUnitId);
    unit->id = dup_str(adUnitId);
    unit->adType = kind;
    unit->loadMode = mode;
    unit->bannerAdSize = 0;
    unit->bannerRefreshInterval = kind == KIND_BANNER || kind == KIND_MIXVIEW ? 30 : 0;
    unit->rewardItem = kind == KIND_REWARDED ? new_reward_item("coin", 1) : NULL;
    unit->segment = new_segment();
    unit->lineItems.count = 1;
    unit->lineItems.items = malloc(sizeof(LineItem *));
    unit->lineItems.items[0] = li;
    return li;
}

static void *create_ad(int kind, void *client, const char *adUnitId)
{
    Ad *ad = calloc(1, sizeof *ad);
    ad->magic = AD_MAGIC;
    ad->kind = kind;
    ad->client = client;
    ad->adUnitId = dup_str(adUnitId);
    ad->lineItem = new_line_item(kind, adUnitId);
    ad->rewardItem = ad->lineItem->adUnit->rewardItem;
    return ad;
}

/* An ad is freed once released and no call of this library is still working on it. The line item
   records stay, since C# LineItem readers may still hold them. */
static void unbusy(Ad *ad)
{
    ad->busy--;
    if (ad->released && ad->busy <= 0) {
        free(ad->adUnitId);
        free(ad->sceneId);
        ad->magic = 0;
        free(ad);
    }
}

static int alive(Ad *ad) { return ad && ad->magic == AD_MAGIC && !ad->destroyed; }

static void call(Ad *ad, cb_t cb) { if (alive(ad) && cb) cb(ad->client); }

static void load_ad(Ad *ad)
{
    const char *noFill;
    if (!alive(ad)) return;
    ad->busy++;
    noFill = getenv("TXAD_NO_FILL");
    if (noFill && strcmp(noFill, "1") == 0) {
        ad->ready = 0;
        if (ad->failed) ad->failed(ad->client, NO_FILL_CODE, "no fill");
    } else if ((ad->filter && !ad->filter(ad->client, ad->lineItem))
               || (g_lineItemFilter && !g_lineItemFilter(ad->lineItem))) {
        ad->ready = 0;
        if (alive(ad) && ad->failed) ad->failed(ad->client, FILTERED_CODE, "no line item passed the filter");
    } else {
        ad->ready = 1;
        if (alive(ad) && ad->loaded) ad->loaded(ad->client);
    }
    unbusy(ad);
}

static void set_scene(Ad *ad, const char *sceneId)
{
    if (!alive(ad)) return;
    free(ad->sceneId);
    ad->sceneId = sceneId ? dup_str(sceneId) : NULL;
}

/* Interstitial, rewarded video, mix full screen: shown, video, reward, closed; then not ready. */
static void show_full_screen(Ad *ad, const char *sceneId, const char *line)
{
    if (!alive(ad) || !ad->ready) return;
    set_scene(ad, sceneId);
    ad->ready = 0;
    ad->busy++;
    printf("%s\n", line);
    fflush(stdout);
    call(ad, ad->shown);
    if (ad->kind != KIND_MIXFULLSCREEN) {
        call(ad, ad->videoStarted);
        call(ad, ad->videoCompleted);
    }
    if (ad->kind == KIND_REWARDED && alive(ad) && ad->rewarded)
        ad->rewarded(ad->client, ad->rewardItem ? ad->rewardItem->type : "coin", ad->rewardItem ? ad->rewardItem->amount : 1);
    call(ad, ad->closed);
    unbusy(ad);
}

/* Banner, mixview: stays loaded while shown and after it is hidden; showing a shown view does nothing. */
static void show_view(Ad *ad, const char *sceneId, const char *line)
{
    if (!alive(ad) || !ad->ready || ad->visible) return;
    set_scene(ad, sceneId);
    ad->visible = 1;
    ad->busy++;
    printf("%s\n", line);
    fflush(stdout);
    call(ad, ad->shown);
    unbusy(ad);
}

static void hide_view(Ad *ad, const char *line)
{
    if (!alive(ad) || !ad->visible) return;
    ad->visible = 0;
    printf("%s\n", line);
    fflush(stdout);
}

static void destroy_ad(Ad *ad)
{
    if (!alive(ad)) return;
    ad->destroyed = 1;
    ad->ready = 0;
    ad->visible = 0;
}

static void *ready_line_item(Ad *ad) { return alive(ad) && ad->ready ? ad->lineItem : NULL; }

static void set_network_configs(Ad *ad, void *configs) { if (alive(ad)) ad->networkConfigs = configs; }

/* ================= DorneZo ================= */
void TXADRelease(void *obj)
{
    Ad *ad = obj;
    if (!ad || ad->magic != AD_MAGIC) return;
    ad->released = 1;
    ad->busy++;
    unbusy(ad);
}

void TXADInit(const char *appId) { free(g_appId); g_appId = dup_str(appId); }
void TXADSetGdprConsent(int consent) { g_gdprConsent = consent; }
void TXADSetLogEnable(int enable) { g_logEnable = enable; }
void TXADSetTestMode(int testMode) { g_testMode = testMode; }
void TXADSetTestServer(const char *testServer) { free(g_testServer); g_testServer = dup_str(testServer); }
void TXADSetGlobalNetworkDebugMode(int debugMode) { g_networkDebugMode = debugMode; }
void TXADSetNetworkDebugMode(int network, int debugMode) { if (network == NETWORK_MOCK) g_networkDebugMode = debugMode; }
void TXADSetGlobalNetworkTestMode(int testMode) { g_networkTestMode = testMode; }
void TXADSetNetworkTestMode(int network, int testMode) { if (network == NETWORK_MOCK) g_networkTestMode = testMode; }
void TXADSetiOSAppPauseOnBackground(int pause) { g_pauseOnBackground = pause; }
void TXADSetGlobalNetworkConfigs(void *networkConfigs) { g_networkConfigs = networkConfigs; }
void TXADSetSegment(void *segment) { g_segment = segment; }
void TXADSetLineItemFilterCallback(global_filter_cb_t cb) { g_lineItemFilter = cb; }

char *TXADGetUid(void)
{
    char uid[128];
    snprintf(uid, sizeof uid, "uid-%s", g_appId ? g_appId : "none");
    return dup_str(uid);
}

/* ================= Tracker ================= */
void *TXADCreateTracker(void *trackerClient)
{
    Tracker *t = calloc(1, sizeof *t);
    t->client = trackerClient;
    return t;
}

void TXADSetTrackerCallbacks(void *tracker,
    track_cb_t c0, track_cb_t c1, track_cb_t c2, track_cb_t c3, track_cb_t c4, track_cb_t c5,
    track_cb_t c6, track_cb_t c7, track_cb_t c8, track_cb_t c9, track_cb_t c10, track_cb_t c11,
    track_cb_t c12, track_cb_t c13, track_cb_t c14, track_cb_t c15, track_cb_t c16, track_cb_t c17,
    track_cb_t c18, track_cb_t c19, track_cb_t c20, track_cb_t c21, track_cb_t c22, track_cb_t c23)
{
    Tracker *t = tracker;
    track_cb_t all[24] = { c0, c1, c2, c3, c4, c5, c6, c7, c8, c9, c10, c11,
                           c12, c13, c14, c15, c16, c17, c18, c19, c20, c21, c22, c23 };
    if (t) memcpy(t->callbacks, all, sizeof all);
}

void *TXADGetTrackerInfoLineItem(void *info) { return info ? ((TrackerInfo *)info)->lineItem : NULL; }
void *TXADGetTrackerInfoAdContentInfo(void *info) { return info ? ((TrackerInfo *)info)->adContentInfo : NULL; }
void *TXADGetAdUnitInfoAdUnit(void *info) { return info ? ((AdUnitInfo *)info)->adUnit : NULL; }
void *TXADGetAdUnitInfoAdContentInfo(void *info) { return info ? ((AdUnitInfo *)info)->adContentInfo : NULL; }

#define CI(p) ((AdContentInfo *)(p))
void *TXADGetAdContentInfoLineItem(void *c) { return c ? CI(c)->lineItem : NULL; }
char *TXADGetAdContentInfoTitle(void *c) { return dup_str(c ? CI(c)->title : NULL); }
char *TXADGetAdContentInfoSubTitle(void *c) { return dup_str(c ? CI(c)->subTitle : NULL); }
char *TXADGetAdContentInfoBody(void *c) { return dup_str(c ? CI(c)->body : NULL); }
char *TXADGetAdContentInfoAdvertiser(void *c) { return dup_str(c ? CI(c)->advertiser : NULL); }
char *TXADGetAdContentInfoCallToAction(void *c) { return dup_str(c ? CI(c)->callToAction : NULL); }
int TXADGetAdContentInfoIsApp(void *c) { return c ? CI(c)->isApp : 0; }
int TXADGetAdContentInfoContentType(void *c) { return c ? CI(c)->contentType : 0; }
int TXADGetAdContentInfoRenderType(void *c) { return c ? CI(c)->renderType : 0; }
int TXADGetAdContentInfoAdMode(void *c) { return c ? CI(c)->adMode : 0; }
char *TXADGetAdContentInfoIconUrl(void *c) { return dup_str(c ? CI(c)->iconUrl : NULL); }
char *TXADGetAdContentInfoImageUrl(void *c) { return dup_str(c ? CI(c)->imageUrl : NULL); }
char *TXADGetAdContentInfoClickUrl(void *c) { return dup_str(c ? CI(c)->clickUrl : NULL); }
char *TXADGetAdContentInfoVideoUrl(void *c) { return dup_str(c ? CI(c)->videoUrl : NULL); }
int TXADGetAdContentInfoVideoDuration(void *c) { return c ? CI(c)->videoDuration : 0; }
char *TXADGetAdContentInfoRating(void *c) { return dup_str(c ? CI(c)->rating : NULL); }
char *TXADGetAdContentInfoStore(void *c) { return dup_str(c ? CI(c)->store : NULL); }
char *TXADGetAdContentInfoPrice(void *c) { return dup_str(c ? CI(c)->price : NULL); }

/* ================= Banner ================= */
void *TXADCreateBannerAd(void *client, const char *adUnitId) { return create_ad(KIND_BANNER, client, adUnitId); }

void TXADSetBannerAdCallbacks(void *p, cb_t received, fail_cb_t failed, cb_t willPresent, cb_t didDismiss, cb_t willLeave)
{
    Ad *ad = p;
    if (!alive(ad)) return;
    ad->loaded = received; ad->failed = failed; ad->shown = willPresent; ad->closed = didDismiss; ad->clicked = willLeave;
}

void TXADSetBannerAdSize(void *p, int adSize) { Ad *ad = p; if (alive(ad)) ad->adSize = adSize; }
void TXADSetBannerAdExpressAdSize(void *p, float w, float h) { Ad *ad = p; if (alive(ad)) { ad->width = w; ad->height = h; } }
void TXADSetBannerAdMuted(void *p, int muted) { Ad *ad = p; if (alive(ad)) ad->muted = muted; }
void TXADSetBannerAdNetworkConfigs(void *p, void *configs) { set_network_configs(p, configs); }
void TXADSetBannerLineItemFilterCallback(void *p, filter_cb_t cb) { Ad *ad = p; if (alive(ad)) ad->filter = cb; }
void TXADLoadBannerAd(void *p) { load_ad(p); }
int TXADIsBannerAdReady(void *p) { Ad *ad = p; return alive(ad) && ad->ready; }
void *TXADGetBannerAdReadyLineItem(void *p) { return ready_line_item(p); }
void TXADShowBanner(void *p) { show_view(p, NULL, "[ad] banner shown"); }
void TXADHideBannerAd(void *p) { hide_view(p, "[ad] banner hidden"); }
void TXADSetBannerAdPosition(void *p, int position) { Ad *ad = p; if (alive(ad)) ad->position = position; }
void TXADSetBannerAdPositionWithPos(void *p, int x, int y) { Ad *ad = p; if (alive(ad)) { ad->position = -1; ad->x = x; ad->y = y; } }
void TXADDestroyBannerView(void *p) { destroy_ad(p); }

/* ================= Interstitial ================= */
void *TXADCreateInterstitialAd(void *client, const char *adUnitId) { return create_ad(KIND_INTERSTITIAL, client, adUnitId); }

void TXADSetInterstitialAdCallbacks(void *p, cb_t received, fail_cb_t failed, cb_t willPresent, cb_t willLeave,
    cb_t videoStart, cb_t videoComplete, cb_t didDismiss)
{
    Ad *ad = p;
    if (!alive(ad)) return;
    ad->loaded = received; ad->failed = failed; ad->shown = willPresent; ad->clicked = willLeave;
    ad->videoStarted = videoStart; ad->videoCompleted = videoComplete; ad->closed = didDismiss;
}

void TXADSetInterstitialAdExpressAdSize(void *p, float w, float h) { Ad *ad = p; if (alive(ad)) { ad->width = w; ad->height = h; } }
void TXADSetInterstitialAdMuted(void *p, int muted) { Ad *ad = p; if (alive(ad)) ad->muted = muted; }
void TXADSetInterstitialAdNetworkConfigs(void *p, void *configs) { set_network_configs(p, configs); }
void TXADSetInterstitialLineItemFilterCallback(void *p, filter_cb_t cb) { Ad *ad = p; if (alive(ad)) ad->filter = cb; }
void TXADLoadInterstitialAd(void *p) { load_ad(p); }
int TXADIsInterstitialAdReady(void *p) { Ad *ad = p; return alive(ad) && ad->ready; }
void *TXADGetInterstitialAdReadyLineItem(void *p) { return ready_line_item(p); }
void TXADShowInterstitialAd(void *p) { show_full_screen(p, NULL, "[ad] interstitial shown"); }
void TXADShowInterstitialAdWithSceneId(void *p, const char *sceneId) { show_full_screen(p, sceneId, "[ad] interstitial shown"); }
void TXADDestroyInterstitialAd(void *p) { destroy_ad(p); }

/* ================= Rewarded video ================= */
void *TXADCreateRewardedVideoAd(void *client, const char *adUnitId) { return create_ad(KIND_REWARDED, client, adUnitId); }

void TXADSetRewardedVideoAdCallbacks(void *p, cb_t received, cb_t didOpen, cb_t willLeave, cb_t didClose,
    fail_cb_t failed, cb_t didStart, cb_t didComplete, reward_cb_t didReward, cb_t didFailToReward)
{
    Ad *ad = p;
    if (!alive(ad)) return;
    ad->loaded = received; ad->shown = didOpen; ad->clicked = willLeave; ad->closed = didClose; ad->failed = failed;
    ad->videoStarted = didStart; ad->videoCompleted = didComplete; ad->rewarded = didReward; ad->rewardFailed = didFailToReward;
}

void TXADSetRewardedVideoAdMuted(void *p, int muted) { Ad *ad = p; if (alive(ad)) ad->muted = muted; }
void TXADSetRewardedVideoAdNetworkConfigs(void *p, void *configs) { set_network_configs(p, configs); }
void TXADSetRewardedVideoAdLineItemFilterCallback(void *p, filter_cb_t cb) { Ad *ad = p; if (alive(ad)) ad->filter = cb; }
void TXADLoadRewardedVideoAd(void *p) { load_ad(p); }
int TXADIsRewardedVideoAdReady(void *p) { Ad *ad = p; return alive(ad) && ad->ready; }
void *TXADGetRewardedVideoAdReadyLineItem(void *p) { return ready_line_item(p); }
void *TXADGetRewardedVideoAdRewardItem(void *p) { Ad *ad = p; return alive(ad) ? ad->rewardItem : NULL; }
void TXADShowRewardedVideoAd(void *p) { show_full_screen(p, NULL, "[ad] rewarded video shown"); }
void TXADShowRewardedVideoAdWithSceneId(void *p, const char *sceneId) { show_full_screen(p, sceneId, "[ad] rewarded video shown"); }
void TXADDestroyRewardedVideoAd(void *p) { destroy_ad(p); }
char *TXADGetRewardItemType(void *r) { return dup_str(r ? ((RewardItem *)r)->type : NULL); }
int TXADGetRewardItemAmount(void *r) { return r ? ((RewardItem *)r)->amount : 0; }

/* ================= MixView ================= */
void *TXADCreateMixViewAd(void *client, const char *adUnitId) { return create_ad(KIND_MIXVIEW, client, adUnitId); }

void TXADSetMixViewAdCallbacks(void *p, cb_t received, fail_cb_t failed, cb_t willPresent, cb_t didDismiss, cb_t willLeave)
{
    Ad *ad = p;
    if (!alive(ad)) return;
    ad->loaded = received; ad->failed = failed; ad->shown = willPresent; ad->closed = didDismiss; ad->clicked = willLeave;
}

void TXADSetMixViewAdBannerAdSize(void *p, int adSize) { Ad *ad = p; if (alive(ad)) ad->adSize = adSize; }
void TXADSetMixViewAdLayout(void *p, void *layout) { Ad *ad = p; if (alive(ad)) ad->layout = layout; }
void TXADSetMixViewAdExpressAdSize(void *p, float w, float h) { Ad *ad = p; if (alive(ad)) { ad->width = w; ad->height = h; } }
void TXADSetMixViewAdMuted(void *p, int muted) { Ad *ad = p; if (alive(ad)) ad->muted = muted; }
void TXADSetMixViewAdNetworkConfigs(void *p, void *configs) { set_network_configs(p, configs); }
void TXADSetMixViewAdLineItemFilterCallback(void *p, filter_cb_t cb) { Ad *ad = p; if (alive(ad)) ad->filter = cb; }
void TXADLoadMixViewAd(void *p) { load_ad(p); }
int TXADIsMixViewAdReady(void *p) { Ad *ad = p; return alive(ad) && ad->ready; }
void *TXADGetMixViewAdReadyLineItem(void *p) { return ready_line_item(p); }
void TXADShowMixView(void *p) { show_view(p, NULL, "[ad] mixview shown"); }
void TXADShowMixViewWithSceneId(void *p, const char *sceneId) { show_view(p, sceneId, "[ad] mixview shown"); }
void TXADHideMixViewAd(void *p) { hide_view(p, "[ad] mixview hidden"); }
void TXADSetMixViewAdPosition(void *p, int position) { Ad *ad = p; if (alive(ad)) ad->position = position; }
void TXADSetMixViewAdPositionWithPos(void *p, int x, int y) { Ad *ad = p; if (alive(ad)) { ad->position = -1; ad->x = x; ad->y = y; } }
void TXADSetMixViewAdPositionRelative(void *p, int position, int x, int y) { Ad *ad = p; if (alive(ad)) { ad->position = position; ad->x = x; ad->y = y; } }
void TXADDestroyMixViewAd(void *p) { destroy_ad(p); }

/* ================= Mix full screen ================= */
void *TXADCreateMixFullScreenAd(void *client, const char *adUnitId) { return create_ad(KIND_MIXFULLSCREEN, client, adUnitId); }

void TXADSetMixFullScreenAdCallbacks(void *p, cb_t received, fail_cb_t failed, cb_t willPresent, cb_t didDismiss, cb_t willLeave)
{
    Ad *ad = p;
    if (!alive(ad)) return;
    ad->loaded = received; ad->failed = failed; ad->shown = willPresent; ad->closed = didDismiss; ad->clicked = willLeave;
}

void TXADSetMixFullScreenAdBannerAdSize(void *p, int adSize) { Ad *ad = p; if (alive(ad)) ad->adSize = adSize; }
void TXADSetMixFullScreenAdLayout(void *p, void *layout) { Ad *ad = p; if (alive(ad)) ad->layout = layout; }
void TXADSetMixFullScreenAdExpressAdSize(void *p, float w, float h) { Ad *ad = p; if (alive(ad)) { ad->width = w; ad->height = h; } }
void TXADSetMixFullScreenAdMuted(void *p, int muted) { Ad *ad = p; if (alive(ad)) ad->muted = muted; }
void TXADSetMixFullScreenAdNetworkConfigs(void *p, void *configs) { set_network_configs(p, configs); }
void TXADSetMixFullScreenAdLineItemFilterCallback(void *p, filter_cb_t cb) { Ad *ad = p; if (alive(ad)) ad->filter = cb; }
void TXADLoadMixFullScreenAd(void *p) { load_ad(p); }
int TXADIsMixFullScreenAdReady(void *p) { Ad *ad = p; return alive(ad) && ad->ready; }
void *TXADGetMixFullScreenAdReadyLineItem(void *p) { return ready_line_item(p); }
void TXADShowMixFullScreenAd(void *p) { show_full_screen(p, NULL, "[ad] mix full screen shown"); }
void TXADShowMixFullScreenAdWithSceneId(void *p, const char *sceneId) { show_full_screen(p, sceneId, "[ad] mix full screen shown"); }
void TXADDestroyMixFullScreenAd(void *p) { destroy_ad(p); }

/* ================= Native layout ================= */
void *TXADCreateNativeAdLayout(const char *layout)
{
    NativeAdLayout *l = calloc(1, sizeof *l);
    l->layout = dup_str(layout);
    return l;
}

static void add_area(void *layout, int bit) { if (layout) ((NativeAdLayout *)layout)->areas |= 1u << bit; }
void TXADAddInteractiveAreaTitle(void *l) { add_area(l, 0); }
void TXADAddInteractiveAreaSubTitle(void *l) { add_area(l, 1); }
void TXADAddInteractiveAreaBody(void *l) { add_area(l, 2); }
void TXADAddInteractiveAreaAdvertiser(void *l) { add_area(l, 3); }
void TXADAddInteractiveAreaCallToAction(void *l) { add_area(l, 4); }
void TXADAddInteractiveAreaIcon(void *l) { add_area(l, 5); }
void TXADAddInteractiveAreaMediaView(void *l) { add_area(l, 6); }
void TXADAddInteractiveAreaAdChoices(void *l) { add_area(l, 7); }
void TXADAddInteractiveAreaRatingView(void *l) { add_area(l, 8); }
void TXADAddInteractiveAreaRatingLabel(void *l) { add_area(l, 9); }
void TXADAddInteractiveAreaPrice(void *l) { add_area(l, 10); }
void TXADAddInteractiveAreaStore(void *l) { add_area(l, 11); }
void TXADAddInteractiveAreaRootView(void *l) { add_area(l, 12); }

/* ================= NetworkConfigs ================= */
void *TXADCreateNetworkConfigs(void) { return calloc(1, sizeof(NetworkConfigs)); }

void TXADAddNetworkConfig(void *configs, void *config)
{
    NetworkConfigs *c = configs;
    if (c && config && c->count < 32) c->configs[c->count++] = config;
}

/* ================= Segment ================= */
void *TXADCreateSegment(void) { return new_segment(); }
char *TXADGetSegmentId(void *s) { return dup_str(s ? ((Segment *)s)->id : NULL); }
int TXADGetSegmentPriority(void *s) { return s ? ((Segment *)s)->priority : 0; }

void TXADSetSegmentChannel(void *s, const char *channel)
{
    if (!s) return;
    free(((Segment *)s)->channel);
    ((Segment *)s)->channel = dup_str(channel);
}

char *TXADGetSegmentChannel(void *s) { return dup_str(s ? ((Segment *)s)->channel : NULL); }
char *TXADGetSegmentCondition(void *s) { return dup_str(s ? ((Segment *)s)->condition : NULL); }

/* ================= LineItem ================= */
#define LI(p) ((LineItem *)(p))
char *TXADGetLineItemMediationVersion(void *p) { return dup_str(p ? LI(p)->mediationVersion : NULL); }
char *TXADGetLineItemName(void *p) { return dup_str(p ? LI(p)->name : NULL); }
int TXADGetLineItemAdType(void *p) { return p ? LI(p)->adType : 0; }
int TXADGetLineItemNetwork(void *p) { return p ? LI(p)->network : 0; }
int TXADGetLineItemPriority(void *p) { return p ? LI(p)->priority : 0; }
float TXADGetLineItemEcpm(void *p) { return p ? LI(p)->ecpm : 0.0f; }
int TXADGetLineItemRequestTimeOut(void *p) { return p ? LI(p)->requestTimeOut : 0; }
int TXADGetLineItemIsHeaderBidding(void *p) { return p ? LI(p)->headerBidding : 0; }
int TXADGetLineItemHeaderBiddingTimeOut(void *p) { return p ? LI(p)->headerBiddingTimeOut : 0; }
char *TXADGetLineItemServerExtras(void *p) { return dup_str(p ? LI(p)->serverExtras : "{}"); }
char *TXADGetLineItemNetworkAdUnitId(void *p) { return dup_str(p ? LI(p)->networkAdUnitId : NULL); }
void *TXADGetLineItemAdUnit(void *p) { return p ? LI(p)->adUnit : NULL; }

/* ================= AdUnit ================= */
#define AU(p) ((AdUnit *)(p))
char *TXADGetAdUnitName(void *p) { return dup_str(p ? AU(p)->name : NULL); }
char *TXADGetAdUnitId(void *p) { return dup_str(p ? AU(p)->id : NULL); }
int TXADGetAdUnitAdType(void *p) { return p ? AU(p)->adType : 0; }
void *TXADGetAdUnitLoadMode(void *p) { return p ? AU(p)->loadMode : NULL; }
int TXADGetAdUnitBannerAdSize(void *p) { return p ? AU(p)->bannerAdSize : 0; }
int TXADGetAdUnitBannerRefreshInterval(void *p) { return p ? AU(p)->bannerRefreshInterval : 0; }
void *TXADGetAdUnitRewardItem(void *p) { return p ? AU(p)->rewardItem : NULL; }
void *TXADGetAdUnitSegment(void *p) { return p ? AU(p)->segment : NULL; }
void *TXADGetAdUnitLineItemArray(void *p) { return p ? &AU(p)->lineItems : NULL; }
int TXADGetAdUnitLineItemArrayCount(void *a) { return a ? ((LineItemArray *)a)->count : 0; }

void *TXADGetAdUnitLineItem(void *a, int index)
{
    LineItemArray *arr = a;
    return arr && index >= 0 && index < arr->count ? arr->items[index] : NULL;
}

/* ================= LoadMode ================= */
int TXADGetLoadModeId(void *p) { return p ? ((LoadMode *)p)->id : 0; }
int TXADGetLoadModeParallelCount(void *p) { return p ? ((LoadMode *)p)->parallelCount : 0; }
int TXADGetLoadModeIsUseWaterfallCacheFirst(void *p) { return p ? ((LoadMode *)p)->useWaterfallCacheFirst : 0; }
void *TXADGetLoadModeAutoLoadConfig(void *p) { return p ? ((LoadMode *)p)->autoLoadConfig : NULL; }

/* ================= AutoLoadConfig ================= */
#define AL(p) ((AutoLoadConfig *)(p))
int TXADGetAutoLoadConfigCacheCount(void *p) { return p ? AL(p)->cacheCount : 0; }
int TXADGetAutoLoadConfigParallelCount(void *p) { return p ? AL(p)->parallelCount : 0; }
int TXADGetAutoLoadConfigMinErrorTime(void *p) { return p ? AL(p)->minErrorTime : 0; }
int TXADGetAutoLoadConfigMaxErrorTime(void *p) { return p ? AL(p)->maxErrorTime : 0; }
int TXADGetAutoLoadConfigMinFreezeTime(void *p) { return p ? AL(p)->minFreezeTime : 0; }
int TXADGetAutoLoadConfigMaxFreezeTime(void *p) { return p ? AL(p)->maxFreezeTime : 0; }
float TXADGetAutoLoadConfigDelayFactor(void *p) { return p ? AL(p)->delayFactor : 0.0f; }

/* ================= Screen, ATT ================= */
int TXADScreen_IsPortrait(void) { return 1; }
int TXADScreen_IsTablet(void) { return 0; }

#define ATT_AUTHORIZED 3
int TXADTrackingAuthorizationStatus(void) { return ATT_AUTHORIZED; }
void TXADRequestTrackingAuthorization(att_cb_t cb) { if (cb) cb(ATT_AUTHORIZED); }
