/*
 * Stand-in for the fax board driver libraries FaxDriver.Eicon.dll and FaxDriver.Brooktrout.dll,
 * written from their callers (EiconDriver/BrooktroutDriver in 001_WelsaRixFaxServer). Built twice
 * from this one file, once under each name, so each driver gets a board of its own.
 *
 * It plays a board of CHANNELS channels on MODULES modules: a sent job is "transmitted" (its TIFF
 * pages are counted) and completes through the send callback with the same job block, at once
 * (wait) or from a board thread after a short delay (which CancelFax can cut short). The Board_*
 * functions are the test bench: fail the next job of a channel, set the send delay, offer an
 * incoming call with a TIFF. The same bench is reachable from outside the process that loads the
 * board (the fax agent): with FAXBOARD_LINE set to a folder, the started board reads each "*.line"
 * file dropped there (then deletes it), whose lines are "fail <number> <result>" (the next job
 * dialled to the number ends with the result) or "call <route> <callerId> <tiff>" (an incoming
 * call on the first idle channel).
 *
 * Layouts match WelsaRix.Common.FaxJob/ChannelInfo/ModuleInfo and WelsaRix.FaxServer.FaxReceive.
 */
#include <pthread.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>
#include <dirent.h>

#define CHANNELS 4
#define MODULES 2

enum { R_SUCCESS = 0, R_PENDING = 1, R_BUSY = 2, R_NOANSWER = 3, R_CANCELLED = 4, R_FAILED = 5, R_INVALID = 6 };
enum { S_IDLE = 0, S_SENDING = 1, S_RECEIVING = 2 };

typedef struct {
    char DialNumber[64];
    char FaxFile[260];
    char Tag[64];
    int FaxResult, ConnectTime, ConnectSpeed, Encoding, ExtendedResult, PagesDelivered;
    char RemoteId[32];
} FaxJob;

typedef struct {
    int FaxResult, PagesReceived, ConnectTime, ConnectSpeed, Encoding;
    char ReceiveFile[260];
    char RemoteId[32];
    char CallingNumber[64];
    char CalledNumber[64];
    char RoutingInfo[64];
    char ReferredId[64];
} FaxReceive;

typedef struct { int Channel, Module, State, Enabled; } ChannelInfo;
typedef struct { int Module, Channels, SerialNumber, Enabled; } ModuleInfo;

typedef void (*LogCallback)(const char *level, const char *msg);
typedef void (*SendCallback)(int channel, FaxJob *job);
typedef void (*ReceiveCallback)(int channel, FaxReceive *rx);
typedef char *(*ValidateCallback)(int channel, const char *route, const char *callerId);
typedef void (*StatusCallback)(int channel, int state);

typedef struct {
    int state, enabled, cancel, failNext;
    FaxJob *job;
    pthread_t thread;
    int hasThread;
    StatusCallback status;
} Channel;

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static LogCallback logCb;
static SendCallback sendCb;
static ReceiveCallback receiveCb;
static ValidateCallback validateCb;
static Channel ch[CHANNELS];
static int started, suspended, sendDelayMs = 300;
static char lastLocalId[64];
static struct { char number[64]; int result; } failNumbers[16];
static pthread_t lineThread;
static int hasLineThread;

static void logmsg(const char *level, const char *msg)
{
    if (logCb)
        logCb(level, msg);
}

/* Pages of a TIFF file (the IFD chain), or -1 if it is not a readable TIFF. */
static int CountTiffPages(const char *path)
{
    unsigned char b[8];
    FILE *f = fopen(path, "rb");
    if (!f)
        return -1;
    int pages = -1;
    if (fread(b, 1, 8, f) == 8 && ((b[0] == 'I' && b[1] == 'I') || (b[0] == 'M' && b[1] == 'M'))) {
        int le = b[0] == 'I';
#define U16(p) (le ? (p)[0] | (p)[1] << 8 : (p)[1] | (p)[0] << 8)
#define U32(p) (le ? (unsigned)(p)[0] | (p)[1] << 8 | (p)[2] << 16 | (unsigned)(p)[3] << 24 \
                   : (unsigned)(p)[3] | (p)[2] << 8 | (p)[1] << 16 | (unsigned)(p)[0] << 24)
        if (U16(b + 2) == 42) {
            unsigned off = U32(b + 4);
            pages = 0;
            while (off != 0 && pages < 10000) {
                unsigned char n[2], next[4];
                if (fseek(f, off, SEEK_SET) != 0 || fread(n, 1, 2, f) != 2 ||
                    fseek(f, (long)U16(n) * 12, SEEK_CUR) != 0 || fread(next, 1, 4, f) != 4) {
                    pages = -1;
                    break;
                }
                pages++;
                off = U32(next);
            }
        }
    }
    fclose(f);
    return pages;
}

static void SetState(int c, int state)
{
    ch[c].state = state;
    if (ch[c].status)
        ch[c].status(c, state);
}

