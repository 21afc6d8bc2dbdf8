/*
 * Stand-in for the VelneDor ad SDK's native iOS library, the "__Internal" functions that
 * src/VelneDor/Platforms/iOS/Externs.cs binds and the clients call (an extern nobody calls has no function:
 * P/Invoke binds lazily). Built with gcc into libtxad.so beside the game and found through the resolver in
 * stubs/VelneDor.
 *
 * Ads load at once: with the environment variable TXAD_NO_FILL=1 (read at each load) a load fails with
 * code 3 "no fill", else the ad is ready and its loaded callback runs. Show on a ready ad prints one line
 * to stdout ("[ad] rewarded video shown", "[ad] interstitial shown", "[ad] mix full screen shown",
 * "[ad] mixview shown"), then reports shown, for the full-screen kinds video start, video end, the reward
 * (rewarded video: "coin" x1) and closed; a full-screen ad must then load again. With TXAD_SKIP=1 (read at
 * each show) the viewer closes a rewarded video early: shown, video start, reward failed, closed.
 * Hide of a shown mixview prints "[ad] mixview hidden" and keeps it loaded. Callbacks run synchronously on
 * the calling thread. Line items, ad units, load modes, segments and reward items are plain records read
 * through their getters, never freed (C# readers may keep them). Functions returning a C# `string` hand
 * back malloc'd copies, which the .NET marshaller frees; C# bools are 4-byte ints.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

typedef void (*cb_t)(void *client);
typedef void (*fail_cb_t)(void *client, int errorCode, const char *errorMessage);
typedef void (*reward_cb_t)(void *client, const char *rewardType, int rewardAmount);
typedef int (*filter_cb_t)(void *client, void *lineItem);

/* AdType values, as VelneDor.Api.AdType */
enum { KIND_INTERSTITIAL = 2, KIND_REWARDED = 3, KIND_MIXVIEW = 4, KIND_MIXFULLSCREEN = 5 };
#define AD_MAGIC 0x54584144

static char *dup_str(const char *s) { return strdup(s ? s : ""); }
static int env_on(const char *name) { const char *v = getenv(name); return v && strcmp(v, "1") == 0; }

/* ---- plain records ---- */
typedef struct { const char *type; int amount; } RewardItem;
typedef struct { const char *id; int priority; const char *channel, *condition; } Segment;
typedef struct { int id, parallelCount, useWaterfallCacheFirst; } LoadMode;
typedef struct { LoadMode *loadMode; Segment *segment; } AdUnit;
typedef struct { char *name, *serverExtras, *networkAdUnitId; int adType; } LineItem;

static RewardItem g_coin = { "coin", 1 };
static Segment g_segment = { "default", 0, "appstore", "" };
static LoadMode g_loadMode = { 2 /* parallel */, 2, 1 };
static AdUnit g_adUnit = { &g_loadMode, &g_segment };

/* ---- ads ---- */
typedef struct {
    int magic, kind;
    void *client;
    cb_t loaded, shown, clicked, closed, videoStarted, videoCompleted, rewardFailed;
    fail_cb_t failed;
    reward_cb_t rewarded;
    filter_cb_t filter;
    int ready, visible, destroyed, released, busy;
    int position, x, y;
    LineItem *lineItem;
} Ad;

static void *create_ad(int kind, void *client, const char *adUnitId)
{
    Ad *ad = calloc(1, sizeof *ad);
    LineItem *li = calloc(1, sizeof *li);
    char buf[300];
    ad->magic = AD_MAGIC;
    ad->kind = kind;
    ad->client = client;
    li->name = dup_str(adUnitId);
    li->adType = kind;
    snprintf(buf, sizeof buf, "{\"adUnitId\":\"%.200s\",\"floor\":1.5}", adUnitId ? adUnitId : "");
    li->serverExtras = dup_str(buf);
    snprintf(buf, sizeof buf, "mock-%.200s", adUnitId ? adUnitId : "");
    li->networkAdUnitId = dup_str(buf);
    ad->lineItem = li;
    return ad;
}

static int alive(Ad *ad) { return ad && ad->magic == AD_MAGIC && !ad->destroyed; }

/* An ad is freed once released and no call of this library is still working on it. */
static void unbusy(Ad *ad)
{
    if (--ad->busy <= 0 && ad->released) {
        ad->magic = 0;
        free(ad);
    }
}

