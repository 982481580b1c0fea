/*
 * Stand-in for the Windows print spooler (winspool.drv) as FaxImagePrint.PrintToNetwork uses it:
 * OpenPrinterA, StartDocPrinterA, StartPagePrinter, WritePrinter, EndPagePrinter, EndDocPrinter,
 * ClosePrinter. A printer named \\127.0.0.1\<port> (or \\localhost\<port>) is a raw (port 9100
 * style) printer: the job's bytes go to that TCP port on this machine. Any other host is refused.
 * A document with an output file is written to that file instead.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>
#include <arpa/inet.h>
#include <netinet/in.h>
#include <sys/socket.h>

typedef struct { char *pDocName; char *pOutputFile; char *pDataType; } DOCINFOA;
typedef struct { int port; int sock; FILE *file; } Printer;

int OpenPrinterA(const char *name, void **handle, long pd)
{
    char host[64];
    int port;
    *handle = NULL;
    if (!name || sscanf(name, "\\\\%63[^\\]\\%d", host, &port) != 2)
        return 0;
    if (strcmp(host, "127.0.0.1") != 0 && strcmp(host, "localhost") != 0)
        return 0;
    Printer *p = calloc(1, sizeof(Printer));
    p->port = port;
    p->sock = -1;
    *handle = p;
    return 1;
}

int StartDocPrinterA(void *handle, int level, DOCINFOA *di)
{
    Printer *p = handle;
    if (!p)
        return 0;
    if (di && di->pOutputFile && *di->pOutputFile)
        return (p->file = fopen(di->pOutputFile, "wb")) != NULL;
    struct sockaddr_in a;
    memset(&a, 0, sizeof a);
    a.sin_family = AF_INET;
    a.sin_port = htons((unsigned short)p->port);
    a.sin_addr.s_addr = htonl(INADDR_LOOPBACK);
    p->sock = socket(AF_INET, SOCK_STREAM, 0);
    if (p->sock < 0 || connect(p->sock, (struct sockaddr *)&a, sizeof a) != 0) {
        if (p->sock >= 0)
            close(p->sock);
        p->sock = -1;
        return 0;
    }
    return 1;
}

int WritePrinter(void *handle, const void *bytes, int count, int *written)
{
    Printer *p = handle;
    int done = 0;
    if (p && p->file)
        done = (int)fwrite(bytes, 1, count, p->file);
    else if (p && p->sock >= 0)
        while (done < count) {
            ssize_t n = send(p->sock, (const char *)bytes + done, count - done, 0);
            if (n <= 0)
                break;
            done += (int)n;
        }
    if (written)
        *written = done;
    return done == count;
}

int StartPagePrinter(void *handle) { return handle != NULL; }
int EndPagePrinter(void *handle) { return handle != NULL; }

int EndDocPrinter(void *handle)
{
    Printer *p = handle;
    if (!p)
        return 0;
    if (p->file)
        fclose(p->file);
    if (p->sock >= 0)
        close(p->sock);
    p->file = NULL;
    p->sock = -1;
    return 1;
}

int ClosePrinter(void *handle)
{
    free(handle);
    return 1;
}