/* Transmits the job (counts its pages) and reports it; the job block then belongs to the caller. */
static int Complete(int c, FaxJob *job, int result)
{
    if (result == R_SUCCESS) {
        int pages = CountTiffPages(job->FaxFile);
        if (pages <= 0)
            result = R_FAILED, job->ExtendedResult = 1;
        else
            job->PagesDelivered = pages, job->ConnectSpeed = 14400, job->ConnectTime = pages * 20,
            job->Encoding = 2, snprintf(job->RemoteId, sizeof job->RemoteId, "REMOTE %.24s", job->DialNumber);
    }
    job->FaxResult = result;
    SetState(c, S_IDLE);
    char msg[128];
    snprintf(msg, sizeof msg, "[%d] send done: result %d, %d pages", c, result, job->PagesDelivered);
    logmsg("INFO", msg);
    if (sendCb)
        sendCb(c, job);
    return result;
}

/* The result a job ends with when nothing cuts it short: the channel's failNext, else a failing number's. */
static int PlannedResult(int c, const char *number)
{
    int result = ch[c].failNext;
    ch[c].failNext = 0;
    for (int i = 0; !result && i < 16; i++)
        if (failNumbers[i].result && strcmp(failNumbers[i].number, number) == 0)
            result = failNumbers[i].result, failNumbers[i].result = 0;
    return result ? result : R_SUCCESS;
}

static void *SendThread(void *arg)
{
    int c = (int)(long)arg;
    for (int t = 0; t < sendDelayMs && !ch[c].cancel; t += 10)
        usleep(10000);
    pthread_mutex_lock(&lock);
    FaxJob *job = ch[c].job;
    int result = ch[c].cancel ? R_CANCELLED : PlannedResult(c, job->DialNumber);
    ch[c].job = NULL;
    pthread_mutex_unlock(&lock);
    Complete(c, job, result);
    return NULL;
}

int Board_OfferCall(int c, const char *route, const char *callerId, const char *tiffFile);

/* Reads the line folder's files while the board is started (see the top of this file). */
static void *LineThread(void *arg)
{
    const char *dir = arg;
    while (started) {
        DIR *d = opendir(dir);
        struct dirent *e;
        while (d && (e = readdir(d)) != NULL) {
            size_t n = strlen(e->d_name);
            if (n < 6 || strcmp(e->d_name + n - 5, ".line") != 0)
                continue;
            char path[512], line[700], a[64], b[64], t[260];
            snprintf(path, sizeof path, "%s/%s", dir, e->d_name);
            FILE *f = fopen(path, "r");
            while (f && fgets(line, sizeof line, f)) {
                int r;
                if (sscanf(line, "fail %63s %d", a, &r) == 2) {
                    for (int i = 0; i < 16; i++)
                        if (!failNumbers[i].result) {
                            snprintf(failNumbers[i].number, sizeof failNumbers[i].number, "%s", a);
                            failNumbers[i].result = r;
                            break;
                        }
                } else if (sscanf(line, "call %63s %63s %259s", a, b, t) == 3) {
                    for (int c = 0; c < CHANNELS; c++)
                        if (ch[c].state == S_IDLE && ch[c].enabled) {
                            Board_OfferCall(c, a, b, t);
                            break;
                        }
                }
            }
            if (f)
                fclose(f);
            unlink(path);
        }
        if (d)
            closedir(d);
        usleep(100000);
    }
    return NULL;
}

int Start(const char *configPath, const char *servicePath)
{
    pthread_mutex_lock(&lock);
    /* a (re)started board forgets the channel settings and status callbacks of its last run */
    for (int c = 0; c < CHANNELS; c++)
        ch[c].enabled = 1, ch[c].state = S_IDLE, ch[c].status = NULL, ch[c].failNext = 0;
    started = 1;
    suspended = 0;
    pthread_mutex_unlock(&lock);
    const char *line = getenv("FAXBOARD_LINE");
    if (line && *line && !hasLineThread)
        hasLineThread = pthread_create(&lineThread, NULL, LineThread, (void *)line) == 0;
    char msg[400];
    snprintf(msg, sizeof msg, "board started, %d channels, config '%s'", CHANNELS, configPath ? configPath : "");
    logmsg("INFO", msg);
    return 1;
}

int Stop(void)
{
    for (int c = 0; c < CHANNELS; c++) {
        ch[c].cancel = 1;
        if (ch[c].hasThread)
            pthread_join(ch[c].thread, NULL), ch[c].hasThread = 0;
    }
    for (int c = 0; c < CHANNELS; c++)
        ch[c].status = NULL, ch[c].state = S_IDLE;
    started = 0;
    if (hasLineThread)
        pthread_join(lineThread, NULL), hasLineThread = 0;
    logmsg("INFO", "board stopped");
    return 1;
}

void Suspend(void) { suspended = 1; }
void Resume(void) { suspended = 0; }

const char *GetServiceDependencies(void) { return "faxboard"; }
void SetLogCallback(LogCallback cb) { logCb = cb; }
void SetSendCallback(SendCallback cb) { sendCb = cb; }
void SetReceiveCallback(ReceiveCallback cb) { receiveCb = cb; }
void SetValidateCallback(ValidateCallback cb) { validateCb = cb; }
int GetChannelCount(void) { return CHANNELS; }
int GetModuleCount(void) { return MODULES; }

