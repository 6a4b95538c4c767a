/* Stand-in for the native SDK (hcsdkunity) and its servers, in memory: profiles, scores, purchases, bonuses, articles and banners. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

/* Strings and blocks that managed code frees are malloc'ed here; what it hands over (SaveData) is freed here. */
typedef struct { void *array; int size; } SaveData;
typedef void (*LoadCB)(void *ptr, int size);
typedef SaveData *(*SaveCB)(void);
typedef void (*SubmitCB)(int result, int global, int month, int week);
typedef void (*ScoresCB)(int result, int *positions, char **names, char **scores, int count, int own);
typedef void (*PurchaseCB)(int product, int state, char *keys, char *values, int count);
typedef void (*BonusesCB)(char **keys, char **values, int count);
typedef void (*ArticlesCB)(int channel, int qty);

#define SAY(...) (printf("[hcsdkunity] " __VA_ARGS__), fflush(stdout))
#define MAXP 8
#define MAXS 256
#define MAXB 16
#define MAXC 8
#define MAXA 8

static struct { char *name; void *data; int size; } prof[MAXP];
static int qty, act = -1;
static struct { int table, score; char *name; } sc[MAXS];
static int nsc;
static char *bkey[MAXB], *bval[MAXB];
static int nb;
static struct { int total, unread, shown; } art[MAXC];
static struct { int move, align, x, y, inited, playing; } ad[MAXA];
static LoadCB on_load;
static SaveCB on_save;
static SubmitCB on_submit;
static ScoresCB on_scores;
static PurchaseCB on_purchase;
static BonusesCB on_bonuses;

int nativeInit(int width, int height, const char *locales, int separate_files, int achievements, int rms, int key, int nogui)
{
	return 0;
}

/* Profiles */

/* Makes profile i (-1: none) active: the one left keeps the save callback's block, the one entered gets a copy of its own. */
static void activate(int i)
{
	if (i == act)
		return;
	if (act >= 0 && on_save) {
		SaveData *d = on_save();
		if (d) {
			free(prof[act].data);
			prof[act].data = d->array;
			prof[act].size = d->size;
			free(d);
		}
	}
	act = i;
	if (act >= 0 && on_load) {
		char *copy = malloc(prof[act].size + 1);
		if (prof[act].size)
			memcpy(copy, prof[act].data, prof[act].size);
		on_load(copy, prof[act].size);
	}
}

static int find(const char *name)
{
	for (int i = 0; name && i < qty; i++)
		if (!strcmp(prof[i].name, name))
			return i;
	return -1;
}

int nativeProfileNewProfile(const char *name)
{
	if (qty == MAXP)
		return -1;
	prof[qty].name = strdup(name);
	prof[qty].data = NULL;
	prof[qty].size = 0;
	activate(qty++);
	return 0;
}

int nativeProfileNameExists(const char *name) { return name ? find(name) >= 0 : act >= 0; }
int nativeProfileGetIndexByName(const char *name) { return find(name); }
char *nativeProfileGetNameByIndex(int i) { return strdup(i >= 0 && i < qty ? prof[i].name : ""); }
int nativeProfileGetProfileQty(void) { return qty; }
int nativeProfileGetActiveProfileIndex(void) { return act; }

int nativeProfileRenameActiveProfile(const char *name)
{
	if (act < 0 || !name || !*name || find(name) >= 0)
		return 0;
	free(prof[act].name);
	prof[act].name = strdup(name);
	return 1;
}

int nativeProfileActivateProfile(int i)
{
	if (i < 0 || i >= qty)
		return 0;
	activate(i);
	return 1;
}

int nativeProfileActivatePrev(void)
{
	if (qty)
		activate((act + qty - 1) % qty);
	return act;
}

int nativeProfileActivateNext(void)
{
	if (qty)
		activate((act + 1) % qty);
	return act;
}

