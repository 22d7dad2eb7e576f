/* Stand-in for the three Windows registry calls in advapi32.dll that ServerConfigurator makes.
   HKEY_LOCAL_MACHINE is the folder tree named by REGISTRY_DIR: a key is a folder, a value is a
   file holding the value's raw bytes. Mono maps advapi32.dll to this library (App.config). */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/stat.h>

#define ERROR_SUCCESS 0
#define ERROR_FILE_NOT_FOUND 2
#define ERROR_MORE_DATA 234
#define HKEY_LOCAL_MACHINE ((uintptr_t) 0x80000002)
#define KEY_WOW64_32KEY 0x0200
#define REG_BINARY 3

/* subKey comes as UTF-16 (CharSet.Unicode); the handle given back is the key's folder path. */
int RegOpenKeyEx(uintptr_t hKey, const uint16_t *subKey, uint32_t options, int sam, char **phkResult)
{
    const char *root = getenv("REGISTRY_DIR");
    char key[1024] = "";
    size_t n = 0;
    struct stat st;

    if (hKey != HKEY_LOCAL_MACHINE || root == NULL)
        return ERROR_FILE_NOT_FOUND;
    for (; subKey[n] != 0 && n < sizeof key - 1; n++)
        key[n] = subKey[n] == '\\' ? '/' : (char) subKey[n];
    key[n] = 0;
    *phkResult = malloc(strlen(root) + n + 32);
    /* The 32-bit view of SOFTWARE is SOFTWARE\WOW6432Node, as on Windows. */
    if ((sam & KEY_WOW64_32KEY) && strncasecmp(key, "SOFTWARE/", 9) == 0)
        sprintf(*phkResult, "%s/%.8s/WOW6432Node/%s", root, key, key + 9);
    else
        sprintf(*phkResult, "%s/%s", root, key);
    if (stat(*phkResult, &st) != 0 || !S_ISDIR(st.st_mode)) {
        free(*phkResult);
        *phkResult = NULL;
        return ERROR_FILE_NOT_FOUND;
    }
    return ERROR_SUCCESS;
}

/* lpValueName comes as a narrow string (the default charset). With lpData NULL only the size is
   given back. */
int RegQueryValueEx(const char *hKey, const char *lpValueName, int lpReserved, uint32_t *lpType,
                    uint8_t *lpData, uint32_t *lpcbData)
{
    char path[2048];
    FILE *f;
    long size;
    int result = ERROR_SUCCESS;

    snprintf(path, sizeof path, "%s/%s", hKey, lpValueName);
    f = fopen(path, "rb");
    if (f == NULL)
        return ERROR_FILE_NOT_FOUND;
    fseek(f, 0, SEEK_END);
    size = ftell(f);
    rewind(f);
    *lpType = REG_BINARY;
    if (lpData != NULL) {
        if (*lpcbData < (uint32_t) size)
            result = ERROR_MORE_DATA;
        else
            size = (long) fread(lpData, 1, (size_t) size, f);
    }
    *lpcbData = (uint32_t) size;
    fclose(f);
    return result;
}

/* Frees the handle that RegOpenKeyEx gave back. */
int RegCloseKey(char *hKey)
{
    free(hKey);
    return ERROR_SUCCESS;
}
