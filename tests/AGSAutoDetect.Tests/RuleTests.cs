/*
 * Checks the rules beneath the job one at a time: building the screen-mode key a config asks for,
 * deciding whether a config is valid and whether the listed display modes support it, merging a
 * candidate over an existing config, and reading and rewriting acsetup.cfg lines. Most configs
 * start from valid() and have single fields changed or cleared through reflection, so each case
 * differs from a known valid baseline in one respect. The parser and writer tests go through real
 * temporary files because both work on paths.
 */
using System;
using System.Collections.Generic;
using System.IO;
using AGSAutoDetect.ConfigFile;
using AGSAutoDetect.System;
using Xunit;

namespace AGSAutoDetect.Tests
{
    /// <summary>
    /// The rules that the jobs rest on. In the ProcessState collection because SystemSupport reads
    /// DISPLAY_MODES and writes to the log.
    /// </summary>
    [Collection("ProcessState")]
    public class RuleTests
    {
        /// <summary>
        /// Every field is set except RefreshRate, which stays null so that it matches a listed
        /// mode's rate.
        /// </summary>
        private static ConfigFileData valid()
        {
            return new ConfigFileData { Resolution = ResolutionType.R640x480, Filter = FilterType.None, IsD3D = true, ColorDepth = 32, Windowed = false, Letterbox = false, SmoothScaledSprites = false, DowngradeGraphics = false };
        }

        private static ConfigFileData without(string field)
        {
            var config = valid();
            // Clears the named property by reflection, which works because each property named in
            // these tests accepts null.
            typeof(ConfigFileData).GetProperty(field).SetValue(config, null);
            return config;
        }

        [Theory]
        [InlineData(ResolutionType.R320x200, FilterType.StdScale3, true, 16, false, 960, 720, 16)]
        [InlineData(ResolutionType.R640x400, FilterType.None, true, 32, false, 640, 480, 32)]
        [InlineData(ResolutionType.R320x240, FilterType.StdScale2, false, 8, false, 640, 480, 8)]
        [InlineData(ResolutionType.R800x600, FilterType.AAx3, false, 32, true, 2400, 1800, 16)]
        [InlineData(ResolutionType.R1024x768, FilterType.StdScale4, false, 32, false, 4096, 3072, 32)]
        public void ResolutionKeyIsTheScreenModeTheGameAsksFor(ResolutionType resolution, FilterType filter, bool letterbox, int depth, bool downgrade, int width, int height, int bits)
        {
            var config = new ConfigFileData { Resolution = resolution, Filter = filter, Letterbox = letterbox, ColorDepth = depth, DowngradeGraphics = downgrade, RefreshRate = 75 };

            var key = config.GetResolutionKey();

            Assert.Equal(width, key.Width);
            Assert.Equal(height, key.Height);
            // The colour count that Resolutions builds from the display's bits per pixel.
            Assert.Equal(1 << bits, key.ColorDepth);
            Assert.Equal(75, key.RefreshRate);
        }

        [Theory]
        [InlineData("Resolution")]
        [InlineData("Filter")]
        [InlineData("ColorDepth")]
        public void ResolutionKeyNeedsResolutionFilterAndDepth(string field)
        {
            // If any one of these three fields is null, the key is null rather than an exception.
            Assert.Null(without(field).GetResolutionKey());
        }

        [Fact]
        public void ResolutionNumbersWithNoMemberAreNotSupported()
        {
            var config = valid();
            // The number 7 is cast to the enum without a matching member. Both key building and
            // the candidate list throw on it.
            config.Resolution = (ResolutionType)7;

            Assert.Throws<NotSupportedException>(() => config.GetResolutionKey());
            Assert.Throws<NotSupportedException>(() => new DesiredConfigurations.DesiredConfigurations((ResolutionType)7));
        }

