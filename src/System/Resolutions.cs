/*
 * Asks the Windows display driver, through EnumDisplaySettings in user32, for every mode of the
 * current display. Each mode is stored as a ResolutionKey, so IsResolutionSupported is a
 * dictionary lookup. GetSupportedResolutions must run first, because until then the dictionary is
 * null. Each mode is also logged.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace AGSAutoDetect.System
{
    public class Resolutions
    {
        private const int
            ENUM_CURRENT_SETTINGS = -1,
            ENUM_REGISTRY_SETTINGS = -2;

        /// <summary>
        /// Sequential ANSI layout matching the Win32 DEVMODE structure field by field, so
        /// marshaling finds dmBitsPerPel, dmPelsWidth, dmPelsHeight and dmDisplayFrequency at the
        /// offsets the API fills.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct DEVMODE
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string dmDeviceName;
            public short dmSpecVersion;
            public short dmDriverVersion;
            public short dmSize;
            public short dmDriverExtra;
            public int dmFields;

            public int dmPositionX;
            public int dmPositionY;
            public int dmDisplayOrientation;
            public int dmDisplayFixedOutput;

            public short dmColor;
            public short dmDuplex;
            public short dmYResolution;
            public short dmTTOption;
            public short dmCollate;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string dmFormName;
            public short dmLogPixels;
            public short dmBitsPerPel;
            public int dmPelsWidth;
            public int dmPelsHeight;

            public int dmDisplayFlags;
            public int dmDisplayFrequency;

            public int dmICMMethod;
            public int dmICMIntent;
            public int dmMediaType;
            public int dmDitherType;
            public int dmReserved1;
            public int dmReserved2;

            public int dmPanningWidth;
            public int dmPanningHeight;
        }

        [DllImport("user32.dll")]
        public static extern bool EnumDisplaySettings(
                          string deviceName, int modeNum, ref DEVMODE devMode);

        private Dictionary<ResolutionKey, ResolutionKey> supportedResolutions;


        public void GetSupportedResolutions()
        {
            Logger.Log("Supported resolutions found in system:");
            supportedResolutions = new Dictionary<ResolutionKey, ResolutionKey>();
            var devMode = new DEVMODE(); 
            // dmSize must hold the structure's size before the call so the API knows how large a
            // structure it was given.
            devMode.dmSize = (short)Marshal.SizeOf(typeof(DEVMODE));
            int i = 0;
            // A null device name means the current display device. Mode numbers count up from 0
            // until the call returns false, which ends the list.
            while (EnumDisplaySettings(null, i, ref devMode))
            {
                // Bits are stored as a color count, so 8 bits gives 256 and 16 gives 65536. At 32
                // bits, C#'s five-bit shift mask turns 1 << 32 into 1, matching ConfigFileData's
                // mapping.
                var resolutionKey = new ResolutionKey(devMode.dmPelsWidth, devMode.dmPelsHeight, 1 << devMode.dmBitsPerPel, devMode.dmDisplayFrequency);
                // The indexer overwrites duplicate modes, where Add would throw on them.
                supportedResolutions[resolutionKey] = resolutionKey;
                Logger.Log("Width:{0} Height:{1} Color:{2} Refresh Rate:{3}", devMode.dmPelsWidth, devMode.dmPelsHeight, 1 << devMode.dmBitsPerPel, devMode.dmDisplayFrequency);
                i++;
            }
        }

        public bool IsResolutionSupported(ResolutionKey resolutionKey)
        {
            // The lookup relies on ResolutionKey's equality, so width, height, color count and
            // refresh rate must all match.
            return supportedResolutions.ContainsKey(resolutionKey);
        }
    }
}
