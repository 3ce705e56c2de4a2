/* Stand-in for the Windows system library winmm.dll, for running under Mono off Windows.
 * Only the two calls that ApneaTrainerService makes: waveOutSetVolume keeps the volume word
 * (left channel in the low word, right in the high word) and waveOutGetVolume gives it back. */
#include <stdint.h>

static uint32_t volume = 0xFFFFFFFFu;

int waveOutSetVolume(void *hwo, uint32_t dwVolume)
{
    (void)hwo;
    volume = dwVolume;
    return 0;
}

int waveOutGetVolume(void *hwo, uint32_t *dwVolume)
{
    (void)hwo;
    *dwVolume = volume;
    return 0;
}
