/* Stand-in for \Windows\SmartSntpCore.dll (the device's SNTP client and ping helper), for CalnoRix
 * under Mono on Linux x86-64.
 *
 * Real work:
 *   SyncDateTimeServer(server) - one SNTP request (RFC 4330, mode 3, 48 bytes over UDP) to
 *                                "host[:port]" (default port 123), 3 s at most; the server's
 *                                transmit time is handed to coredll's SetLocalTime, which moves
 *                                only the process-local clock (link against libcoredll.so).
 *   SyncDateTime()             - the same request to the server named by the environment variable
 *                                CALNORIX_SNTP_SERVER (the device's configured server); 0 without it.
 *   Ping(host, size, ...)      - one ICMP echo to the host name or IPv4 address given, 1 s at most;
 *                                raw socket, or an unprivileged ICMP datagram socket if raw is refused.
 */
#define _GNU_SOURCE
#include <arpa/inet.h>
#include <errno.h>
#include <netdb.h>
#include <netinet/in.h>
#include <netinet/ip.h>
#include <netinet/ip_icmp.h>
#include <poll.h>
#include <stdlib.h>
#include <string.h>
#include <sys/socket.h>
#include <time.h>
#include <unistd.h>
#include "wince.h"

#define NTP_UNIX_DELTA 2208988800u      /* seconds from 1900-01-01 to 1970-01-01 */

static int64_t mono_us(void) { return clock_us(CLOCK_MONOTONIC); }

/* Waits until fd is readable or the deadline (monotonic us) passes; 1 when readable. A signal
 * (Mono suspends threads with signals for its GC) restarts the wait for the time left. */
static int wait_readable(int fd, int64_t deadline)
{
    struct pollfd p = {fd, POLLIN, 0};
    int64_t left;
    int n;

    do {
        if ((left = deadline - mono_us()) <= 0) return 0;
        n = poll(&p, 1, (int)((left + 999) / 1000));
    } while (n < 0 && errno == EINTR);
    return n > 0;
}

static uint32_t get32(const uint8_t *p)
{
    return (uint32_t)p[0] << 24 | (uint32_t)p[1] << 16 | (uint32_t)p[2] << 8 | p[3];
}

/* Resolves a host name or an IPv4 address to an IPv4 address; 1 on success. */
static int resolve4(const char *host, struct in_addr *addr)
{
    struct addrinfo hints = {0}, *ai;

    hints.ai_family = AF_INET;
    if (getaddrinfo(host, NULL, &hints, &ai) != 0) return 0;
    *addr = ((struct sockaddr_in *)ai->ai_addr)->sin_addr;
    freeaddrinfo(ai);
    return 1;
}

/* ---- SNTP -------------------------------------------------------------------------------- */

/* Opens a UDP socket connected to "host[:port]" (IPv4); -1 on failure. */
static int sntp_connect(const char *server)
{
    char host[256];
    const char *colon = strchr(server, ':');
    long port = 123;
    size_t len = colon ? (size_t)(colon - server) : strlen(server);
    struct sockaddr_in to = {0};
    int fd;

    if (colon) {
        char *end;
        port = strtol(colon + 1, &end, 10);
        if (*end || port < 1 || port > 65535) return -1;
    }
    if (len == 0 || len >= sizeof host) return -1;
    memcpy(host, server, len);
    host[len] = 0;
    to.sin_family = AF_INET;
    to.sin_port = htons((uint16_t)port);
    if (!resolve4(host, &to.sin_addr)) return -1;
    fd = socket(AF_INET, SOCK_DGRAM | SOCK_CLOEXEC, 0);
    if (fd >= 0 && connect(fd, (struct sockaddr *)&to, sizeof to) != 0) {
        close(fd);
        fd = -1;
    }
    return fd;
}

EXPORT int SyncDateTimeServer(const char *server)
{
    uint8_t req[48] = {0}, rep[68];
    struct timespec now;
    int64_t deadline = mono_us() + 3000000;
    int fd, ok = 0;

    if (!server || (fd = sntp_connect(server)) < 0) return 0;
    req[0] = (0 << 6) | (4 << 3) | 3;           /* LI 0, version 4, mode 3 (client) */
    clock_gettime(CLOCK_REALTIME, &now);        /* our transmit time, echoed as originate */
    uint32_t sec = (uint32_t)now.tv_sec + NTP_UNIX_DELTA;
    uint32_t frac = (uint32_t)(((uint64_t)now.tv_nsec << 32) / 1000000000u);
    for (int i = 0; i < 4; i++) {
        req[40 + i] = (uint8_t)(sec >> (24 - 8 * i));
        req[44 + i] = (uint8_t)(frac >> (24 - 8 * i));
    }
    if (send(fd, req, sizeof req, 0) == (ssize_t)sizeof req) {
        while (!ok && wait_readable(fd, deadline)) {
            ssize_t n = recv(fd, rep, sizeof rep, 0);
            if (n < 0 && errno == ECONNREFUSED) break;      /* port unreachable */
            ok = n >= 48 && (rep[0] & 7) == 4 && (rep[0] >> 6) != 3 && rep[1] != 0 &&
                 memcmp(rep + 24, req + 40, 8) == 0 && (get32(rep + 40) || get32(rep + 44));
        }
    }
    close(fd);
    if (ok) {
        uint32_t ntp = get32(rep + 40);
        int64_t unix_s = (int64_t)ntp - NTP_UNIX_DELTA + (ntp & 0x80000000u ? 0 : 1LL << 32);
        time_t secs = (time_t)unix_s;           /* MSB clear: NTP era 1 (after 2036) */
        struct tm tm;
        SYSTEMTIME st;

        localtime_r(&secs, &tm);
        systemtime_from_tm(&st, &tm, (uint16_t)((uint64_t)get32(rep + 44) * 1000 >> 32));
        ok = SetLocalTime(&st);
    }
    return ok;
}

