/* Stand-in for the native audio SDK, whose plugins native-lib, AudioAnalyze and testTuner are not
 * on these machines. This one file is built under each of the three names. It holds only the
 * functions that the C# code calls: a handle keeps what it is told, and each call prints one line
 * of what it received; testTuner's audio_tune estimates a frame's frequency by autocorrelation.
 * No playback, recording or recognition. */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>

#define SAY(...) (printf("[sdk] " __VA_ARGS__), puts(""), fflush(stdout))
#define END_LIST() (puts("]"), fflush(stdout))
#define MAX_TRACKS 16

typedef struct {
    char name[256];
    int duration;
    float startTime;
    int silent;
} Track;

typedef struct {
    int sampleRate, volume, started;
    int es, recognize, tuneCal, chordCal, recordVolumeCal;
    float delay;
    int playing, trackCount;
    Track tracks[MAX_TRACKS];
} AudioProcess;

/* Laid out as AudioProcess_Internal.AudioEvent. */
typedef struct {
    uint64_t timeStamp;
    float duration;
    int8_t *soundArr;
    int32_t soundLength;
    int32_t beatIndex;
    uint8_t *tuneArr;
    uint8_t stringNum;
    int32_t adKey;
} AudioEvent;

AudioProcess *audioProcess_new(int sampleRate) {
    AudioProcess *p = calloc(1, sizeof *p);
    p->sampleRate = sampleRate;
    SAY("audioProcess_new sampleRate=%d", sampleRate);
    return p;
}

void audioProcess_free(AudioProcess *p) {
    SAY("audioProcess_free");
    free(p);
}

void setFilterDB(float db) { SAY("setFilterDB %g", db); }

void audioProcess_start(AudioProcess *p) { p->started = 1; SAY("audioProcess_start"); }
void audioProcess_pause(AudioProcess *p) { p->started = 0; SAY("audioProcess_pause"); }

void audioProcess_setAudioDelay(AudioProcess *p, float delay) {
    p->delay = delay;
    SAY("audioProcess_setAudioDelay %g ms", delay);
}

void audioProcess_testDeviceAudioDelay(AudioProcess *p, int trackDuration, const char *url) {
    SAY("audioProcess_testDeviceAudioDelay trackDuration=%d url=%s (delay stays %g ms)", trackDuration, url, p->delay);
}

void audioProcess_setAudioPlayVolume(AudioProcess *p, int level) {
    p->volume = level;
    SAY("audioProcess_setAudioPlayVolume %d", level);
}

int audioProcess_getAudioPlayVolume(AudioProcess *p) {
    SAY("audioProcess_getAudioPlayVolume -> %d", p->volume);
    return p->volume;
}

void audioProcess_enableES(AudioProcess *p, int flag) { p->es = flag; SAY("audioProcess_enableES %d", flag); }

void *audioProcess_enableRecognize(AudioProcess *p, int flag) {
    p->recognize = flag;
    SAY("audioProcess_enableRecognize %d", flag);
    return p;
}

float audioProcess_enableTuneCal(AudioProcess *p, int flag) {
    p->tuneCal = flag;
    SAY("audioProcess_enableTuneCal %d", flag);
    return 0;
}

float audioProcess_enableChordCal(AudioProcess *p, int flag) {
    p->chordCal = flag;
    SAY("audioProcess_enableChordCal %d", flag);
    return 0;
}

float audioProcess_enableRecordVolumeCal(AudioProcess *p, int flag) {
    p->recordVolumeCal = flag;
    SAY("audioProcess_enableRecordVolumeCal %d", flag);
    return 0;
}

void audioProcess_addAudioTrackFileName(AudioProcess *p, int duration, const char *fileName) {
    if (p->trackCount == MAX_TRACKS) {
        SAY("audioProcess_addAudioTrackFileName %s refused: %d tracks already", fileName, MAX_TRACKS);
        return;
    }
    Track *t = &p->tracks[p->trackCount++];
    snprintf(t->name, sizeof t->name, "%s", fileName);
    t->duration = duration;
    t->startTime = 0;
    t->silent = 0;
    SAY("audioProcess_addAudioTrackFileName track %d: %s, %d ms", p->trackCount - 1, t->name, duration);
}

