/* Stand-in for jkpipe.dll, the desktop program's native pipe library that Piper calls through
 * DllImport. The channel is the Unix socket /tmp/NAME; every message, both ways, is a 4-byte
 * little-endian length followed by that many UTF-8 bytes. One request is in flight at a time. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>
#include <sys/socket.h>
#include <sys/un.h>

static int fd = -1;
static unsigned char *reply;
static int replyLen;

/* Sends or receives exactly n bytes; MSG_NOSIGNAL keeps a closed peer from raising SIGPIPE. */
static int io(int out, unsigned char *p, int n)
{
    while (n > 0) {
        ssize_t k = out ? send(fd, p, n, MSG_NOSIGNAL) : recv(fd, p, n, 0);
        if (k <= 0)
            return 0;
        p += k;
        n -= k;
    }
    return 1;
}

static int sendMessage(unsigned char *buf, int size)
{
    unsigned char head[4] = { size, size >> 8, size >> 16, size >> 24 };
    return io(1, head, 4) && io(1, buf, size);
}

void CloseChannel()
{
    if (fd >= 0)
        close(fd);
    fd = -1;
}

/* Connects and sends the client id, as text, as the first message. 1 on success, 0 otherwise. */
int ConnectChannel(char *name, int clientID)
{
    struct sockaddr_un addr = { .sun_family = AF_UNIX };
    char id[16];
    int n = snprintf(id, sizeof id, "%d", clientID);

    CloseChannel();
    snprintf(addr.sun_path, sizeof addr.sun_path, "/tmp/%s", name);
    fd = socket(AF_UNIX, SOCK_STREAM, 0);
    if (fd < 0 || connect(fd, (struct sockaddr *)&addr, sizeof addr) != 0
        || !sendMessage((unsigned char *)id, n)) {
        CloseChannel();
        return 0;
    }
    return 1;
}

/* Sends one message and keeps its reply; returns the reply's length, or -1 on failure. */
int Request(unsigned char *buf, int size)
{
    unsigned char head[4];

    if (fd < 0 || !sendMessage(buf, size) || !io(0, head, 4))
        return -1;
    replyLen = head[0] | head[1] << 8 | head[2] << 16 | head[3] << 24;
    reply = realloc(reply, replyLen + 1);
    if (!io(0, reply, replyLen))
        return -1;
    return replyLen;
}

/* Copies the kept reply, at most len bytes; returns the count copied. */
int GetResponse(unsigned char *buf, int len)
{
    if (len > replyLen)
        len = replyLen;
    memcpy(buf, reply, len);
    return len;
}
