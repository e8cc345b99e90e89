/* Stand-in for Windows' winmm.dll mciSendString, built as winmm.dll.so so that
 * MusicPlayer's [DllImport("winmm.dll")] loads it on Linux.
 * It does no audio output: "open" reads the clip's length from the WAV header,
 * and the position counts real (monotonic) time while "playing", stops at the
 * length, freezes on pause and continues on resume.
 * Commands (as MusicPlayer sends them; case-insensitive):
 *   open "path" type mpegvideo alias A   (backslashes in path taken as '/')
 *   status A length | status A position  (milliseconds as text in the return buffer)
 *   play A | pause A | resume A | close A
 * Returns 0 on success, an MCI error code (as in mmsystem.h) otherwise. */
#define _POSIX_C_SOURCE 200809L
#include <stdint.h>
#include <stdio.h>
#include <string.h>
#include <time.h>

#define ERR_INVALID_DEVICE_NAME 263 /* alias not open */
#define ERR_UNRECOGNIZED_KEYWORD 259
#define ERR_UNRECOGNIZED_COMMAND 261
#define ERR_OUT_OF_MEMORY 264       /* alias table full */
#define ERR_MISSING_COMMAND 267
#define ERR_PARAM_OVERFLOW 268      /* return buffer too small */
#define ERR_MISSING_PARAMETER 273
#define ERR_FILE_NOT_FOUND 275
#define ERR_DUPLICATE_ALIAS 289
#define ERR_NO_CLOSING_QUOTE 294
#define ERR_INVALID_FILE 296        /* not a RIFF/WAVE file */

#define MAX_CLIPS 16

struct clip {
    int used;
    char alias[128];
    int64_t length;   /* ms */
    int64_t base;     /* position (ms) when last started or paused */
    int64_t started;  /* clock (ms) when play/resume began */
    int playing, paused;
};
static struct clip clips[MAX_CLIPS];

static int64_t now_ms(void)
{
    struct timespec ts;
    clock_gettime(CLOCK_MONOTONIC, &ts);
    return (int64_t)ts.tv_sec * 1000 + ts.tv_nsec / 1000000;
}

static int64_t position(struct clip *c)
{
    int64_t p = c->base + (c->playing ? now_ms() - c->started : 0);
    return p < c->length ? p : c->length;
}

static int same(const char *a, const char *b) /* ASCII case-insensitive equality */
{
    for (; *a && *b; a++, b++) {
        char x = (*a >= 'A' && *a <= 'Z') ? *a + 32 : *a;
        char y = (*b >= 'A' && *b <= 'Z') ? *b + 32 : *b;
        if (x != y) return 0;
    }
    return *a == *b;
}

/* Next word of the command: a "quoted string" or a run of non-blanks.
 * Returns 1 if a word was read, 0 at the end, -1 on error. */
static int word(const char **p, char *out, size_t n)
{
    const char *s = *p, *e;
    size_t len;
    while (*s == ' ' || *s == '\t') s++;
    if (!*s) return 0;
    if (*s == '"') {
        e = strchr(++s, '"');
        if (!e) return -1;
        *p = e + 1;
    } else {
        for (e = s; *e && *e != ' ' && *e != '\t'; e++) {}
        *p = e;
    }
    len = (size_t)(e - s);
    if (len >= n) return -1;
    memcpy(out, s, len);
    out[len] = 0;
    return 1;
}

static uint32_t le32(const unsigned char *b)
{
    return b[0] | (uint32_t)b[1] << 8 | (uint32_t)b[2] << 16 | (uint32_t)b[3] << 24;
}

