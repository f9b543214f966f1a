/* Stand-in for the kernel32 calls the Chameleon wrapper (121) makes (RtlZeroMemory, RtlMoveMemory,
 * GetModuleFileName for its log); a plain stand-in, nothing else of kernel32. */
#include <string.h>
#include <unistd.h>

void RtlZeroMemory(void *destination, int length)
{
    memset(destination, 0, (size_t)length);
}

void RtlMoveMemory(void *destination, const void *source, unsigned int length)
{
    memmove(destination, source, length);
}

/* Module handle zero: the path of the running program, as the wrapper asks. */
unsigned int GetModuleFileName(void *module, char *fileName, int size)
{
    ssize_t length;
    if (module != 0 || size <= 0) return 0;
    length = readlink("/proc/self/exe", fileName, (size_t)size - 1);
    if (length < 0) return 0;
    fileName[length] = 0;
    return (unsigned int)length;
}
