/* Stand-in for winspool.drv, the Windows print spooler (the calls of PrintImage.cs), built by the build
   with the machine's C compiler. It has one printer, the default, "Stand-in Printer": a document sent
   to it is written to print-job.raw next to this library (each document replaces the last one) and a
   line on standard output tells of it. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <stdint.h>
#include <stdio.h>
#include <string.h>

typedef int BOOL;
typedef struct { const uint16_t *pDocName, *pOutputFile, *pDataType; } DOCINFO;

static const char printer[] = "Stand-in Printer";
static int opened;                      /* the printer's handle is this address */
static FILE *job;
static char path[4096], doc[256];
static long written;

BOOL OpenPrinter(const char *name, void **handle, void *defaults)
{
    *handle = name == NULL || strcmp(name, printer) == 0 ? &opened : NULL;
    return *handle != NULL;
}

BOOL ClosePrinter(void *handle) { return handle == &opened; }

BOOL ResetPrinter(void *handle, void *defaults) { return handle == &opened; }

/* The record the caller reads: its first field points at the name (UTF-16), the others are empty. */
BOOL GetPrinterDriver(void *handle, const char *environment, int level, void *buffer, int size, int *needed)
{
    size_t head = 9 * sizeof(void *), chars = sizeof printer;
    *needed = (int)(head + 2 * chars);
    if (handle != &opened || buffer == NULL || size < *needed) return 0;
    memset(buffer, 0, *needed);
    uint16_t *name = (uint16_t *)((char *)buffer + head);
    for (size_t i = 0; i < chars; i++) name[i] = (uint16_t)printer[i];
    *(uint16_t **)buffer = name;
    return 1;
}

BOOL StartDocPrinter(void *handle, int level, DOCINFO *info)
{
    Dl_info self;
    if (handle != &opened || job != NULL || !dladdr((void *)StartDocPrinter, &self)) return 0;
    snprintf(path, sizeof path, "%s", self.dli_fname);
    char *slash = strrchr(path, '/');
    snprintf(slash ? slash + 1 : path, sizeof path - (slash ? slash + 1 - path : 0), "print-job.raw");
    size_t n = 0;
    for (; info->pDocName && info->pDocName[n] && n + 1 < sizeof doc; n++) doc[n] = info->pDocName[n] < 128 ? (char)info->pDocName[n] : '?';
    doc[n] = 0;
    job = fopen(path, "wb");
    written = 0;
    return job != NULL;
}

BOOL StartPagePrinter(void *handle) { return handle == &opened && job != NULL; }

BOOL WritePrinter(void *handle, const void *bytes, int count, int *done)
{
    *done = handle == &opened && job != NULL ? (int)fwrite(bytes, 1, count, job) : 0;
    written += *done;
    return *done == count;
}

BOOL EndPagePrinter(void *handle) { return handle == &opened && job != NULL; }

BOOL EndDocPrinter(void *handle)
{
    if (handle != &opened || job == NULL) return 0;
    fclose(job);
    job = NULL;
    printf("winspool: \"%s\", %ld bytes printed to %s\n", doc, written, path);
    fflush(stdout);
    return 1;
}