/* Length in ms of a RIFF/WAVE file from its fmt byte rate and data chunk size. */
static int wav_length(const char *path, int64_t *ms)
{
    unsigned char h[12];
    uint32_t rate = 0, size;
    long here, end;
    FILE *f = fopen(path, "rb");
    if (!f) return ERR_FILE_NOT_FOUND;
    fseek(f, 0, SEEK_END);
    end = ftell(f);
    fseek(f, 0, SEEK_SET);
    if (fread(h, 1, 12, f) != 12 || memcmp(h, "RIFF", 4) || memcmp(h + 8, "WAVE", 4)) {
        fclose(f);
        return ERR_INVALID_FILE;
    }
    while (fread(h, 1, 8, f) == 8) {
        size = le32(h + 4);
        here = ftell(f);
        if (!memcmp(h, "fmt ", 4) && size >= 16) {
            unsigned char fmt[16];
            if (fread(fmt, 1, 16, f) != 16) break;
            rate = le32(fmt + 8);
        } else if (!memcmp(h, "data", 4)) {
            fclose(f);
            if (!rate) return ERR_INVALID_FILE;
            if ((int64_t)size > end - here) size = (uint32_t)(end - here); /* truncated file */
            *ms = (int64_t)size * 1000 / rate;
            return 0;
        }
        if (fseek(f, here + size + (size & 1), SEEK_SET)) break;
    }
    fclose(f);
    return ERR_INVALID_FILE;
}

static struct clip *find(const char *alias)
{
    int i;
    for (i = 0; i < MAX_CLIPS; i++)
        if (clips[i].used && same(clips[i].alias, alias)) return &clips[i];
    return NULL;
}

static int64_t open_clip(const char *rest)
{
    char path[4096], key[64], alias[128] = "", val[128];
    char *q;
    int64_t ms;
    int i, r;
    struct clip *c = NULL;

    r = word(&rest, path, sizeof path);
    if (r < 0) return ERR_NO_CLOSING_QUOTE;
    if (r == 0) return ERR_MISSING_PARAMETER;
    while ((r = word(&rest, key, sizeof key)) == 1) {
        if (word(&rest, val, sizeof val) != 1) return ERR_MISSING_PARAMETER;
        if (same(key, "alias")) strcpy(alias, val);
        else if (!same(key, "type")) return ERR_UNRECOGNIZED_KEYWORD;
    }
    if (r < 0) return ERR_UNRECOGNIZED_KEYWORD;
    if (!alias[0]) return ERR_MISSING_PARAMETER;
    if (find(alias)) return ERR_DUPLICATE_ALIAS;
    for (q = path; *q; q++)
        if (*q == '\\') *q = '/';
    if ((r = wav_length(path, &ms)) != 0) return r;
    for (i = 0; i < MAX_CLIPS && !c; i++)
        if (!clips[i].used) c = &clips[i];
    if (!c) return ERR_OUT_OF_MEMORY;
    memset(c, 0, sizeof *c);
    c->used = 1;
    strcpy(c->alias, alias);
    c->length = ms;
    return 0;
}

int64_t mciSendString(const char *command, char *ret, int retlen, int callback)
{
    char verb[32], alias[128], item[32];
    const char *p = command;
    struct clip *c;
    (void)callback;

    if (ret && retlen > 0) ret[0] = 0;
    if (!p || word(&p, verb, sizeof verb) != 1) return ERR_MISSING_COMMAND;
    if (same(verb, "open")) return open_clip(p);
    if (!same(verb, "status") && !same(verb, "play") && !same(verb, "pause") &&
        !same(verb, "resume") && !same(verb, "close"))
        return ERR_UNRECOGNIZED_COMMAND;
    if (word(&p, alias, sizeof alias) != 1) return ERR_MISSING_PARAMETER;
    if (!(c = find(alias))) return ERR_INVALID_DEVICE_NAME;

    if (same(verb, "status")) {
        int64_t v;
        if (word(&p, item, sizeof item) != 1) return ERR_MISSING_PARAMETER;
        if (same(item, "length")) v = c->length;
        else if (same(item, "position")) v = position(c);
        else return ERR_UNRECOGNIZED_KEYWORD;
        if (ret && snprintf(ret, retlen > 0 ? (size_t)retlen : 0, "%lld", (long long)v) >= retlen)
            return ERR_PARAM_OVERFLOW;
        return 0;
    }
    if (word(&p, item, sizeof item) != 0) return ERR_UNRECOGNIZED_KEYWORD;
    if (same(verb, "play") || (same(verb, "resume") && c->paused)) {
        if (!c->playing) {
            c->started = now_ms();
            c->playing = 1;
        }
        c->paused = 0;
    } else if (same(verb, "resume")) {
        /* resume of a clip that is not paused: nothing to do */
    } else if (same(verb, "pause")) {
        c->base = position(c);
        c->paused = c->playing;
        c->playing = 0;
    } else { /* close */
        c->used = 0;
    }
    return 0;
}