static Track *track(AudioProcess *p, int index) {
    return index >= 0 && index < p->trackCount ? &p->tracks[index] : NULL;
}

void audioProcess_setTrackStartTime(AudioProcess *p, int index, float startTime) {
    Track *t = track(p, index);
    if (t) t->startTime = startTime;
    SAY("audioProcess_setTrackStartTime track %d: %g ms%s", index, startTime, t ? "" : " (no such track)");
}

void audioProcess_silentTrack(AudioProcess *p, int index) {
    Track *t = track(p, index);
    if (t) t->silent = 1;
    SAY("audioProcess_silentTrack %d%s", index, t ? "" : " (no such track)");
}

void audioProcess_resumeSilentTrack(AudioProcess *p, int index) {
    Track *t = track(p, index);
    if (t) t->silent = 0;
    SAY("audioProcess_resumeSilentTrack %d%s", index, t ? "" : " (no such track)");
}

void audioProcess_playAllTracks(AudioProcess *p) {
    p->playing = 1;
    SAY("audioProcess_playAllTracks %d tracks", p->trackCount);
}

void audioProcess_stopAllTracks(AudioProcess *p) {
    p->playing = 0;
    SAY("audioProcess_stopAllTracks");
}

void audioProcess_clearAllTracks(AudioProcess *p) {
    p->playing = 0;
    p->trackCount = 0;
    SAY("audioProcess_clearAllTracks");
}

void audioProcess_setChordInfor(AudioProcess *p, const int *shape, int length, int capo, int key) {
    printf("[sdk] audioProcess_setChordInfor capo=%d key=%d shape=[", capo, key);
    for (int i = 0; i < length; i++) printf(i ? ",%d" : "%d", shape[i]);
    END_LIST();
}

void audioProcess_audioDispatch(AudioProcess *p, const AudioEvent *e) {
    printf("[sdk] audioProcess_audioDispatch timeStamp=%llu duration=%g beatIndex=%d adKey=%d sound=[",
           (unsigned long long)e->timeStamp, e->duration, e->beatIndex, e->adKey);
    for (int i = 0; i < e->soundLength; i++) printf(i ? ",%d" : "%d", e->soundArr[i]);
    printf("] tune=[");
    for (int i = 0; i < e->stringNum; i++) printf(i ? ",%d" : "%d", e->tuneArr[i]);
    END_LIST();
}

/* testTuner. Laid out as Tuner_Internal.RecognizeData; the tuner reads data, frameLength and sampleRate. */
typedef struct {
    int8_t *soundArr;
    int32_t soundLength;
    float *data;
    int32_t frameLength;
    float sampleRate;
    uint8_t *tuneArr;
    uint8_t stringNum;
    int32_t adKey;
} RecognizeData;

/* Laid out as Tuner.ToneData. */
typedef struct {
    float fre;
} ToneData;

static double autocorrelation(const float *x, int n, int lag) {
    double sum = 0;
    for (int i = 0; i + lag < n; i++) sum += (double)x[i] * x[i + lag];
    return sum;
}

/* The frame's frequency by autocorrelation: past the first dip, the lag that correlates best is one
 * period, refined by a parabola through its neighbours; 0 Hz for silence. The struct is overwritten
 * by the next call. */
ToneData *audio_tune(const RecognizeData *r) {
    static ToneData tone;
    const float *x = r->data;
    int n = r->frameLength, lag = 1, best = 0;
    double previous = autocorrelation(x, n, lag), next;
    while (lag < n / 2 && (next = autocorrelation(x, n, lag + 1)) < previous) previous = next, lag++;
    for (double top = 0; lag < n / 2; lag++) {
        double a = autocorrelation(x, n, lag);
        if (a > top) top = a, best = lag;
    }
    tone.fre = 0;
    if (best > 0) {
        double low = autocorrelation(x, n, best - 1) / (n - best + 1);
        double mid = autocorrelation(x, n, best) / (n - best);
        double high = autocorrelation(x, n, best + 1) / (n - best - 1);
        double curve = low - 2 * mid + high;
        tone.fre = r->sampleRate / (best + (curve != 0 ? 0.5 * (low - high) / curve : 0));
    }
    SAY("audio_tune %d samples at %g Hz -> %g Hz", n, r->sampleRate, tone.fre);
    return &tone;
}
