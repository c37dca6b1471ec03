/*
 * Stand-in for Windows' user32.dll, which is not on this machine: the display is a device, and
 * this library plays it. EnumDisplaySettings reports the screen modes listed in the environment
 * variable DISPLAY_MODES, entries WIDTHxHEIGHTxBITS@HZ separated by spaces, for example
 * DISPLAY_MODES="640x480x32@60 800x600x16@75". Mono finds it as libuser32.so on LD_LIBRARY_PATH.
 */
#include <stdio.h>
#include <stdlib.h>

/* The layout that src/System/Resolutions.cs declares. */
typedef struct
{
    char dmDeviceName[32];
    short dmSpecVersion;
    short dmDriverVersion;
    short dmSize;
    short dmDriverExtra;
    int dmFields;

    int dmPositionX;
    int dmPositionY;
    int dmDisplayOrientation;
    int dmDisplayFixedOutput;

    short dmColor;
    short dmDuplex;
    short dmYResolution;
    short dmTTOption;
    short dmCollate;
    char dmFormName[32];
    short dmLogPixels;
    short dmBitsPerPel;
    int dmPelsWidth;
    int dmPelsHeight;

    int dmDisplayFlags;
    int dmDisplayFrequency;

    int dmICMMethod;
    int dmICMIntent;
    int dmMediaType;
    int dmDitherType;
    int dmReserved1;
    int dmReserved2;

    int dmPanningWidth;
    int dmPanningHeight;
} DEVMODE;

/*
 * Fills mode number modeNum, counted from 0, and returns true. Past the last mode, with
 * DISPLAY_MODES unset or empty, or when the caller has not set dmSize to the size of DEVMODE as
 * the call asks, returns false. The variable is read at each call.
 */
int EnumDisplaySettings(const char *deviceName, int modeNum, DEVMODE *devMode)
{
    const char *modes = getenv("DISPLAY_MODES");
    int width, height, bits, frequency, length;
    int i;

    if (modes == NULL || devMode->dmSize < (short)sizeof(DEVMODE))
        return 0;

    for (i = 0; sscanf(modes, " %dx%dx%d@%d%n", &width, &height, &bits, &frequency, &length) == 4; i++)
    {
        if (i == modeNum)
        {
            devMode->dmPelsWidth = width;
            devMode->dmPelsHeight = height;
            devMode->dmBitsPerPel = (short)bits;
            devMode->dmDisplayFrequency = frequency;
            return 1;
        }
        modes += length;
    }
    return 0;
}
