/* Stand-in for kernel32.dll's GetTickCount, which Mono on Linux lacks (Form1.MySleep calls it).
   Built as a shared library and loaded with LD_PRELOAD by ./start and the test command. */
#include <time.h>

unsigned int GetTickCount(void)
{
	struct timespec ts;
	clock_gettime(CLOCK_MONOTONIC, &ts);
	return (unsigned int)(ts.tv_sec * 1000ULL + ts.tv_nsec / 1000000);
}
