/* Stand-in for the Windows mscoree.dll strong-name check (not in Mono): asks Mono's sn. */
#include <spawn.h>
#include <stdint.h>
#include <stdlib.h>
#include <sys/wait.h>

extern char **environ;

/* Mono hands CharSet.Unicode strings over as UTF-16. */
static char *utf8_path(const uint16_t *w)
{
	size_t n = 0, i = 0;
	while (w[n]) n++;
	char *s = malloc(n * 3 + 1), *p = s;
	for (; i < n; i++) {
		uint32_t c = w[i];
		if (c >= 0xD800 && c < 0xDC00 && i + 1 < n && w[i + 1] >= 0xDC00 && w[i + 1] < 0xE000)
			c = 0x10000 + ((c - 0xD800) << 10) + (w[++i] - 0xDC00);
		if (c == '\\') c = '/';
		if (c < 0x80) *p++ = c;
		else if (c < 0x800) { *p++ = 0xC0 | c >> 6; *p++ = 0x80 | (c & 0x3F); }
		else if (c < 0x10000) { *p++ = 0xE0 | c >> 12; *p++ = 0x80 | (c >> 6 & 0x3F); *p++ = 0x80 | (c & 0x3F); }
		else { *p++ = 0xF0 | c >> 18; *p++ = 0x80 | (c >> 12 & 0x3F); *p++ = 0x80 | (c >> 6 & 0x3F); *p++ = 0x80 | (c & 0x3F); }
	}
	*p = 0;
	return s;
}

int StrongNameSignatureVerificationEx(const uint16_t *filePath, int forceVerification, int *wasVerified)
{
	char *path = utf8_path(filePath);
	char *argv[] = { "sn", "-q", forceVerification ? "-vf" : "-v", path, NULL };
	posix_spawn_file_actions_t fa;
	posix_spawn_file_actions_init(&fa);
	posix_spawn_file_actions_addopen(&fa, 1, "/dev/null", 1, 0);
	posix_spawn_file_actions_addopen(&fa, 2, "/dev/null", 1, 0);
	pid_t pid;
	int status = -1, ok = 0;
	if (posix_spawnp(&pid, "sn", &fa, NULL, argv, environ) == 0 && waitpid(pid, &status, 0) == pid)
		ok = WIFEXITED(status) && WEXITSTATUS(status) == 0;
	posix_spawn_file_actions_destroy(&fa);
	free(path);
	if (wasVerified) *wasVerified = ok;
	return ok;
}
