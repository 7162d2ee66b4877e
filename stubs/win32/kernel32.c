/*
 * Stand-in for the Windows kernel32.dll on Linux, loaded by Mono as libkernel32.so for
 * DllImport("kernel32"). Only the calls the project makes, with their Windows signatures:
 * - GetPrivateProfileString / WritePrivateProfileString on a real ini file (UTF-8 text here).
 * - Mailslots: \\.\mailslot\NAME is a Unix datagram socket at /tmp/mailslot-NAME. CreateMailslot
 *   binds it, GetMailslotInfo peeks at the next message, ReadFile reads one, CreateFile on a
 *   mailslot name connects to it, WriteFile sends, CloseHandle closes and removes the socket.
 * - CreateFile on any other path opens that file or device (the LPT pass-through).
 * A HANDLE is the file descriptor; INVALID_HANDLE_VALUE is (HANDLE)-1.
 */
#include <ctype.h>
#include <errno.h>
#include <fcntl.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/socket.h>
#include <sys/un.h>
#include <unistd.h>

#define INVALID_HANDLE_VALUE ((intptr_t)-1)
#define MAILSLOT_NO_MESSAGE 0xFFFFFFFFu
#define GENERIC_READ 0x80000000u
#define GENERIC_WRITE 0x40000000u
#define CREATE_NEW 1
#define CREATE_ALWAYS 2
#define OPEN_EXISTING 3
#define OPEN_ALWAYS 4
#define TRUNCATE_EXISTING 5
#define MAILSLOT_PREFIX "\\\\.\\mailslot\\"
#define MAX_SLOTS 64

/* ---- ini files ---- */

static char *trim(char *s)
{
    while (isspace((unsigned char)*s))
        s++;
    char *end = s + strlen(s);
    while (end > s && isspace((unsigned char)end[-1]))
        *--end = '\0';
    return s;
}

/* A line "[name]" gives the section name in place; otherwise NULL. */
static char *section_of(char *line)
{
    char *s = trim(line);
    char *close = strchr(s, ']');
    if (*s != '[' || close == NULL)
        return NULL;
    *close = '\0';
    return trim(s + 1);
}

/* A line "key=value" splits in place; otherwise 0. */
static int split_key(char *line, char **key, char **value)
{
    char *eq = strchr(line, '=');
    if (eq == NULL)
        return 0;
    *eq = '\0';
    *key = trim(line);
    *value = trim(eq + 1);
    return 1;
}

uint32_t GetPrivateProfileString(const char *section, const char *key, const char *def, char *buf,
                                 uint32_t size, const char *file)
{
    char line[4096];
    const char *found = def != NULL ? def : "";
    char value_copy[4096];
    FILE *in = fopen(file, "r");
    if (in != NULL)
    {
        int in_section = 0;
        while (fgets(line, sizeof line, in) != NULL)
        {
            char copy[4096], *name, *k, *v;
            strcpy(copy, line);
            if ((name = section_of(copy)) != NULL)
                in_section = strcasecmp(name, section) == 0;
            else if (in_section && split_key(line, &k, &v) && strcasecmp(k, key) == 0)
            {
                strcpy(value_copy, v);
                found = value_copy;
                break;
            }
        }
        fclose(in);
    }
    if (buf == NULL || size == 0)
        return 0;
    size_t n = strlen(found);
    if (n > size - 1)
    {
        n = size - 1;
        while (n > 0 && ((unsigned char)found[n] & 0xC0) == 0x80)
            n--; /* never cut a UTF-8 character in two */
    }
    memcpy(buf, found, n);
    buf[n] = '\0';
    return (uint32_t)n;
}

int WritePrivateProfileString(const char *section, const char *key, const char *value, const char *file)
{
    char *text = NULL;
    size_t len = 0;
    FILE *in = fopen(file, "r");
    if (in != NULL)
    {
        fseek(in, 0, SEEK_END);
        len = (size_t)ftell(in);
        fseek(in, 0, SEEK_SET);
        text = malloc(len + 1);
        len = fread(text, 1, len, in);
        text[len] = '\0';
        fclose(in);
    }
    char tmp[4096];
    snprintf(tmp, sizeof tmp, "%s.tmp", file);
    FILE *out = fopen(tmp, "w");
    if (out == NULL)
    {
        free(text);
        return 0;
    }
    int in_section = 0, section_seen = 0, done = 0;
    char *p = text;
    while (p != NULL && *p)
    {
        char *eol = strchr(p, '\n');
        size_t l = eol != NULL ? (size_t)(eol - p + 1) : strlen(p);
        char line[4096], copy[4096], *name, *k, *v;
        snprintf(line, sizeof line, "%.*s", (int)l, p);
        strcpy(copy, line);
        if ((name = section_of(copy)) != NULL)
        {
            if (in_section && !done && value != NULL)
            {
                fprintf(out, "%s=%s\r\n", key, value); /* the key is new: end of its section */
                done = 1;
            }
            in_section = strcasecmp(name, section) == 0;
            section_seen |= in_section;
        }
        else if (in_section && !done && (strcpy(copy, line), split_key(copy, &k, &v)) && strcasecmp(k, key) == 0)
        {
            if (value != NULL)
                fprintf(out, "%s=%s\r\n", key, value); /* replaced in place; NULL deletes it */
            done = 1;
            p += l;
            continue;
        }
        fputs(line, out);
        if (eol == NULL)
            fputs("\r\n", out);
        p += l;
    }
    if (!done && value != NULL)
    {
        if (!section_seen)
            fprintf(out, "[%s]\r\n", section);
        fprintf(out, "%s=%s\r\n", key, value);
    }
    free(text);
    fclose(out);
    return rename(tmp, file) == 0;
}

