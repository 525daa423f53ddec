/*
 * Stand-in for the handheld OS's CoreDll.dll: only GlobalMemoryStatus, which formEncomendas
 * calls through [DllImport("CoreDll.dll")] when it loads (Show_Available_Memory_inMB).
 * It fills MEMORYSTATUS with this machine's memory figures (sysinfo, getrlimit, /proc/self/statm).
 * Build: gcc -shared -fPIC -O2 -o <dir of MobileEnc.exe>/libCoreDll.dll.so coredll.c
 * ("libCoreDll.dll.so" is one of the names Mono tries for "CoreDll.dll" in the assembly's folder,
 * so no dllmap is needed).
 */
#include <stdint.h>
#include <stdio.h>
#include <unistd.h>
#include <sys/resource.h>
#include <sys/sysinfo.h>

typedef struct {
    uint32_t dwLength;
    uint32_t dwMemoryLoad;
    uint32_t dwTotalPhys;
    uint32_t dwAvailPhys;
    uint32_t dwTotalPageFile;
    uint32_t dwAvailPageFile;
    uint32_t dwTotalVirtual;
    uint32_t dwAvailVirtual;
} MEMORYSTATUS;

/* The fields are 32-bit, as on the handheld: larger figures are capped. */
static uint32_t dword(unsigned long long v)
{
    return v > 0xFFFFFFFFull ? 0xFFFFFFFFu : (uint32_t)v;
}

void GlobalMemoryStatus(MEMORYSTATUS *ms)
{
    struct sysinfo si;
    struct rlimit rl;
    unsigned long long unit, total, avail, virt = ~0ull, used = 0, pages;
    FILE *f;

    if (sysinfo(&si) != 0)
        return;
    unit = si.mem_unit;
    total = si.totalram * unit;
    avail = (si.freeram + si.bufferram) * unit;
    if (getrlimit(RLIMIT_AS, &rl) == 0 && rl.rlim_cur != RLIM_INFINITY)
        virt = rl.rlim_cur;
    f = fopen("/proc/self/statm", "r");
    if (f) {
        if (fscanf(f, "%llu", &pages) == 1)
            used = pages * (unsigned long long)sysconf(_SC_PAGESIZE);
        fclose(f);
    }

    ms->dwLength = sizeof(MEMORYSTATUS);
    ms->dwMemoryLoad = total ? (uint32_t)(100 - avail * 100 / total) : 0;
    ms->dwTotalPhys = dword(total);
    ms->dwAvailPhys = dword(avail);
    ms->dwTotalPageFile = dword(total + si.totalswap * unit);
    ms->dwAvailPageFile = dword(avail + si.freeswap * unit);
    ms->dwTotalVirtual = dword(virt);
    ms->dwAvailVirtual = dword(virt > used ? virt - used : 0);
}
