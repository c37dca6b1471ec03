/*
 * Holds the key prefixes, each ending in '=', that the parser and writer match at the start of
 * config lines, plus the enums that those lines carry: filter names and numbered resolutions.
 */
namespace AGSAutoDetect.ConfigFile
{
    public static class ConfigFileFields
    {
        public const string Resolution = "defaultres=";
        public const string DirectX = "gfxdriver=";
        public const string ColorDepth = "gamecolordepth=";
        public const string Filter = "gfxfilter=";
        public const string Windowed = "windowed=";
        public const string RefreshRate = "refresh=";
        public const string Letterbox = "letterbox=";
        public const string DowngradeGraphics = "notruecolor=";
        public const string SmoothScaledSprites = "antialias=";
    }

    public enum FilterType
    {
        None,
        StdScale2,
        StdScale3,
        StdScale4,
        AAx2,
        AAx3,
        AAx4,
        Hq2x,
        Hq3x
    }

    public enum ResolutionType
    {
        /// <summary>
        /// Numbering starts at 1, so the config value 4 maps to R640x480 and 0 has no name.
        /// </summary>
        R320x200 = 1,
        R320x240,
        R640x400,
        R640x480,
        R800x600,
        R1024x768
    }
}