        [Theory]
        [InlineData("Resolution")]
        [InlineData("Filter")]
        [InlineData("IsD3D")]
        [InlineData("ColorDepth")]
        [InlineData("Windowed")]
        [InlineData("Letterbox")]
        [InlineData("SmoothScaledSprites")]
        [InlineData("DowngradeGraphics")]
        public void ConfigWithAnUnsetFieldIsInvalid(string field)
        {
            // IsValid requires every one of these eight fields. RefreshRate is not among them,
            // since valid() leaves it null.
            Assert.False(without(field).IsValid());
        }

        [Theory]
        [InlineData(FilterType.AAx2, false, 32, false)]
        [InlineData(FilterType.AAx4, true, 16, true)]
        [InlineData(FilterType.Hq2x, false, 32, true)]
        [InlineData(FilterType.Hq3x, true, 32, false)]
        [InlineData(FilterType.Hq2x, false, 16, false)]
        public void FiltersNeedTheirDriverAndDepth(FilterType filter, bool d3d, int depth, bool isValid)
        {
            var config = valid();
            config.Filter = filter;
            config.IsD3D = d3d;
            config.ColorDepth = depth;

            Assert.Equal(isValid, config.IsValid());
        }

        [Fact]
        public void MergeFillsOnlyUnsetFieldsAndNeverTheRefreshRate()
        {
            var existing = valid();
            existing.RefreshRate = 60;
            var candidate = new ConfigFileData { IsD3D = false, Filter = FilterType.StdScale2 };

            // Merge fills the candidate's null fields from existing and keeps the fields the
            // candidate already set. RefreshRate stays null even though existing has 60.
            candidate.Merge(existing);

            var expected = valid();
            expected.IsD3D = false;
            expected.Filter = FilterType.StdScale2;
            Assert.Equal(expected.ToString(), candidate.ToString());
        }

        private static ConfigFileData parse(ConfigFileParser parser, params string[] lines)
        {
            // Parse takes a path, so the lines go through a real temporary file, which is removed
            // once parsed.
            var path = Path.GetTempFileName();
            File.WriteAllLines(path, lines);
            var config = parser.Parse(path);
            File.Delete(path);
            return config;
        }

        [Fact]
        public void ParserReadsEachKeyFromItsLine()
        {
            // notruecolor maps to DowngradeGraphics, antialias maps to SmoothScaledSprites, and
            // defaultres=2 maps to R320x240.
            var config = parse(new ConfigFileParser(), "[misc]", "defaultres=2", "gfxdriver=D3D9", "gfxfilter=Hq2x", "gamecolordepth=16", "windowed=1", "refresh=75", "letterbox=1", "notruecolor=1", "antialias=1");

            var expected = new ConfigFileData { Resolution = ResolutionType.R320x240, IsD3D = true, Filter = FilterType.Hq2x, ColorDepth = 16, Windowed = true, RefreshRate = 75, Letterbox = true, DowngradeGraphics = true, SmoothScaledSprites = true };
            Assert.Equal(expected.ToString(), config.ToString());
        }

        [Fact]
        public void ParserLeavesUnreadableValuesUnset()
        {
            // Each line is unreadable in its own way: an unknown filter name, a zero refresh rate,
            // a space before the key, and a driver other than D3D9.
            var lines = new[] { "[misc]", "gfxfilter=Sharp", "refresh=0", " windowed=1", "gfxdriver=DX5" };
            var parser = new ConfigFileParser();
            var config = parse(parser, lines);

            Assert.Null(config.Filter);
            Assert.Null(config.RefreshRate);
            Assert.Null(config.Windowed);
            // A non-D3D driver gives false rather than null. The keys missing from the file leave
            // DowngradeGraphics and SmoothScaledSprites false rather than null.
            Assert.False(config.IsD3D);
            Assert.False(config.DowngradeGraphics);
            Assert.False(config.SmoothScaledSprites);
            // The parser keeps every line as read, for the writer to rewrite later.
            Assert.Equal(lines, parser.Lines);
        }

