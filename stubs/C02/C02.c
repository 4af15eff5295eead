/* Stand-in for C02, the native library of the external C02 stereo screen (VideoScreen's DllImports).
 * No device: it keeps the parameters and models it is sent, keeps the registered callbacks, asks
 * for the training's settings through callback 4 when the training starts (UnityStart) and reports
 * the end through callback 3 when it is closed (UnityExit). Its keys are never pressed.
 * C02_Param / C02_Model read back what was sent (the host's entry). Each call prints a line. */
#include <stdio.h>
#include <stdlib.h>

typedef char *(*UnityCallBack)(const char *s);

static UnityCallBack callbacks[10];
static float params[15];
static int models[15];
static int started;

static void callback(int num, const char *s)
{
    if (num < 0 || num >= 10 || !callbacks[num]) return;
    char *answer = callbacks[num](s);
    printf("C02 callback %d(%s) -> %s\n", num, s, answer ? answer : "");
    fflush(stdout);
    free(answer); /* the runtime hands the answer over in memory the caller frees */
}

int GetHandle(void) { return 1; }

int SetCallBack(int num, UnityCallBack cb)
{
    if (num < 0 || num >= 10) return 0;
    callbacks[num] = cb;
    return 1;
}

int UnityStart(void)
{
    started = 1;
    printf("C02 UnityStart\n");
    fflush(stdout);
    callback(4, "SetParam");
    return 1;
}

int UnityExit(void)
{
    if (!started) return 0;
    started = 0;
    printf("C02 UnityExit\n");
    fflush(stdout);
    callback(3, "Exit");
    return 1;
}

void SetParam(int param, float val)
{
    if (param < 0 || param >= 15) return;
    params[param] = val;
    printf("C02 SetParam(%d, %g)\n", param, val);
    fflush(stdout);
}

void SetModel(int param, int val)
{
    if (param < 0 || param >= 15) return;
    models[param] = val;
    printf("C02 SetModel(%d, %d)\n", param, val);
    fflush(stdout);
}

int GetKeUpPress(void) { return 0; }
int GetKeDownPress(void) { return 0; }

float C02_Param(int param) { return param >= 0 && param < 15 ? params[param] : 0; }
int C02_Model(int param) { return param >= 0 && param < 15 ? models[param] : 0; }
