/*
 * Stand-in for the MCI part of winmm.dll (mciSendString) on machines without Windows.
 * It is not a sound device and makes no sound: it keeps, for each open alias, the track's
 * length (read from the real file with libmpg123), a position that follows the clock while
 * playing, the mode and the volume, and answers the commands that abcsounds sends.
 */
#include <mpg123.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <time.h>

#define MCIERR_UNRECOGNIZED_COMMAND 261
#define MCIERR_INVALID_DEVICE_NAME 263
#define MCIERR_FILE_NOT_FOUND 275
#define MCIERR_DUPLICATE_ALIAS 289
#define MAX_TRACKS 16

enum mode { CLOSED, STOPPED, PLAYING, PAUSED };
static const char *mode_names[] = { "closed", "stopped", "playing", "paused" };

struct track {
    char alias[64];
    enum mode mode;
    long length, position, volume;
    double started; /* clock in ms when play began from position */
};
static struct track tracks[MAX_TRACKS];

static double now_ms(void)
{
    struct timespec t;
    clock_gettime(CLOCK_MONOTONIC, &t);
    return t.tv_sec * 1000.0 + t.tv_nsec / 1e6;
}

/* Brings a playing track up to the clock; at the end it stops. */
static void update(struct track *t)
{
    if (t->mode != PLAYING)
        return;
    double now = now_ms();
    long p = t->position + (long)(now - t->started);
    t->started = now;
    t->position = p < t->length ? p : t->length;
    if (p >= t->length)
        t->mode = STOPPED;
}

static long clamp(long v, long length)
{
    return v < 0 ? 0 : v > length ? length : v;
}

/* Length in ms of an MP3 file, or -1 when libmpg123 can't read it. */
static long mp3_length(const char *file)
{
    char *path = strdup(file);
    for (char *c = path; *c; c++)
        if (*c == '\\')
            *c = '/';
    long ms = -1, rate;
    int channels, encoding;
    mpg123_init();
    mpg123_handle *mh = mpg123_new(NULL, NULL);
    if (mh && mpg123_param(mh, MPG123_ADD_FLAGS, MPG123_QUIET, 0) == MPG123_OK && mpg123_open(mh, path) == MPG123_OK) {
        if (mpg123_scan(mh) == MPG123_OK && mpg123_getformat(mh, &rate, &channels, &encoding) == MPG123_OK) {
            off_t samples = mpg123_length(mh);
            if (samples > 0 && rate > 0)
                ms = (long)(samples * 1000 / rate);
        }
        mpg123_close(mh);
    }
    mpg123_delete(mh);
    free(path);
    return ms;
}

/* Copies the next word into out, a quoted one without its quotes; returns the rest. */
static const char *word(const char *s, char *out, size_t size)
{
    size_t n = 0;
    while (*s == ' ')
        s++;
    char end = ' ';
    if (*s == '"')
        end = *s++;
    for (; *s && *s != end; s++)
        if (n + 1 < size)
            out[n++] = *s;
    if (*s == '"')
        s++;
    out[n] = 0;
    return s;
}

static struct track *find(const char *alias)
{
    for (int i = 0; i < MAX_TRACKS; i++)
        if (tracks[i].mode != CLOSED && strcasecmp(tracks[i].alias, alias) == 0)
            return &tracks[i];
    return NULL;
}

static int open_track(const char *rest)
{
    char file[4096], keyword[16], alias[64];
    rest = word(word(rest, file, sizeof file), keyword, sizeof keyword);
    word(rest, alias, sizeof alias);
    if (strcasecmp(keyword, "alias") != 0 || !*alias)
        return MCIERR_UNRECOGNIZED_COMMAND;
    if (find(alias))
        return MCIERR_DUPLICATE_ALIAS;
    long length = mp3_length(file);
    if (length <= 0)
        return MCIERR_FILE_NOT_FOUND;
    for (int i = 0; i < MAX_TRACKS; i++)
        if (tracks[i].mode == CLOSED) {
            struct track t = { .mode = STOPPED, .length = length, .volume = 1000 };
            snprintf(t.alias, sizeof t.alias, "%s", alias);
            tracks[i] = t;
            return 0;
        }
    return MCIERR_FILE_NOT_FOUND;
}

int mciSendString(const char *command, char *ret, int retlen, int hwnd)
{
    char verb[16], alias[64], arg[32], value[32];
    (void)hwnd;
    if (ret && retlen > 0)
        *ret = 0;
    const char *rest = word(command, verb, sizeof verb);
    if (strcasecmp(verb, "open") == 0)
        return open_track(rest);
    rest = word(rest, alias, sizeof alias);
    struct track *t = find(alias);
    if (!t)
        return MCIERR_INVALID_DEVICE_NAME;
    update(t);
    rest = word(rest, arg, sizeof arg);
    if (strcasecmp(verb, "play") == 0) {
        if (strcasecmp(arg, "from") == 0) {
            word(rest, value, sizeof value);
            t->position = clamp(atol(value), t->length);
        }
        t->mode = PLAYING;
        t->started = now_ms();
        update(t);
    } else if (strcasecmp(verb, "pause") == 0) {
        t->mode = PAUSED;
    } else if (strcasecmp(verb, "resume") == 0) {
        if (t->mode == PAUSED) {
            t->mode = PLAYING;
            t->started = now_ms();
        }
    } else if (strcasecmp(verb, "stop") == 0) {
        t->mode = STOPPED;
    } else if (strcasecmp(verb, "seek") == 0 && strcasecmp(arg, "to") == 0) {
        word(rest, value, sizeof value);
        t->position = clamp(atol(value), t->length);
        t->mode = STOPPED;
    } else if (strcasecmp(verb, "close") == 0) {
        t->mode = CLOSED;
    } else if (strcasecmp(verb, "setaudio") == 0 && strcasecmp(arg, "volume") == 0) {
        word(word(rest, value, sizeof value), value, sizeof value);
        t->volume = atol(value);
    } else if (strcasecmp(verb, "status") == 0) {
        long number = strcasecmp(arg, "length") == 0 ? t->length
                    : strcasecmp(arg, "position") == 0 ? t->position
                    : strcasecmp(arg, "volume") == 0 ? t->volume : -1;
        if (strcasecmp(arg, "mode") == 0) {
            if (ret && retlen > 0)
                snprintf(ret, retlen, "%s", mode_names[t->mode]);
        } else if (number < 0) {
            return MCIERR_UNRECOGNIZED_COMMAND;
        } else if (ret && retlen > 0) {
            snprintf(ret, retlen, "%ld", number);
        }
    } else {
        return MCIERR_UNRECOGNIZED_COMMAND;
    }
    return 0;
}