static void call(Ad *ad, cb_t cb) { if (alive(ad) && cb) cb(ad->client); }

static void load_ad(Ad *ad)
{
    if (!alive(ad)) return;
    ad->busy++;
    ad->ready = 0;
    if (env_on("TXAD_NO_FILL")) {
        if (ad->failed) ad->failed(ad->client, 3, "no fill");
    } else if (ad->filter && !ad->filter(ad->client, ad->lineItem)) {
        if (alive(ad) && ad->failed) ad->failed(ad->client, 4, "no line item passed the filter");
    } else {
        ad->ready = 1;
        call(ad, ad->loaded);
    }
    unbusy(ad);
}

static void say(const char *line) { printf("%s\n", line); fflush(stdout); }

/* Interstitial, rewarded video, mix full screen: shown, video, reward, closed; then not ready. */
static void show_full_screen(Ad *ad, const char *line)
{
    int skip;
    if (!alive(ad) || !ad->ready) return;
    skip = ad->kind == KIND_REWARDED && env_on("TXAD_SKIP");
    ad->ready = 0;
    ad->busy++;
    say(line);
    call(ad, ad->shown);
    if (ad->kind != KIND_MIXFULLSCREEN) call(ad, ad->videoStarted);
    if (skip) {
        call(ad, ad->rewardFailed);
    } else {
        if (ad->kind != KIND_MIXFULLSCREEN) call(ad, ad->videoCompleted);
        if (ad->kind == KIND_REWARDED && alive(ad) && ad->rewarded) ad->rewarded(ad->client, g_coin.type, g_coin.amount);
    }
    call(ad, ad->closed);
    unbusy(ad);
}

/* Mixview: stays loaded while shown and after it is hidden; showing a shown view does nothing. */
static void show_view(Ad *ad)
{
    if (!alive(ad) || !ad->ready || ad->visible) return;
    ad->visible = 1;
    ad->busy++;
    say("[ad] mixview shown");
    call(ad, ad->shown);
    unbusy(ad);
}

#define AD Ad *ad = p; if (!alive(ad)) return
/* Settings the stand-in does not use (sizes, muting, network configs, native layouts) are taken and dropped. */
#define IGNORE(name, ...) void name(void *p, __VA_ARGS__) { (void)p; }

void TXADRelease(void *p)
{
    Ad *ad = p;
    if (!ad || ad->magic != AD_MAGIC) return;
    ad->released = 1;
    ad->busy++;
    unbusy(ad);
}

static int is_ready(void *p) { Ad *ad = p; return alive(ad) && ad->ready; }
static void *ready_line_item(void *p) { return is_ready(p) ? ((Ad *)p)->lineItem : NULL; }
static void destroy_ad(void *p) { AD; ad->destroyed = 1; ad->ready = ad->visible = 0; }
static void set_filter(void *p, filter_cb_t cb) { AD; ad->filter = cb; }

/* ================= Interstitial ================= */
void *TXADCreateInterstitialAd(void *client, const char *id) { return create_ad(KIND_INTERSTITIAL, client, id); }

void TXADSetInterstitialAdCallbacks(void *p, cb_t received, fail_cb_t failed, cb_t willPresent, cb_t willLeave,
    cb_t videoStart, cb_t videoComplete, cb_t didDismiss)
{
    AD;
    ad->loaded = received; ad->failed = failed; ad->shown = willPresent; ad->clicked = willLeave;
    ad->videoStarted = videoStart; ad->videoCompleted = videoComplete; ad->closed = didDismiss;
}

IGNORE(TXADSetInterstitialAdExpressAdSize, float w, float h)
IGNORE(TXADSetInterstitialAdMuted, int muted)
IGNORE(TXADSetInterstitialAdNetworkConfigs, void *configs)
void TXADSetInterstitialLineItemFilterCallback(void *p, filter_cb_t cb) { set_filter(p, cb); }
void TXADLoadInterstitialAd(void *p) { load_ad(p); }
int TXADIsInterstitialAdReady(void *p) { return is_ready(p); }
void *TXADGetInterstitialAdReadyLineItem(void *p) { return ready_line_item(p); }
void TXADShowInterstitialAd(void *p) { show_full_screen(p, "[ad] interstitial shown"); }
void TXADShowInterstitialAdWithSceneId(void *p, const char *s) { show_full_screen(p, "[ad] interstitial shown"); }
void TXADDestroyInterstitialAd(void *p) { destroy_ad(p); }