        [Fact]
        public void WriterRewritesOnlyMappedKeysThatAreSet()
        {
            var path = Path.GetTempFileName();
            // ColorDepth, RefreshRate and SmoothScaledSprites are left unset.
            var config = new ConfigFileData { Resolution = ResolutionType.R640x480, IsD3D = true, Filter = FilterType.StdScale2, Windowed = false, Letterbox = true, DowngradeGraphics = false };

            new ConfigFileWriter(config).Write(path, new List<string> { "[misc]", "defaultres=1", "gfxdriver=DX5", "gfxfilter=None", "gamecolordepth=8", "windowed=1", "refresh=60", "letterbox=0", "notruecolor=1", "; kept" });

            // With ColorDepth unset, gamecolordepth=8 stays. notruecolor=1 also stays although
            // DowngradeGraphics is false, and the comment line is kept. refresh becomes 0 with no
            // RefreshRate set.
            Assert.Equal(new[] { "[misc]", "defaultres=4", "gfxdriver=D3D9", "gfxfilter=StdScale2", "gamecolordepth=8", "windowed=0", "refresh=0", "letterbox=1", "notruecolor=1", "; kept" }, File.ReadAllLines(path));
            File.Delete(path);
        }

        [Theory]
        [InlineData(640, 480, 1, 60, true)]
        [InlineData(640, 480, 1, null, true)]
        [InlineData(640, 480, 1, 75, false)]
        [InlineData(800, 480, 1, 60, false)]
        [InlineData(640, 400, 1, 60, false)]
        [InlineData(640, 480, 65536, 60, false)]
        public void ResolutionKeysMatchOnSizeColourAndACommonRefreshRate(int width, int height, int colorDepth, int? refreshRate, bool isEqual)
        {
            // Width, height and colour count must all be equal. The refresh rates must be equal
            // too, except that a null rate on the compared key matches 60.
            var key = new ResolutionKey(640, 480, 1, 60);

            Assert.Equal(isEqual, key.Equals(new ResolutionKey(width, height, colorDepth, refreshRate)));
        }

        [Fact]
        public void ConfigIsSupportedWhenWindowedOrItsScreenModeIsListed()
        {
            // One listed mode, 640x480 at 32 bits and 60 Hz. valid() matches it because its
            // refresh rate is unset.
            Environment.SetEnvironmentVariable("DISPLAY_MODES", "640x480x32@60");
            var systemSupport = new SystemSupport();
            var config = valid();

            Assert.True(systemSupport.IsConfigSupported(config));
            config.RefreshRate = 75;
            Assert.False(systemSupport.IsConfigSupported(config));
            config.Resolution = ResolutionType.R800x600;
            config.RefreshRate = null;
            Assert.False(systemSupport.IsConfigSupported(config));
            // A windowed config needs no listed mode.
            config.Windowed = true;
            Assert.True(systemSupport.IsConfigSupported(config));
            // Being windowed is not enough once a field is unset and the config is invalid.
            config.Letterbox = null;
            Assert.False(systemSupport.IsConfigSupported(config));
        }

        [Theory]
        [InlineData(ResolutionType.R320x200, 10, FilterType.StdScale2)]
        [InlineData(ResolutionType.R320x240, 6, FilterType.StdScale2)]
        [InlineData(ResolutionType.R640x400, 9, FilterType.StdScale2)]
        [InlineData(ResolutionType.R640x480, 6, FilterType.StdScale2)]
        [InlineData(ResolutionType.R800x600, 6, FilterType.None)]
        [InlineData(ResolutionType.R1024x768, 6, FilterType.None)]
        public void EachResolutionHasItsOwnCandidates(ResolutionType resolution, int count, FilterType firstFilter)
        {
            // Candidates are partial configs: the first sets only IsD3D and Filter and leaves the
            // rest for Merge. There are 10 candidates for 320x200, 9 for 640x400 and 6 otherwise.
            // The first filter is StdScale2 below 800x600 and None from 800x600 up.
            var candidates = new DesiredConfigurations.DesiredConfigurations(resolution).GetDesiredConfigurations();

            Assert.Equal(count, candidates.Count);
            Assert.Equal(new ConfigFileData { IsD3D = true, Filter = firstFilter }.ToString(), candidates[0].ToString());
        }
    }
}