int nativeProfileDeleteActiveProfile(void)
{
	if (act < 0)
		return -1;
	free(prof[act].name);
	free(prof[act].data);
	memmove(prof + act, prof + act + 1, (qty - act - 1) * sizeof prof[0]);
	int next = --qty ? (act < qty ? act : qty - 1) : -1;
	act = -1;
	activate(next);
	return act;
}

void nativeActiveProfileGetInfo(int network)
{
	SAY("info of profile '%s' asked from network %d\n", act >= 0 ? prof[act].name : "", network);
}

void nativeProfileRegisterLoadCallback(LoadCB cb) { on_load = cb; }
void nativeProfileRegisterSaveCallback(SaveCB cb) { on_save = cb; }
/* The server saves are reached by no job: their callbacks are taken and never called. */
void nativeProfieRegisterLoadFromServerCallback(void *cb) {}
void nativeRegisterSaveToServerCB(void *cb) {}
void nativeSetServerSaveExistsCB(void *cb) {}
void nativeSetSaveToServerResult(void *cb) {}
void nativeSetLoadFromServerResult(void *cb) {}

/* Scores: the best score of each profile name per table; a rank counts the better scores. */

static int rank(int table, int score)
{
	int r = 1;
	for (int i = 0; i < nsc; i++)
		r += sc[i].table == table && sc[i].score > score;
	return r;
}

void nativeRegisterSubmitScoreCallBack(SubmitCB cb) { on_submit = cb; }
void nativeRegisterOnGetScoresCallBack(ScoresCB cb) { on_scores = cb; }

void nativeSubmitScores(int table, int score, int network, int bar, int err)
{
	int i = 0, r;
	while (act >= 0 && i < nsc && (sc[i].table != table || strcmp(sc[i].name, prof[act].name)))
		i++;
	if (act < 0 || i == MAXS) {
		if (on_submit)
			on_submit(-1, 0, 0, 0);
		return;
	}
	if (i == nsc) {
		sc[nsc].table = table;
		sc[nsc].score = score;
		sc[nsc++].name = strdup(prof[act].name);
	} else if (score > sc[i].score)
		sc[i].score = score;
	r = rank(table, sc[i].score);
	if (on_submit)
		on_submit(0, r, r, r);
}

void nativeGetScores(int table, int network, int offset, int count, int above, int below, int bar, int err)
{
	int idx[MAXS], n = 0, own = -1;
	char buf[16];
	if (!on_scores)
		return;
	for (int i = 0; i < nsc; i++)
		if (sc[i].table == table) {
			int j = n++;
			for (; j > 0 && sc[idx[j - 1]].score < sc[i].score; j--)
				idx[j] = idx[j - 1];
			idx[j] = i;
		}
	if (offset < 0)
		offset = 0;
	if (count > n - offset)
		count = n - offset;
	if (count <= 0) {
		on_scores(0, NULL, NULL, NULL, 0, -1);
		return;
	}
	/* Managed code frees names and scores with their strings; positions are freed here. */
	int *pos = malloc(count * sizeof *pos);
	char **names = malloc(count * sizeof *names), **scores = malloc(count * sizeof *scores);
	for (int k = 0; k < count; k++) {
		int e = idx[offset + k];
		pos[k] = rank(table, sc[e].score);
		names[k] = strdup(sc[e].name);
		snprintf(buf, sizeof buf, "%d", sc[e].score);
		scores[k] = strdup(buf);
		if (act >= 0 && !strcmp(sc[e].name, prof[act].name))
			own = k;
	}
	on_scores(0, pos, names, scores, count, own);
	free(pos);
}

/* Purchases: never paid; the additional data comes back as "`k1`k2" and "`v1`v2". */

static char *join(char **s, int n)
{
	size_t len = 1;
	for (int i = 0; i < n; i++)
		len += strlen(s[i]) + 1;
	char *r = malloc(len), *p = r;
	*p = 0;
	for (int i = 0; i < n; i++)
		p += sprintf(p, "`%s", s[i]);
	return r;
}

