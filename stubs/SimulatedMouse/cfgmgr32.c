/*
 * Stand-in for Windows' configuration manager (cfgmgr32.dll) on machines without Windows.
 * It holds a table of device nodes, each an instance ID and a parent, that the simulated
 * devices fill through SimCfg_AddNode as they are plugged in, and answers the three calls
 * that XVIHIDLib's NativeMethods makes, with Windows' return codes. Strings are UTF-16, as
 * .NET marshals them for the W entry points.
 */
#include <stdint.h>
#include <string.h>

#define CR_SUCCESS 0x00
#define CR_OUT_OF_MEMORY 0x02
#define CR_INVALID_POINTER 0x03
#define CR_INVALID_DEVNODE 0x05
#define CR_NO_SUCH_DEVNODE 0x0D
#define CR_BUFFER_SMALL 0x1A

#define MAX_DEVICE_ID_LEN 200
#define MAX_NODES 256

typedef uint16_t wchar16;

struct node {
    wchar16 id[MAX_DEVICE_ID_LEN];
    unsigned int parent; /* devnode handle of the parent, 0 for none */
};

/* A devnode handle is its index in the table plus one, so 0 is never a valid handle. */
static struct node nodes[MAX_NODES];
static unsigned int node_count;

static size_t id_length(const wchar16 *s)
{
    size_t n = 0;
    while (s[n] != 0)
        n++;
    return n;
}

static wchar16 upper(wchar16 c)
{
    return (c >= 'a' && c <= 'z') ? (wchar16)(c - 'a' + 'A') : c;
}

/* Instance IDs compare without regard to case, as on Windows. */
static unsigned int find(const wchar16 *id)
{
    for (unsigned int i = 0; i < node_count; i++) {
        const wchar16 *a = nodes[i].id;
        size_t k = 0;
        while (a[k] != 0 && upper(a[k]) == upper(id[k]))
            k++;
        if (a[k] == 0 && id[k] == 0)
            return i + 1;
    }
    return 0;
}

static unsigned int add(const wchar16 *id, unsigned int parent)
{
    unsigned int handle = find(id);
    if (handle == 0) {
        if (node_count == MAX_NODES || id_length(id) >= MAX_DEVICE_ID_LEN)
            return 0;
        memcpy(nodes[node_count].id, id, (id_length(id) + 1) * sizeof(wchar16));
        handle = ++node_count;
    }
    nodes[handle - 1].parent = parent;
    return handle;
}

/* Adds a node, or moves an existing one, under a parent that is added first if it is new.
   An empty or null parent ID adds a node without a parent. */
unsigned int SimCfg_AddNode(const wchar16 *instanceId, const wchar16 *parentInstanceId)
{
    unsigned int parent = 0;
    if (instanceId == 0)
        return CR_INVALID_POINTER;
    if (parentInstanceId != 0 && parentInstanceId[0] != 0) {
        parent = find(parentInstanceId);
        if (parent == 0 && (parent = add(parentInstanceId, 0)) == 0)
            return CR_OUT_OF_MEMORY;
    }
    return add(instanceId, parent) == 0 ? CR_OUT_OF_MEMORY : CR_SUCCESS;
}

unsigned int CM_Locate_DevNodeW(unsigned int *pdnDevInst, const wchar16 *pDeviceID, unsigned int ulFlags)
{
    (void)ulFlags;
    if (pdnDevInst == 0)
        return CR_INVALID_POINTER;
    *pdnDevInst = pDeviceID == 0 ? 0 : find(pDeviceID);
    return *pdnDevInst == 0 ? CR_NO_SUCH_DEVNODE : CR_SUCCESS;
}

unsigned int CM_Get_Parent(unsigned int *pdnDevInst, unsigned int dnDevInst, unsigned int ulFlags)
{
    (void)ulFlags;
    if (pdnDevInst == 0)
        return CR_INVALID_POINTER;
    *pdnDevInst = 0;
    if (dnDevInst == 0 || dnDevInst > node_count)
        return CR_INVALID_DEVNODE;
    if (nodes[dnDevInst - 1].parent == 0)
        return CR_NO_SUCH_DEVNODE;
    *pdnDevInst = nodes[dnDevInst - 1].parent;
    return CR_SUCCESS;
}

unsigned int CM_Get_Device_IDW(unsigned int dnDevInst, wchar16 *Buffer, unsigned int BufferLen, unsigned int ulFlags)
{
    (void)ulFlags;
    if (Buffer == 0)
        return CR_INVALID_POINTER;
    if (dnDevInst == 0 || dnDevInst > node_count)
        return CR_INVALID_DEVNODE;
    size_t length = id_length(nodes[dnDevInst - 1].id);
    if (length >= BufferLen)
        return CR_BUFFER_SMALL;
    memcpy(Buffer, nodes[dnDevInst - 1].id, (length + 1) * sizeof(wchar16));
    return CR_SUCCESS;
}