/* ================= Rewarded video ================= */
void *TXADCreateRewardedVideoAd(void *client, const char *id) { return create_ad(KIND_REWARDED, client, id); }

void TXADSetRewardedVideoAdCallbacks(void *p, cb_t received, cb_t didOpen, cb_t willLeave, cb_t didClose,
    fail_cb_t failed, cb_t didStart, cb_t didComplete, reward_cb_t didReward, cb_t didFailToReward)
{
    AD;
    ad->loaded = received; ad->shown = didOpen; ad->clicked = willLeave; ad->closed = didClose; ad->failed = failed;
    ad->videoStarted = didStart; ad->videoCompleted = didComplete; ad->rewarded = didReward; ad->rewardFailed = didFailToReward;
}

IGNORE(TXADSetRewardedVideoAdMuted, int muted)
IGNORE(TXADSetRewardedVideoAdNetworkConfigs, void *configs)
void TXADSetRewardedVideoAdLineItemFilterCallback(void *p, filter_cb_t cb) { set_filter(p, cb); }
void TXADLoadRewardedVideoAd(void *p) { load_ad(p); }
int TXADIsRewardedVideoAdReady(void *p) { return is_ready(p); }
void *TXADGetRewardedVideoAdReadyLineItem(void *p) { return ready_line_item(p); }
void *TXADGetRewardedVideoAdRewardItem(void *p) { return alive(p) ? &g_coin : NULL; }
void TXADShowRewardedVideoAd(void *p) { show_full_screen(p, "[ad] rewarded video shown"); }
void TXADShowRewardedVideoAdWithSceneId(void *p, const char *s) { show_full_screen(p, "[ad] rewarded video shown"); }
void TXADDestroyRewardedVideoAd(void *p) { destroy_ad(p); }
char *TXADGetRewardItemType(void *r) { return dup_str(r ? ((RewardItem *)r)->type : NULL); }
int TXADGetRewardItemAmount(void *r) { return r ? ((RewardItem *)r)->amount : 0; }

/* ================= MixView ================= */
void *TXADCreateMixViewAd(void *client, const char *id) { return create_ad(KIND_MIXVIEW, client, id); }

void TXADSetMixViewAdCallbacks(void *p, cb_t received, fail_cb_t failed, cb_t willPresent, cb_t didDismiss, cb_t willLeave)
{
    AD;
    ad->loaded = received; ad->failed = failed; ad->shown = willPresent; ad->closed = didDismiss; ad->clicked = willLeave;
}

IGNORE(TXADSetMixViewAdBannerAdSize, int adSize)
IGNORE(TXADSetMixViewAdLayout, void *layout)
IGNORE(TXADSetMixViewAdExpressAdSize, float w, float h)
IGNORE(TXADSetMixViewAdMuted, int muted)
IGNORE(TXADSetMixViewAdNetworkConfigs, void *configs)
void TXADSetMixViewAdLineItemFilterCallback(void *p, filter_cb_t cb) { set_filter(p, cb); }
void TXADLoadMixViewAd(void *p) { load_ad(p); }
int TXADIsMixViewAdReady(void *p) { return is_ready(p); }
void *TXADGetMixViewAdReadyLineItem(void *p) { return ready_line_item(p); }
void TXADShowMixView(void *p) { show_view(p); }
void TXADShowMixViewWithSceneId(void *p, const char *s) { show_view(p); }
void TXADHideMixViewAd(void *p) { AD; if (ad->visible) say("[ad] mixview hidden"); ad->visible = 0; }
void TXADSetMixViewAdPosition(void *p, int position) { AD; ad->position = position; }
void TXADSetMixViewAdPositionWithPos(void *p, int x, int y) { AD; ad->position = -1; ad->x = x; ad->y = y; }
void TXADSetMixViewAdPositionRelative(void *p, int position, int x, int y) { AD; ad->position = position; ad->x = x; ad->y = y; }
void TXADDestroyMixViewAd(void *p) { destroy_ad(p); }