/* The device's configured time server is the setting CALNORIX_SNTP_SERVER ("host[:port]"). */
EXPORT int SyncDateTime(void) { return SyncDateTimeServer(getenv("CALNORIX_SNTP_SERVER")); }

/* ---- Ping -------------------------------------------------------------------------------- */

static uint16_t icmp_checksum(const uint8_t *p, size_t n)
{
    uint32_t sum = 0;

    for (; n > 1; p += 2, n -= 2) sum += (uint32_t)p[0] << 8 | p[1];
    if (n) sum += (uint32_t)p[0] << 8;
    while (sum >> 16) sum = (sum & 0xFFFF) + (sum >> 16);
    return (uint16_t)~sum;
}

/* Waits for our echo reply from `to` (buf holds IP header + reply); fills the results; 1 on a
 * reply within 1 s of start. */
static int ping_reply(int fd, int raw, const struct sockaddr_in *to, uint16_t id, uint16_t seq,
                      uint8_t *buf, size_t bufSize, int64_t start, int *packetBytes,
                      int64_t *roundTrip, int *ttl)
{
    while (wait_readable(fd, start + 1000000)) {
        struct sockaddr_in from = {0};
        char ctl[64];
        struct iovec iov = {buf, bufSize};
        struct msghdr mh = {&from, sizeof from, &iov, 1, ctl, sizeof ctl, 0};
        ssize_t n = recvmsg(fd, &mh, 0);
        size_t hl = 0;
        int t = -1;

        if (n <= 0 || from.sin_addr.s_addr != to->sin_addr.s_addr) continue;
        if (raw) {                              /* raw: IP header first, TTL in it */
            hl = (size_t)(buf[0] & 0x0F) * 4;
            t = buf[8];
        } else {                                /* datagram: TTL from IP_RECVTTL */
            for (struct cmsghdr *c = CMSG_FIRSTHDR(&mh); c; c = CMSG_NXTHDR(&mh, c))
                if (c->cmsg_level == IPPROTO_IP && c->cmsg_type == IP_TTL)
                    memcpy(&t, CMSG_DATA(c), sizeof t);
        }
        if ((size_t)n < hl + 8 || buf[hl] != ICMP_ECHOREPLY ||
            ((buf[hl + 6] << 8) | buf[hl + 7]) != seq ||
            (raw && ((buf[hl + 4] << 8) | buf[hl + 5]) != id))  /* datagram: kernel sets id */
            continue;
        if (packetBytes) *packetBytes = (int)(n - hl - 8);
        if (roundTrip) *roundTrip = (mono_us() - start) / 1000;
        if (ttl) *ttl = t;
        return 1;
    }
    return 0;
}

/* isICMP is ignored: the reply is always an ICMP echo. */
EXPORT int Ping(const char *ip, int dataSize, int *packetBytes, int64_t *roundTrip, int *ttl,
                int isICMP)
{
    struct sockaddr_in to = {0};
    size_t size = dataSize < 0 ? 0 : dataSize > 65000 ? 65000 : (size_t)dataSize;
    uint16_t id = (uint16_t)getpid(), seq = (uint16_t)mono_us(), sum;
    uint8_t *pkt;                               /* request, then room for the reply */
    int fd, raw = 1, ok = 0, one = 1;
    int64_t start;

    to.sin_family = AF_INET;
    if (!ip || !resolve4(ip, &to.sin_addr) || !(pkt = calloc(1, 8 + size + 68 + size)))
        return 0;
    pkt[0] = ICMP_ECHO;
    pkt[4] = id >> 8, pkt[5] = id & 0xFF, pkt[6] = seq >> 8, pkt[7] = seq & 0xFF;
    for (size_t i = 0; i < size; i++) pkt[8 + i] = (uint8_t)('a' + i % 23);
    sum = icmp_checksum(pkt, 8 + size);
    pkt[2] = sum >> 8, pkt[3] = sum & 0xFF;

    if ((fd = socket(AF_INET, SOCK_RAW | SOCK_CLOEXEC, IPPROTO_ICMP)) < 0) {
        raw = 0;                                /* not privileged: ICMP datagram socket */
        if ((fd = socket(AF_INET, SOCK_DGRAM | SOCK_CLOEXEC, IPPROTO_ICMP)) >= 0)
            setsockopt(fd, IPPROTO_IP, IP_RECVTTL, &one, sizeof one);
    }
    start = mono_us();
    if (fd >= 0 &&
        sendto(fd, pkt, 8 + size, 0, (struct sockaddr *)&to, sizeof to) == (ssize_t)(8 + size))
        ok = ping_reply(fd, raw, &to, id, seq, pkt + 8 + size, 68 + size, start, packetBytes,
                        roundTrip, ttl);
    if (fd >= 0) close(fd);
    free(pkt);
    return ok;
}