void nativeProfileRegisterPurchaseStateChangedCallback(PurchaseCB cb) { on_purchase = cb; }

int nativeProfilePurchaseProduct(int product, char **keys, char **values, int count)
{
	SAY("purchase of product %d canceled: no payment\n", product);
	if (on_purchase) {
		char *k = count ? join(keys, count) : NULL, *v = count ? join(values, count) : NULL;
		on_purchase(product, 1, k, v, count);
		free(k);
		free(v);
	}
	return 1;
}

void nativeRestoreTransactions(int show_window) { SAY("restore transactions: nothing to restore\n"); }

/* Bonuses */

void standin_add_bonus(const char *key, const char *value)
{
	int i = 0;
	while (i < nb && strcmp(bkey[i], key))
		i++;
	if (i == MAXB)
		return;
	if (i == nb)
		bkey[nb++] = strdup(key);
	else
		free(bval[i]);
	bval[i] = strdup(value);
}

int nativeIsBonusesSupported(void) { return 1; }
void nativeSetBonusesCB(BonusesCB cb) { on_bonuses = cb; }

void nativeCheckBonuses(int num)
{
	if (!on_bonuses)
		return;
	/* Managed code frees both arrays and their strings. */
	char **k = malloc(nb * sizeof *k + 1), **v = malloc(nb * sizeof *v + 1);
	for (int i = 0; i < nb; i++) {
		k[i] = strdup(bkey[i]);
		v[i] = strdup(bval[i]);
	}
	on_bonuses(k, v, nb);
}

void NativeShowPromocodeForm(void) { SAY("promocode form opened\n"); }

/* Articles, per channel; showing them reads the unread ones. */

#define BADC(c) ((unsigned)(c) >= MAXC)

void standin_add_article(int c)
{
	if (BADC(c))
		return;
	art[c].total++;
	art[c].unread++;
}

void nativeServerArticlesInit(int c, ArticlesCB cb)
{
	if (!BADC(c) && cb)
		cb(c, art[c].unread);
}

void nativeServerArticlesShowButton(int c, int x, int y, int anchor) { SAY("articles button %d shown at %d,%d anchor %d\n", c, x, y, anchor); }
void nativeServerArticlesHideButton(int c) { SAY("articles button %d hidden\n", c); }

void nativeServerArticlesShow(int c)
{
	if (BADC(c))
		return;
	art[c].shown = 1;
	art[c].unread = 0;
	SAY("articles %d shown\n", c);
}

void nativeServerArticlesHide(int c)
{
	if (BADC(c))
		return;
	art[c].shown = 0;
	SAY("articles %d hidden\n", c);
}

int nativeServerArticlesIsShown(int c) { return !BADC(c) && art[c].shown; }
int nativeServerArticlesGetArticlesQty(int c, int total) { return BADC(c) ? 0 : total ? art[c].total : art[c].unread; }
int nativeServerArticlesIsSupported(int c) { return !BADC(c); }

/* Banner ads */

#define BADA(t) ((unsigned)(t) >= MAXA)

static void adsay(int t)
{
	SAY("banner %d %s, move %d, align %d, at %d,%d\n", t, !ad[t].inited ? "not initialised" : ad[t].playing ? "playing" : "stopped",
		ad[t].move, ad[t].align, ad[t].x, ad[t].y);
}

void nativeServerADInit(int t, int move, int align, int x, int y)
{
	if (BADA(t))
		return;
	ad[t].move = move;
	ad[t].align = align;
	ad[t].x = x;
	ad[t].y = y;
	ad[t].inited = 1;
	ad[t].playing = 0;
	adsay(t);
}

void nativeServerADPlay(int t)
{
	if (BADA(t))
		return;
	ad[t].playing = ad[t].inited;
	adsay(t);
}

void nativeServerADStop(int t)
{
	if (BADA(t))
		return;
	ad[t].playing = 0;
	adsay(t);
}