/* ---- mailslots and files ---- */

static struct
{
    int fd;
    char path[108];
} slots[MAX_SLOTS];

static int slot_path(const char *name, struct sockaddr_un *addr)
{
    if (strncasecmp(name, MAILSLOT_PREFIX, strlen(MAILSLOT_PREFIX)) != 0)
        return 0;
    memset(addr, 0, sizeof *addr);
    addr->sun_family = AF_UNIX;
    snprintf(addr->sun_path, sizeof addr->sun_path, "/tmp/mailslot-%s", name + strlen(MAILSLOT_PREFIX));
    for (char *c = addr->sun_path + 5; *c; c++)
        if (*c == '\\' || *c == '/')
            *c = '_';
    return 1;
}

intptr_t CreateMailslot(const char *name, uint32_t max_size, uint32_t read_timeout, void *security)
{
    struct sockaddr_un addr;
    if (!slot_path(name, &addr))
        return INVALID_HANDLE_VALUE;
    int fd = socket(AF_UNIX, SOCK_DGRAM, 0);
    if (fd < 0)
        return INVALID_HANDLE_VALUE;
    unlink(addr.sun_path); /* a socket left behind by a process that died */
    if (bind(fd, (struct sockaddr *)&addr, sizeof addr) != 0)
    {
        close(fd);
        return INVALID_HANDLE_VALUE;
    }
    for (int i = 0; i < MAX_SLOTS; i++)
        if (slots[i].path[0] == '\0')
        {
            slots[i].fd = fd;
            strcpy(slots[i].path, addr.sun_path);
            break;
        }
    return fd;
}

int GetMailslotInfo(intptr_t h, uint32_t *max_size, uint32_t *next_size, uint32_t *count, uint32_t *timeout)
{
    char probe;
    ssize_t n = recv((int)h, &probe, 1, MSG_PEEK | MSG_TRUNC | MSG_DONTWAIT);
    if (n < 0 && errno != EAGAIN && errno != EWOULDBLOCK)
        return 0;
    if (next_size != NULL)
        *next_size = n < 0 ? MAILSLOT_NO_MESSAGE : (uint32_t)n;
    if (count != NULL)
        *count = n < 0 ? 0 : 1; /* a datagram socket tells only whether a message waits */
    return 1;
}

int ReadFile(intptr_t h, void *buf, uint32_t size, uint32_t *read_count, void *overlapped)
{
    ssize_t n = read((int)h, buf, size);
    if (read_count != NULL)
        *read_count = n < 0 ? 0 : (uint32_t)n;
    return n >= 0;
}

int WriteFile(intptr_t h, const void *buf, uint32_t size, uint32_t *written, void *overlapped)
{
    ssize_t n = write((int)h, buf, size);
    if (written != NULL)
        *written = n < 0 ? 0 : (uint32_t)n;
    return n >= 0 && (uint32_t)n == size;
}

intptr_t CreateFile(const char *name, uint32_t access, uint32_t share, void *security, uint32_t creation,
                    uint32_t flags, intptr_t template_file)
{
    struct sockaddr_un addr;
    if (slot_path(name, &addr))
    {
        int fd = socket(AF_UNIX, SOCK_DGRAM, 0);
        if (fd < 0)
            return INVALID_HANDLE_VALUE;
        if (connect(fd, (struct sockaddr *)&addr, sizeof addr) != 0)
        {
            close(fd);
            return INVALID_HANDLE_VALUE;
        }
        return fd;
    }
    int mode = (access & GENERIC_READ) && (access & GENERIC_WRITE) ? O_RDWR
               : (access & GENERIC_WRITE)                         ? O_WRONLY
                                                                  : O_RDONLY;
    switch (creation)
    {
    case CREATE_NEW: mode |= O_CREAT | O_EXCL; break;
    case CREATE_ALWAYS: mode |= O_CREAT | O_TRUNC; break;
    case OPEN_ALWAYS: mode |= O_CREAT; break;
    case TRUNCATE_EXISTING: mode |= O_TRUNC; break;
    }
    int fd = open(name, mode, 0644);
    return fd < 0 ? INVALID_HANDLE_VALUE : fd;
}

int CloseHandle(intptr_t h)
{
    for (int i = 0; i < MAX_SLOTS; i++)
        if (slots[i].path[0] != '\0' && slots[i].fd == (int)h)
        {
            unlink(slots[i].path);
            slots[i].path[0] = '\0';
        }
    return close((int)h) == 0;
}
