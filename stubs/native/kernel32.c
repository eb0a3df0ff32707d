/* Stand-in for the Windows Kernel32 calls the program makes (AppUtil.GetDriveType / GetVolumeInformation,
   PortSettings.QueryDosDevice), answering from this Linux machine. Mono loads it for "Kernel32.dll" / "kernel32.dll". */
#include <dirent.h>
#include <errno.h>
#include <limits.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>

/* /proc/self/mounts writes blanks and such as \040 */
static void unescape(char *s)
{
	char *o = s, oct[4] = { 0 };
	while (*s) {
		if (s[0] == '\\' && s[1] >= '0' && s[1] <= '7' && s[2] && s[3]) {
			memcpy(oct, s + 1, 3);
			*o++ = (char)strtol(oct, NULL, 8);
			s += 4;
		} else
			*o++ = *s++;
	}
	*o = 0;
}

/* file system type and device of the mount point root (trailing separators ignored); 0 when root is no mount point */
static int find_mount(const char *root, char *type, char *dev)
{
	char p[PATH_MAX], line[1536], d[512], m[512], t[64];
	size_t n;
	int found = 0;
	FILE *f;
	snprintf(p, sizeof p, "%s", root);
	for (n = strlen(p); n > 1 && (p[n - 1] == '/' || p[n - 1] == '\\'); )
		p[--n] = 0;
	if (!(f = fopen("/proc/self/mounts", "r")))
		return 0;
	while (fgets(line, sizeof line, f))
		if (sscanf(line, "%511s %511s %63s", d, m, t) == 3 && (unescape(m), strcmp(m, p) == 0)) {
			strcpy(type, t);
			strcpy(dev, d);
			found = 1;	/* the last mount on a point is the one seen */
		}
	fclose(f);
	return found;
}

/* a file system without a block device (proc, sysfs, tmpfs ...) per /proc/filesystems */
static int is_pseudo(const char *type)
{
	char line[128], a[64], b[64];
	int r = 0;
	FILE *f = fopen("/proc/filesystems", "r");
	if (!f)
		return 0;
	while (fgets(line, sizeof line, f))
		if (sscanf(line, "%63s %63s", a, b) == 2 && !strcmp(a, "nodev") && !strcmp(b, type))
			r = 1;
	fclose(f);
	return r;
}

/* Win32 drive types: 1 no root directory, 2 removable, 3 fixed */
int64_t GetDriveType(const char *root)
{
	char type[64], dev[512];
	if (!root || !find_mount(root, type, dev))
		return 1;
	if (!strcmp(root, "/"))
		return 3;
	if (is_pseudo(type))
		return 1;
	if (!strncmp(root, "/media/", 7) || !strncmp(root, "/mnt/", 5))
		return 2;
	return 3;
}

/* volume label (name of the /dev/disk/by-label link to the mount's device) and file system name; 0 when root is no drive */
int64_t GetVolumeInformation(const char *root, char *name, int64_t nameSize, int64_t serial, int64_t maxLen,
	int64_t flags, char *fsName, int64_t fsSize)
{
	char type[64], dev[512], link[PATH_MAX], real[PATH_MAX], target[PATH_MAX], label[256] = "";
	struct dirent *e;
	DIR *d;
	if (!root || GetDriveType(root) == 1 || !find_mount(root, type, dev))
		return 0;
	if (realpath(dev, real) && (d = opendir("/dev/disk/by-label")) != NULL) {
		while ((e = readdir(d)) != NULL) {
			snprintf(link, sizeof link, "/dev/disk/by-label/%s", e->d_name);
			if (e->d_name[0] != '.' && realpath(link, target) && !strcmp(target, real))
				snprintf(label, sizeof label, "%s", e->d_name);
		}
		closedir(d);
	}
	if (name && nameSize > 0)
		snprintf(name, (size_t)nameSize, "%s", label);
	if (fsName && fsSize > 0)
		snprintf(fsName, (size_t)fsSize, "%s", type);
	return 1;
}

/* name NULL: "COM1\0COM2\0...\0" for the serial devices under /dev (ttyS*, ttyUSB*, ttyACM*, in that order);
   name "COMn": the path of the n-th one. Returns the characters stored, or 0 with the Win32 error in errno. */
uint32_t QueryDosDevice(const char *name, char *buf, uint32_t max)
{
	static const char *kinds[] = { "ttyS", "ttyUSB", "ttyACM" };
	char path[64], item[64];
	uint32_t len = 0;
	int i, n, k = 0, found = 0;
	for (i = 0; i < 3; i++)
		for (n = 0; n < 64; n++) {
			snprintf(path, sizeof path, "/dev/%s%d", kinds[i], n);
			if (access(path, F_OK) != 0)
				continue;
			snprintf(item, sizeof item, "COM%d", ++k);
			if (name && strcmp(name, item) != 0)
				continue;
			found = 1;
			if (name)
				snprintf(item, sizeof item, "%s", path);
			if (len + strlen(item) + 2 > max) {
				errno = 122;	/* ERROR_INSUFFICIENT_BUFFER */
				return 0;
			}
			strcpy(buf + len, item);
			len += (uint32_t)strlen(item) + 1;
		}
	if (name && !found) {
		errno = 2;	/* ERROR_FILE_NOT_FOUND */
		return 0;
	}
	buf[len++] = 0;
	return len;
}
