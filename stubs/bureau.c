/* Stand-in for the Windows desktop (user32's EnumWindows) and the Java Access Bridge
   (WindowsAccessBridge-64.dll), which these machines lack; built into libuser32.so and
   libWindowsAccessBridge-64.so. The desktop is the text file named by STUB_WINDOWS, read anew at
   each call: one component a line, two spaces of indent a level, fields name|role|description;
   a top-level line without '|' is a window that is not Java. A window handle or a Java object
   is the number of its line, counted from 1 without the blank lines. */
#include <iconv.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

typedef struct
{
    uint16_t name[1024];
    uint16_t description[1024];
    uint16_t role[256];
    uint16_t role_en_US[256];
    uint16_t states[256];
    uint16_t states_en_US[256];
    int32_t indexInParent, childrenCount, x, y, width, height;
    int32_t accessibleComponent, accessibleAction, accessibleSelection, accessibleText,
        accessibleInterfaces;
} AccessibleContextInfo;

typedef int32_t (*EnumThreadWindowsCallback)(void *handle, void *param);

#define MAX_LIGNES 10000

static char *texte;
static char *lignes[MAX_LIGNES];
static int niveaux[MAX_LIGNES];
static int nb;

/* Reads the desktop file into lignes and niveaux; no file, no line. */
static void lire(void)
{
    const char *chemin = getenv("STUB_WINDOWS");
    FILE *f = chemin ? fopen(chemin, "rb") : NULL;
    long taille;
    char *p;

    free(texte);
    texte = NULL;
    nb = 0;
    if (!f)
        return;
    fseek(f, 0, SEEK_END);
    taille = ftell(f);
    rewind(f);
    texte = malloc(taille + 1);
    texte[fread(texte, 1, taille, f)] = 0;
    fclose(f);
    for (p = strtok(texte, "\r\n"); p && nb < MAX_LIGNES; p = strtok(NULL, "\r\n"))
    {
        size_t n = strspn(p, " ");
        if (p[n] == 0)
            continue;
        niveaux[nb] = n / 2;
        lignes[nb++] = p + n;
    }
}

/* The line of a handle, or -1. */
static int ligne(void *handle)
{
    intptr_t i = (intptr_t)handle - 1;
    lire();
    return i >= 0 && i < nb ? (int)i : -1;
}

/* The line of the index-th child of line i, or -1. */
static int enfant(int i, int index)
{
    int j;
    for (j = i + 1; j < nb && niveaux[j] > niveaux[i]; j++)
        if (niveaux[j] == niveaux[i] + 1 && index-- == 0)
            return j;
    return -1;
}

/* Copies the field that starts at source, up to '|' or the end, as UTF-16; returns its end. */
static const char *copier(uint16_t *dest, size_t taille, const char *source)
{
    const char *fin = source + strcspn(source, "|");
    size_t n = fin - source, reste = (taille - 1) * sizeof *dest;
    char *entree = (char *)source, *sortie = (char *)dest;
    iconv_t cd = iconv_open("UTF-16LE", "UTF-8");
    iconv(cd, &entree, &n, &sortie, &reste);
    iconv_close(cd);
    return fin;
}

int32_t EnumWindows(EnumThreadWindowsCallback callback, void *param)
{
    int i;
    lire();
    for (i = 0; i < nb; i++)
        if (niveaux[i] == 0 && !callback((void *)(intptr_t)(i + 1), param))
            break;
    return 1;
}

void Windows_run(void)
{
}

int32_t isJavaWindow(void *hwnd)
{
    int i = ligne(hwnd);
    return i >= 0 && niveaux[i] == 0 && strchr(lignes[i], '|') != NULL;
}

int32_t getAccessibleContextFromHWND(void *hwnd, int32_t *vmID, void **ac)
{
    if (!isJavaWindow(hwnd))
        return 0;
    *vmID = 1;
    *ac = hwnd;
    return 1;
}

void *getAccessibleChildFromContext(int32_t vmID, void *ac, int32_t index)
{
    int i = ligne(ac);
    return (void *)(intptr_t)(i < 0 ? 0 : enfant(i, index) + 1);
}

int32_t getAccessibleContextInfo(int32_t vmID, void *ac, AccessibleContextInfo *info)
{
    int i = ligne(ac);
    const char *p;

    memset(info, 0, sizeof *info);
    if (i < 0)
        return 0;
    p = copier(info->name, 1024, lignes[i]);
    if (*p)
        p = copier(info->role, 256, p + 1);
    if (*p)
        copier(info->description, 1024, p + 1);
    while (enfant(i, info->childrenCount) >= 0)
        info->childrenCount++;
    return 1;
}
