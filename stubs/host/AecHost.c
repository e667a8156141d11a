/* Stand-in for the CAD host program's native side (libAecHost.so): only the host functions that the
 * module's jobs call, with the record layouts in DESIGN.md. Text is UTF-16, as C# char. */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

typedef struct { uint16_t *text; } AecRmCString;
typedef struct { AecRmCString dbPath; } AecRcpDbFingerprint;
typedef struct { int32_t typeId; int32_t rowId; } AecRcpCompId;
typedef struct { AecRmCString name; int32_t mdiAware; int32_t state; } AecAppDbx;

static uint16_t empty[1];

static uint16_t *copy_text(const uint16_t *text)
{
    size_t length = 0;
    while (text && text[length])
        length++;
    uint16_t *copy = calloc(length + 1, sizeof(uint16_t));
    if (length)
        memcpy(copy, text, length * sizeof(uint16_t));
    return copy;
}

/* Strings */
AecRmCString *ConstructRmString(AecRmCString *str, const uint16_t *text)
{
    str->text = copy_text(text);
    return str;
}

uint16_t *GetString(AecRmCString *str)
{
    return str->text ? str->text : empty;
}

int32_t GetStringLength(AecRmCString *str)
{
    int32_t length = 0;
    while (str->text && str->text[length])
        length++;
    return length;
}

/* Fingerprint */
AecRcpDbFingerprint *ConstructFingerprint(AecRcpDbFingerprint *fingerprint)
{
    fingerprint->dbPath.text = copy_text(NULL);
    return fingerprint;
}

int32_t SetFingerprintDbPath(AecRcpDbFingerprint *fingerprint, AecRmCString *value)
{
    free(fingerprint->dbPath.text);
    fingerprint->dbPath.text = copy_text(value->text);
    return 0;
}

AecRmCString *GetFingerprintDbPath(AecRcpDbFingerprint *fingerprint)
{
    return &fingerprint->dbPath;
}

/* Component ids */
AecRcpCompId *ConstructCompId(AecRcpCompId *compId)
{
    compId->typeId = 0;
    compId->rowId = 0;
    return compId;
}

int32_t SetCompTypeId(AecRcpCompId *compId, int32_t id) { compId->typeId = id; return 0; }
int32_t SetCompRowId(AecRcpCompId *compId, int32_t id) { compId->rowId = id; return 0; }
int32_t GetCompTypeId(AecRcpCompId *compId) { return compId->typeId; }
int32_t GetCompRowId(AecRcpCompId *compId) { return compId->rowId; }

/* Memory: the module's operator new */
void *new(uint64_t size)
{
    return malloc(size);
}

/* The floating-window hook: on at start */
static int32_t hookEnabled = 1;

void EnableFloatingWindowsHook(int32_t enable) { hookEnabled = enable; }
int32_t FloatingWindowsHookEnabled(void) { return hookEnabled; }

/* The host's COM application object: IUnknown and IDispatch slots; the IDispatch calls answer
 * E_NOTIMPL. */
typedef struct Application { const void **vtable; int32_t refs; } Application;

static int32_t QueryInterface(Application *self, const void *iid, void **object)
{
    (void)iid;
    *object = self;
    self->refs++;
    return 0;
}

static uint32_t AddRef(Application *self) { return (uint32_t)++self->refs; }
static uint32_t Release(Application *self) { return (uint32_t)--self->refs; }
static int32_t NotImplemented(void) { return (int32_t)0x80004001; }

static const void *applicationVtable[] = {
    (void *)QueryInterface, (void *)AddRef, (void *)Release,
    (void *)NotImplemented, (void *)NotImplemented, (void *)NotImplemented, (void *)NotImplemented,
};
static Application application = { applicationVtable, 1 };

void *AcadGetIDispatch(uint8_t addRef)
{
    if (addRef)
        AddRef(&application);
    return &application;
}

/* The app's life with the host: each step is recorded in state (1 init, 2 commands, 3 quit). */
AecAppDbx *ConstructAppDbx(AecAppDbx *app, const uint16_t *name, void *instance, const uint16_t *registryKey)
{
    (void)instance;
    (void)registryKey;
    app->name.text = copy_text(name);
    app->mdiAware = 0;
    app->state = 0;
    return app;
}

AecRmCString *GetAppName(AecAppDbx *app) { return &app->name; }
void *GetAppPointer(AecAppDbx *app) { return app; }
uint8_t acrxRegisterAppMDIAware(AecAppDbx *app) { app->mdiAware = 1; return 1; }
int32_t BaseInitApp(AecAppDbx *app) { app->state = 1; return 0; }
int32_t BaseRegisterCommands(AecAppDbx *app) { app->state = 2; return 0; }
int32_t BaseQuitApp(AecAppDbx *app) { app->state = 3; return 0; }