/* ================= Mix full screen ================= */
void *TXADCreateMixFullScreenAd(void *client, const char *id) { return create_ad(KIND_MIXFULLSCREEN, client, id); }

void TXADSetMixFullScreenAdCallbacks(void *p, cb_t received, fail_cb_t failed, cb_t willPresent, cb_t didDismiss, cb_t willLeave)
{
    AD;
    ad->loaded = received; ad->failed = failed; ad->shown = willPresent; ad->closed = didDismiss; ad->clicked = willLeave;
}

IGNORE(TXADSetMixFullScreenAdBannerAdSize, int adSize)
IGNORE(TXADSetMixFullScreenAdLayout, void *layout)
IGNORE(TXADSetMixFullScreenAdExpressAdSize, float w, float h)
IGNORE(TXADSetMixFullScreenAdMuted, int muted)
IGNORE(TXADSetMixFullScreenAdNetworkConfigs, void *configs)
void TXADSetMixFullScreenAdLineItemFilterCallback(void *p, filter_cb_t cb) { set_filter(p, cb); }
void TXADLoadMixFullScreenAd(void *p) { load_ad(p); }
int TXADIsMixFullScreenAdReady(void *p) { return is_ready(p); }
void *TXADGetMixFullScreenAdReadyLineItem(void *p) { return ready_line_item(p); }
void TXADShowMixFullScreenAd(void *p) { show_full_screen(p, "[ad] mix full screen shown"); }
void TXADShowMixFullScreenAdWithSceneId(void *p, const char *s) { show_full_screen(p, "[ad] mix full screen shown"); }
void TXADDestroyMixFullScreenAd(void *p) { destroy_ad(p); }

/* ================= Records ================= */
#define LI(p) ((LineItem *)(p))
char *TXADGetLineItemMediationVersion(void *p) { return dup_str(p ? "1.0.0" : NULL); }
char *TXADGetLineItemName(void *p) { return dup_str(p ? LI(p)->name : NULL); }
int TXADGetLineItemAdType(void *p) { return p ? LI(p)->adType : 0; }
int TXADGetLineItemNetwork(void *p) { return p ? 1 /* Network.Mock */ : 0; }
int TXADGetLineItemPriority(void *p) { return p ? 1 : 0; }
float TXADGetLineItemEcpm(void *p) { return p ? 1.5f : 0.0f; }
int TXADGetLineItemRequestTimeOut(void *p) { return p ? 10 : 0; }
int TXADGetLineItemIsHeaderBidding(void *p) { return 0; }
int TXADGetLineItemHeaderBiddingTimeOut(void *p) { return 0; }
char *TXADGetLineItemServerExtras(void *p) { return dup_str(p ? LI(p)->serverExtras : "{}"); }
char *TXADGetLineItemNetworkAdUnitId(void *p) { return dup_str(p ? LI(p)->networkAdUnitId : NULL); }
void *TXADGetLineItemAdUnit(void *p) { return p ? &g_adUnit : NULL; }

void *TXADGetAdUnitLoadMode(void *p) { return p ? ((AdUnit *)p)->loadMode : NULL; }
void *TXADGetAdUnitSegment(void *p) { return p ? ((AdUnit *)p)->segment : NULL; }

int TXADGetLoadModeId(void *p) { return p ? ((LoadMode *)p)->id : 0; }
int TXADGetLoadModeParallelCount(void *p) { return p ? ((LoadMode *)p)->parallelCount : 0; }
int TXADGetLoadModeIsUseWaterfallCacheFirst(void *p) { return p ? ((LoadMode *)p)->useWaterfallCacheFirst : 0; }
void *TXADGetLoadModeAutoLoadConfig(void *p) { return NULL; /* no auto-load settings */ }

char *TXADGetSegmentId(void *s) { return dup_str(s ? ((Segment *)s)->id : NULL); }
int TXADGetSegmentPriority(void *s) { return s ? ((Segment *)s)->priority : 0; }
char *TXADGetSegmentChannel(void *s) { return dup_str(s ? ((Segment *)s)->channel : NULL); }
char *TXADGetSegmentCondition(void *s) { return dup_str(s ? ((Segment *)s)->condition : NULL); }

/* ================= Screen ================= */
int TXADScreen_IsPortrait(void) { return 1; }
int TXADScreen_IsTablet(void) { return 0; }
