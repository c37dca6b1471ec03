/*
 * Holds one set of game settings as nullable fields, where null means the value is unknown.
 * IsValid requires every field except RefreshRate and rejects some filter and renderer pairs.
 * Merge fills gaps from another instance. GetResolutionKey turns the settings into the full-screen
 * mode the game would need, in the same width, height and color-count form that Resolutions builds
 * from the display driver, so the two can be looked up against each other.
 */
using System;

namespace AGSAutoDetect.ConfigFile
{
    public class ConfigFileData
    {
        public ResolutionType? Resolution { get; set; }
        public FilterType? Filter { get; set; }
        public bool? IsD3D { get; set; }
        public int? ColorDepth { get; set; }
        public bool? Windowed { get; set; }
        public int? RefreshRate { get; set; }
        public bool? Letterbox { get; set; }
        public bool? SmoothScaledSprites { get; set; }
        public bool? DowngradeGraphics { get; set; }

        /// <summary>
        /// Missing values print as Unknown, except a missing refresh rate, which prints as Default.
        /// </summary>
        public override string ToString()
        {
            return string.Format("Resolution = {0}, Filter = {1}, D3D = {2}, Color Depth = {3}, Windowed = {4}, Refresh Rate = {5}, Letterbox = {6}, Smooth Scaled Sprites = {7}, Downgrade Graphics = {8}"
                , Resolution.HasValue ? Resolution.Value.ToString() : "Unknown"
                , Filter.HasValue ? Filter.Value.ToString() : "Unknown"
                , IsD3D.HasValue ? IsD3D.Value.ToString() : "Unknown"
                , ColorDepth.HasValue ? ColorDepth.Value.ToString() : "Unknown"
                , Windowed.HasValue ? Windowed.Value.ToString() : "Unknown"
                , RefreshRate.HasValue ? RefreshRate.Value.ToString() : "Default"
                , Letterbox.HasValue ? Letterbox.Value.ToString() : "Unknown"
                , SmoothScaledSprites.HasValue ? SmoothScaledSprites.Value.ToString() : "Unknown"
                , DowngradeGraphics.HasValue ? DowngradeGraphics.Value.ToString() : "Unknown");
        }

        /// <summary>
        /// Returns null when Resolution, Filter or ColorDepth is missing. It reads Letterbox.Value,
        /// and DowngradeGraphics.Value at depth 32, so it expects a config that has passed IsValid.
        /// </summary>
        public ResolutionKey GetResolutionKey()
        {
            if (!Resolution.HasValue || !Filter.HasValue || !ColorDepth.HasValue)
            {
                return null;
            }

            int width;
            int height;
            getBaseResolution(out width, out height);

            // Letterbox goes first so the filter scales the padded height. For example, 320x200
            // with Letterbox and StdScale2 becomes 320x240, then 640x480.
            applyLetterBox(ref height);
            applyFilter(ref width, ref height);

            var newColor = applyDowngradeGraphics(ColorDepth.Value);

            // A null RefreshRate is passed on as null.
            return new ResolutionKey(width, height, getSystemColorDepth(newColor), RefreshRate);
        }

        /// <summary>
        /// Copies only the fields that are still null here, so values already set win. RefreshRate
        /// is never copied. Resolution is read with .Value, so this throws when both instances lack
        /// a resolution.
        /// </summary>
        public void Merge(ConfigFileData existingConfig)
        {
            if (!Resolution.HasValue)
            {
                Resolution = existingConfig.Resolution.Value;
            }

            if (!Filter.HasValue)
            {
                Filter = existingConfig.Filter;
            }

            if (!IsD3D.HasValue)
            {
                IsD3D = existingConfig.IsD3D;
            }

            if (!ColorDepth.HasValue)
            {
                ColorDepth = existingConfig.ColorDepth;
            }

            if (!Windowed.HasValue)
            {
                Windowed = existingConfig.Windowed;
            }

            if (!Letterbox.HasValue)
            {
                Letterbox = existingConfig.Letterbox;
            }

            if (!SmoothScaledSprites.HasValue)
            {
                SmoothScaledSprites = existingConfig.SmoothScaledSprites;
            }

            if (!DowngradeGraphics.HasValue)
            {
                DowngradeGraphics = existingConfig.DowngradeGraphics;
            }
        }

