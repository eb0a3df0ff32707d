/* Stand-in for the device maker's converter scrbin.dll (FileManager/ScrBin.cs): the project's script (INI) files to the
   binary files exported to the device, and back. A binary file is "SCB1" followed by one block per script file: records
   'S' section name, 'K' key and value (each string a 2-byte little-endian length and its bytes), then 'E'.
   The playlist goes to two files: playlists numbered above 500 (BGM) to the BGM binary, the others (CM) to the CM binary.
   Returns 1 when done, -1 when a file can't be opened, -2 when one can't be closed, -3 when a binary is not in this form. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define ERR_OPEN	-1
#define ERR_CLOSE	-2
#define ERR_CONV	-3
#define MAX_LINE	4096

/* the program joins paths with '\' */
static FILE *open_file(const char *name, const char *mode)
{
	char path[MAX_LINE], *p;
	if (!name)
		return NULL;
	snprintf(path, sizeof path, "%s", name);
	for (p = path; *p; p++)
		if (*p == '\\')
			*p = '/';
	return fopen(path, mode);
}

static int close_all(FILE **f, int n, int ret)
{
	int i;
	for (i = 0; i < n; i++)
		if (f[i] && fclose(f[i]) == EOF && ret > 0)
			ret = ERR_CLOSE;
	return ret;
}

static void put_str(FILE *o, const char *s, size_t n)
{
	fputc((int)(n & 0xff), o);
	fputc((int)(n >> 8), o);
	fwrite(s, 1, n, o);
}

static int get_str(FILE *in, char *s)
{
	int lo = fgetc(in), hi = fgetc(in);
	size_t n = (size_t)(lo | hi << 8);
	if (lo == EOF || hi == EOF || n >= MAX_LINE || fread(s, 1, n, in) != n)
		return ERR_CONV;
	s[n] = 0;
	return 0;
}

/* script lines as the program's INIFile reads them: "[section]" and "key=value" inside a section */
static void scr2blk(FILE *in, FILE *out, FILE *bgm)
{
	char line[MAX_LINE], *eq;
	size_t n;
	FILE *o = NULL;
	while (fgets(line, sizeof line, in)) {
		n = strcspn(line, "\r\n");
		line[n] = 0;
		if (line[0] == '[' && n > 1 && line[n - 1] == ']') {
			o = (bgm && atoi(line + 1) > 500) ? bgm : out;
			fputc('S', o);
			put_str(o, line + 1, n - 2);
		} else if (o && line[0] != ';' && (eq = strchr(line, '=')) != NULL) {
			fputc('K', o);
			put_str(o, line, (size_t)(eq - line));
			put_str(o, eq + 1, strlen(eq + 1));
		}
	}
	fputc('E', out);
	if (bgm)
		fputc('E', bgm);
}

/* one block back to script lines, as the program's INIFile writes them */
static int blk2scr(FILE *in, FILE *out)
{
	char a[MAX_LINE], b[MAX_LINE];
	int c;
	while ((c = fgetc(in)) == 'S' || c == 'K') {
		if (get_str(in, a) || (c == 'K' && get_str(in, b)))
			return ERR_CONV;
		if (c == 'S')
			fprintf(out, "[%s]\r\n", a);
		else
			fprintf(out, "%s=%s\r\n", a, b);
	}
	return c == 'E' ? 0 : ERR_CONV;
}

static int magic(FILE *in)
{
	char m[4];
	return fread(m, 1, 4, in) == 4 && !memcmp(m, "SCB1", 4) ? 0 : ERR_CONV;
}

short Exp_scr2bin_plist_convert(const char *plist, const char *cmBin, const char *bgmBin)
{
	FILE *f[3] = { NULL, NULL, NULL };
	if (!(f[0] = open_file(plist, "rb")) || !(f[1] = open_file(cmBin, "wb")) || !(f[2] = open_file(bgmBin, "wb")))
		return (short)close_all(f, 3, ERR_OPEN);
	fputs("SCB1", f[1]);
	fputs("SCB1", f[2]);
	scr2blk(f[0], f[1], f[2]);
	return (short)close_all(f, 3, 1);
}

short Exp_scr2bin_sch_convert(const char *sch, const char *pat, const char *key, const char *schBin, const char *kcfBin)
{
	FILE *f[5] = { NULL, NULL, NULL, NULL, NULL };
	if (!(f[0] = open_file(sch, "rb")) || !(f[1] = open_file(pat, "rb")) || !(f[2] = open_file(key, "rb"))
		|| !(f[3] = open_file(schBin, "wb")) || !(f[4] = open_file(kcfBin, "wb")))
		return (short)close_all(f, 5, ERR_OPEN);
	fputs("SCB1", f[3]);
	scr2blk(f[0], f[3], NULL);
	scr2blk(f[1], f[3], NULL);
	fputs("SCB1", f[4]);
	scr2blk(f[2], f[4], NULL);
	return (short)close_all(f, 5, 1);
}

short Exp_bin2scr_sch_convert(const char *schBin, const char *kcfBin, const char *sch, const char *pat, const char *key)
{
	FILE *f[5] = { NULL, NULL, NULL, NULL, NULL };
	int ret;
	if (!(f[0] = open_file(schBin, "rb")) || !(f[1] = open_file(kcfBin, "rb")) || !(f[2] = open_file(sch, "wb"))
		|| !(f[3] = open_file(pat, "wb")) || !(f[4] = open_file(key, "wb")))
		return (short)close_all(f, 5, ERR_OPEN);
	ret = (magic(f[0]) || blk2scr(f[0], f[2]) || blk2scr(f[0], f[3]) || magic(f[1]) || blk2scr(f[1], f[4])) ? ERR_CONV : 1;
	return (short)close_all(f, 5, ret);
}

/* either binary may be NULL */
short Exp_bin2scr_plist_convert(const char *plist, const char *cmBin, const char *bgmBin)
{
	FILE *f[3] = { NULL, NULL, NULL };
	int i, ret = 1;
	if ((cmBin && !(f[1] = open_file(cmBin, "rb"))) || (bgmBin && !(f[2] = open_file(bgmBin, "rb")))
		|| !(f[0] = open_file(plist, "wb")))
		return (short)close_all(f, 3, ERR_OPEN);
	for (i = 1; i < 3 && ret > 0; i++)
		if (f[i] && (magic(f[i]) || blk2scr(f[i], f[0])))
			ret = ERR_CONV;
	return (short)close_all(f, 3, ret);
}
