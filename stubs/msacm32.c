/* Stand-in for the Windows Audio Compression Manager, Msacm32.dll, for running under Mono off
 * Windows. It holds only the calls that NAudio's Mp3FileReader makes when it opens and is
 * disposed: a stream that is opened, sized, prepared and closed. The MP3 export only reads the
 * frames and never converts them, so there is no acmStreamConvert. */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

#pragma pack(push, 2)
typedef struct {
    uint16_t wFormatTag;
    uint16_t nChannels;
    uint32_t nSamplesPerSec;
    uint32_t nAvgBytesPerSec;
    uint16_t nBlockAlign;
    uint16_t wBitsPerSample;
    uint16_t cbSize;
} WAVEFORMATEX;
#pragma pack(pop)

/* The head of ACMSTREAMHEADER: only the status word is touched here. */
typedef struct {
    uint32_t cbStruct;
    uint32_t fdwStatus;
} ACMSTREAMHEADER;

typedef struct {
    WAVEFORMATEX source;
    WAVEFORMATEX dest;
} ACMSTREAM;

#define MMSYSERR_NOERROR 0
#define MMSYSERR_INVALHANDLE 5
#define MMSYSERR_NOMEM 7
#define WAVE_FORMAT_PCM 1
#define ACM_STREAMSIZEF_DESTINATION 1
#define ACMSTREAMHEADER_STATUSF_PREPARED 0x00020000

/* Suggests 16-bit PCM at the source's sample rate and channel count. */
int acmFormatSuggest(void *driver, const WAVEFORMATEX *source, WAVEFORMATEX *dest, uint32_t destSize, uint32_t flags)
{
    (void)driver; (void)destSize; (void)flags;
    dest->wFormatTag = WAVE_FORMAT_PCM;
    dest->nChannels = source->nChannels;
    dest->nSamplesPerSec = source->nSamplesPerSec;
    dest->wBitsPerSample = 16;
    dest->nBlockAlign = (uint16_t)(dest->nChannels * 2);
    dest->nAvgBytesPerSec = dest->nSamplesPerSec * dest->nBlockAlign;
    dest->cbSize = 0;
    return MMSYSERR_NOERROR;
}

int acmStreamOpen(void **stream, void *driver, const WAVEFORMATEX *source, const WAVEFORMATEX *dest,
                  void *filter, void *callback, void *instance, uint32_t flags)
{
    (void)driver; (void)filter; (void)callback; (void)instance; (void)flags;
    ACMSTREAM *s = malloc(sizeof(ACMSTREAM));
    if (s == NULL)
        return MMSYSERR_NOMEM;
    memcpy(&s->source, source, sizeof(WAVEFORMATEX));
    memcpy(&s->dest, dest, sizeof(WAVEFORMATEX));
    *stream = s;
    return MMSYSERR_NOERROR;
}

/* Scales a buffer size by the ratio of the two formats' byte rates, rounding up. */
int acmStreamSize(void *stream, uint32_t inputSize, uint32_t *outputSize, uint32_t flags)
{
    ACMSTREAM *s = stream;
    if (s == NULL || s->source.nAvgBytesPerSec == 0 || s->dest.nAvgBytesPerSec == 0)
        return MMSYSERR_INVALHANDLE;
    uint64_t from = s->source.nAvgBytesPerSec, to = s->dest.nAvgBytesPerSec;
    if (flags & ACM_STREAMSIZEF_DESTINATION) {
        uint64_t swap = from;
        from = to;
        to = swap;
    }
    *outputSize = (uint32_t)(((uint64_t)inputSize * to + from - 1) / from);
    return MMSYSERR_NOERROR;
}

int acmStreamPrepareHeader(void *stream, ACMSTREAMHEADER *header, uint32_t flags)
{
    (void)stream; (void)flags;
    header->fdwStatus |= ACMSTREAMHEADER_STATUSF_PREPARED;
    return MMSYSERR_NOERROR;
}

int acmStreamUnprepareHeader(void *stream, ACMSTREAMHEADER *header, uint32_t flags)
{
    (void)stream; (void)flags;
    header->fdwStatus &= ~ACMSTREAMHEADER_STATUSF_PREPARED;
    return MMSYSERR_NOERROR;
}

int acmStreamClose(void *stream, uint32_t flags)
{
    (void)flags;
    free(stream);
    return MMSYSERR_NOERROR;
}