        /// <summary>
        /// The anti-alias filters need Direct3D. The Hq filters need software rendering and a color
        /// depth of at least 32. Every other filter passes with any renderer and depth.
        /// </summary>
        public bool IsValid()
        {
            if (!Resolution.HasValue || !Filter.HasValue || !IsD3D.HasValue || !ColorDepth.HasValue || !Windowed.HasValue || !Letterbox.HasValue || !SmoothScaledSprites.HasValue || !DowngradeGraphics.HasValue)
            {
                return false;
            }

            switch (Filter.Value)
            {
                case FilterType.AAx2:
                case FilterType.AAx3:
                case FilterType.AAx4:
                    if (!IsD3D.Value)
                    {
                        return false;
                    }
                    break;

                case FilterType.Hq2x:
                case FilterType.Hq3x:
                    if (IsD3D.Value || ColorDepth.Value < 32)
                    {
                        return false;
                    }
                    break;

            }

            return true;
        }

        /// <summary>
        /// Maps a bit depth to a color count as Resolutions does with 1 &lt;&lt; bits: 4 gives 16,
        /// 8 gives 256 and 16 gives 65536. Anything above 16 gives 1, which matches a 32-bit mode
        /// there because C# masks an int shift count to five bits, so 1 &lt;&lt; 32 is 1.
        /// </summary>
        private int getSystemColorDepth(int colorDepth)
        {
            if (colorDepth <= 4)
            {
                return 16;
            }
            if (colorDepth <= 8)
            {
                return 256;
            }
            if (colorDepth <= 16)
            {
                return 65536;
            }
            return 1;
        }

        /// <summary>
        /// Only a depth of 32 is changed, and only to 16 when DowngradeGraphics is set. Other
        /// depths pass through.
        /// </summary>
        private int applyDowngradeGraphics(int colorDepth)
        {
            if (colorDepth == 32)
            {
                if (DowngradeGraphics.Value)
                {
                    return 16;
                }
            }
            return colorDepth;
        }

        /// <summary>
        /// Only heights 200 and 400 gain bars, becoming 240 and 480. Any other height is left as it
        /// is.
        /// </summary>
        private void applyLetterBox(ref int height)
        {
            if (!Letterbox.Value)
            {
                return;
            }

            if (height == 200)
            {
                height = 240;
                return;
            }

            if (height == 400)
            {
                height = 480;
                return;
            }
        }

        /// <summary>
        /// None leaves the size unchanged. Any filter not listed throws NotSupportedException.
        /// </summary>
        private void applyFilter(ref int width, ref int height)
        {
            switch (Filter.Value)
            {
                    // 2x magnification
                case FilterType.StdScale2:
                case FilterType.AAx2:
                case FilterType.Hq2x:
                    width = width * 2;
                    height = height * 2;
                    return;

                    // 3x magnification
                case FilterType.StdScale3:
                case FilterType.AAx3:
                case FilterType.Hq3x:
                    width = width * 3;
                    height = height * 3;
                    return;

                    // 4x magnification
                case FilterType.StdScale4:
                case FilterType.AAx4:
                    width = width * 4;
                    height = height * 4;
                    return;

                default:
                    throw new NotSupportedException(string.Format("Filter {0} is not supported.", Filter.Value));
                case FilterType.None:
                    return;
            }
        }

        /// <summary>
        /// Any resolution not listed throws NotSupportedException.
        /// </summary>
        private void getBaseResolution(out int width, out int height)
        {
            switch (Resolution.Value)
            {
                case ResolutionType.R1024x768:
                    width = 1024;
                    height = 768;
                    return;
                case ResolutionType.R320x200:
                    width = 320;
                    height = 200;
                    return;
                case ResolutionType.R320x240:
                    width = 320;
                    height = 240;
                    return;
                case ResolutionType.R640x400:
                    width = 640;
                    height = 400;
                    return;
                case ResolutionType.R640x480:
                    width = 640;
                    height = 480;
                    return;
                case ResolutionType.R800x600:
                    width = 800;
                    height = 600;
                    return;
                default:
                    throw new NotSupportedException(string.Format("Resolution {0} is not supported", Resolution.Value));
            }

        }
    }
}