int GetActiveChannelCount(void)
{
    int n = 0;
    for (int c = 0; c < CHANNELS; c++)
        n += ch[c].state != S_IDLE;
    return n;
}

int GetDriverUtilization(void) { return GetActiveChannelCount() * 100 / CHANNELS; }

/* Every job ends with exactly one send callback: wait = 1 before returning, else from a board thread. */
int SendFax(int c, FaxJob *job, int wait)
{
    if (c < 0 || c >= CHANNELS) {
        job->FaxResult = R_INVALID;
        if (sendCb)
            sendCb(c, job);
        return R_INVALID;
    }
    pthread_mutex_lock(&lock);
    int refuse = !started ? R_FAILED : !ch[c].enabled ? R_INVALID
                                   : (suspended || ch[c].state != S_IDLE) ? R_BUSY : 0;
    if (refuse) {
        pthread_mutex_unlock(&lock);
        job->FaxResult = refuse;
        if (sendCb)
            sendCb(c, job);
        return refuse;
    }
    if (ch[c].hasThread)
        pthread_join(ch[c].thread, NULL), ch[c].hasThread = 0;
    ch[c].cancel = 0;
    pthread_mutex_unlock(&lock);
    SetState(c, S_SENDING);
    if (wait)
        return Complete(c, job, PlannedResult(c, job->DialNumber));
    ch[c].job = job;
    ch[c].hasThread = pthread_create(&ch[c].thread, NULL, SendThread, (void *)(long)c) == 0;
    return R_PENDING;
}

int CancelFax(int c)
{
    if (c < 0 || c >= CHANNELS || ch[c].job == NULL)
        return 0;
    ch[c].cancel = 1;
    return 1;
}

int GetChannelInfo(int c, ChannelInfo *info)
{
    if (c < 0 || c >= CHANNELS || !info)
        return 0;
    info->Channel = c;
    info->Module = c / (CHANNELS / MODULES);
    info->State = ch[c].state;
    info->Enabled = ch[c].enabled;
    return 1;
}

int SetChannelInfo(int c, ChannelInfo *info, StatusCallback status)
{
    if (c < 0 || c >= CHANNELS || !info)
        return 0;
    ch[c].enabled = info->Enabled;
    ch[c].status = status;
    return 1;
}

int GetModuleInfo(int m, ModuleInfo *info)
{
    if (m < 0 || m >= MODULES || !info)
        return 0;
    info->Module = m;
    info->Channels = CHANNELS / MODULES;
    info->SerialNumber = 1000 + m;
    info->Enabled = started;
    return 1;
}

/* Test bench: the next job on the channel ends with this result instead of success. */
void Board_FailNext(int c, int result)
{
    if (c >= 0 && c < CHANNELS)
        ch[c].failNext = result;
}

void Board_SetSendDelay(int ms) { sendDelayMs = ms; }

const char *Board_LastLocalId(void) { return lastLocalId; }

/*
 * Test bench: an incoming call on the channel from callerId to route, carrying the TIFF file.
 * The call is validated first: a NULL answer rejects it (returns -1), an empty one takes the
 * board's own default (returns 0), any other string is the local id to answer with (returns 1).
 * An accepted call is received and reported through the receive callback.
 */
int Board_OfferCall(int c, const char *route, const char *callerId, const char *tiffFile)
{
    if (c < 0 || c >= CHANNELS || !started || ch[c].state != S_IDLE)
        return -2;
    char *answer = validateCb ? validateCb(c, route, callerId) : NULL;
    if (!answer) {
        logmsg("INFO", "incoming call rejected");
        return -1;
    }
    int ret = *answer ? 1 : 0;
    snprintf(lastLocalId, sizeof lastLocalId, "%s", *answer ? answer : "DEFAULT");
    free(answer);
    SetState(c, S_RECEIVING);
    FaxReceive rx;
    memset(&rx, 0, sizeof rx);
    int pages = CountTiffPages(tiffFile);
    rx.FaxResult = pages > 0 ? R_SUCCESS : R_FAILED;
    rx.PagesReceived = pages > 0 ? pages : 0;
    rx.ConnectTime = rx.PagesReceived * 20;
    rx.ConnectSpeed = 9600;
    rx.Encoding = 1;
    snprintf(rx.ReceiveFile, sizeof rx.ReceiveFile, "%s", tiffFile);
    snprintf(rx.RemoteId, sizeof rx.RemoteId, "%s", callerId);
    snprintf(rx.CallingNumber, sizeof rx.CallingNumber, "%s", callerId);
    snprintf(rx.CalledNumber, sizeof rx.CalledNumber, "%s", route);
    snprintf(rx.RoutingInfo, sizeof rx.RoutingInfo, "%s", route);
    SetState(c, S_IDLE);
    if (receiveCb)
        receiveCb(c, &rx);
    return ret;
}
