/*
 * Runs the whole auto-detect job end to end in a real game folder. Each test copies a sample
 * executable into a fresh temporary working directory under names it chooses, may write
 * acsetup.cfg, sets DISPLAY_MODES, calls Run, and then checks AutoDetectLog.txt and the config
 * file left on disk. The constructor and Dispose bracket every test. They restore the working
 * directory and remove the folder, and they clear the in-memory log first, so one test's messages
 * cannot satisfy another test's assertions.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
using Xunit;

namespace AGSAutoDetect.Tests
{
    /// <summary>
    /// The working directory, DISPLAY_MODES and the log are process-wide, so every test that uses
    /// them is in this collection, which xunit runs one test at a time.
    /// </summary>
    [CollectionDefinition("ProcessState", DisableParallelization = true)]
    public class ProcessStateCollection
    {
    }

    /// <summary>
    /// Each job through new AGSAutoDetect().Run(), as Program starts it, in a fresh game folder as
    /// working directory. The display stand-in reads DISPLAY_MODES at each call.
    /// </summary>
    [Collection("ProcessState")]
    public class JobTests : IDisposable
    {
        /// <summary>
        /// Resolved against the test assembly's base directory rather than the working directory,
        /// because each test changes the working directory.
        /// </summary>
        private const string SampleGame = "../../../../../stubs/game/";
        private readonly string previousDirectory;
        private readonly string gameFolder;

        public JobTests()
        {
            // Saved before the change so that Dispose can put it back for the next test in the
            // collection.
            previousDirectory = Directory.GetCurrentDirectory();
            // A random name under the temp path gives each test its own empty folder.
            gameFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(gameFolder);
            Directory.SetCurrentDirectory(gameFolder);
            // The log is kept in memory for the whole process; each run starts from an empty one.
            typeof(Logger).GetField("logger", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new StringBuilder());
        }

        public void Dispose()
        {
            // Restored before the delete, since Windows will not delete a directory that is the
            // process's current directory.
            Directory.SetCurrentDirectory(previousDirectory);
            Directory.Delete(gameFolder, true);
        }

        private string run(string displayModes, params string[] configLines)
        {
            // Passing null removes the variable for the process.
            Environment.SetEnvironmentVariable("DISPLAY_MODES", displayModes);
            // With no lines, any acsetup.cfg already in the folder is left as it is. A first run
            // then finds none, and a second run in the same test reuses the first run's file.
            if (configLines.Length > 0)
            {
                File.WriteAllLines(Path.Combine(gameFolder, "acsetup.cfg"), configLines);
            }
            new AGSAutoDetect().Run();
            // Run writes its log beside the game, in the working directory.
            return File.ReadAllText(Path.Combine(gameFolder, "AutoDetectLog.txt"));
        }

        private void addGame(string fileName)
        {
            // Copied under the given name so that the test controls which executable names the job
            // sees.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, SampleGame, "Game.exe"), Path.Combine(gameFolder, fileName));
        }

        private string[] readConfig()
        {
            return File.ReadAllLines(Path.Combine(gameFolder, "acsetup.cfg"));
        }

        private static string[] config(string driver, string filter, string windowed)
        {
            // Ten lines in the order the writer keeps. The parser and writer map defaultres=4 to
            // R640x480, and the writer produces refresh=0, so an unchanged file compares equal
            // line by line.
            return new[] { "[misc]", "defaultres=4", "gfxdriver=" + driver, "gfxfilter=" + filter, "gamecolordepth=32", "windowed=" + windowed, "refresh=0", "letterbox=0", "notruecolor=0", "antialias=0" };
        }

        [Fact]
        public void MissingConfigFileIsLoggedAndNothingStarts()
        {
            addGame("Game.exe");

            // There are no config lines and no display modes, so the job stops before it starts
            // anything.
            var log = run(null);

            // Matches the logged text exactly as the job writes it.
            Assert.Contains("Did not file configuration file in", log);
            Assert.DoesNotContain("Starting executable", log);
        }

        [Fact]
        public void ConfigLackingAFieldStartsTheGameUnchanged()
        {
            addGame("Game.exe");
            // The windowed key and every key after it are absent, so the parsed config is invalid.
            // The job still starts the game and leaves every line as it was.
            var lines = new[] { "[misc]", "defaultres=4", "gfxdriver=D3D9", "gfxfilter=None", "gamecolordepth=32" };

            var log = run("640x480x32@60", lines);

            Assert.Contains("Parsing config file failed!", log);
            Assert.Contains("Starting executable", log);
            Assert.Equal(lines, readConfig());
        }

        [Fact]
        public void SupportedConfigStartsTheGameUnchanged()
        {
            addGame("Game.exe");
            var lines = config("D3D9", "None", "0");

            // Two modes separated by a space. The config's 640x480 at 32 bits matches only the
            // second mode.
            var log = run("800x600x16@75 640x480x32@60", lines);

            Assert.Contains("Width:800 Height:600 Color:65536 Refresh Rate:75", log);
            // Color is the colour count 1 << bits. For 16 bits that gives 65536, and for 32 bits
            // it gives 1, because C# takes an int shift count modulo 32.
            Assert.Contains("Width:640 Height:480 Color:1 Refresh Rate:60", log);
            Assert.Contains("DirectX version found on computer: 11", log);
            Assert.Contains("Valid configuration found in file!", log);
            Assert.Contains("Starting executable", log);
            Assert.Equal(lines, readConfig());
        }

        [Fact]
        public void UnsupportedConfigIsRewrittenWithTheFirstSupportedCandidate()
        {
            addGame("Game.exe");
            // DX5 is not D3D. The only listed mode is 1280x960, which is 640x480 doubled, so the
            // first R640x480 candidate (D3D9 with StdScale2) fits and is merged with the rest of
            // the file.
            var lines = config("DX5", "None", "0");
            // No key maps to this line, so it must come back exactly as read.
            lines[0] = "[misc] kept as read";

            var log = run("1280x960x32@60", lines);

            Assert.Contains("Changing configuration file from", log);
            Assert.Contains("Starting executable", log);
            var expected = config("D3D9", "StdScale2", "0");
            expected[0] = lines[0];
            Assert.Equal(expected, readConfig());
        }

        [Theory]
        [InlineData("None")]
        [InlineData("AAx2")]
        public void NoSupportedCandidateWritesTheSafestConfig(string filter)
        {
            addGame("Game.exe");

            // Only a 320x200 8-bit mode is listed. In both filter cases the test expects the
            // fallback of DX5, no filter and windowed.
            var log = run("320x200x8@70", config("D3D9", filter, "0"));

            Assert.Contains("to safest configuration", log);
            Assert.Contains("Starting executable", log);
            Assert.Equal(config("DX5", "None", "1"), readConfig());
        }

        [Fact]
        public void UnsupportedConfigAt800x600GetsTheFullscreenUnscaledCandidate()
        {
            addGame("Game.exe");

            // This file has no [misc], refresh or later keys. The single listed mode does not
            // support the config as read, so D3D9 with no filter is written into the lines that
            // exist, and no lines are added.
            run("800x600x32@60", "defaultres=5", "gfxdriver=D3D9", "gfxfilter=StdScale2", "gamecolordepth=32", "windowed=0", "letterbox=0");

            Assert.Equal(new[] { "defaultres=5", "gfxdriver=D3D9", "gfxfilter=None", "gamecolordepth=32", "windowed=0", "letterbox=0" }, readConfig());
        }

        [Fact]
        public void LetterboxOfTheChosenCandidateIsWritten()
        {
            addGame("Game.exe");

            // Only letterbox changes, from 0 to 1. The chosen candidate carries Letterbox true,
            // while the other values written already equal the file's.
            var log = run("640x480x16@60", "defaultres=1", "gfxdriver=D3D9", "gfxfilter=StdScale2", "gamecolordepth=16", "windowed=0", "letterbox=0");

            Assert.Contains("Letterbox = True", log);
            Assert.Equal(new[] { "defaultres=1", "gfxdriver=D3D9", "gfxfilter=StdScale2", "gamecolordepth=16", "windowed=0", "letterbox=1" }, readConfig());
        }

        [Fact]
        public void SetupExecutablesAreSkipped()
        {
            addGame("Game.exe");
            // Both extra copies have "setup" in their names, in either case. Only Game.exe may be
            // started.
            addGame("setup.exe");
            addGame("GameSetup.exe");

            var log = run("640x480x32@60", config("D3D9", "None", "0"));

            Assert.Contains("Starting executable " + Path.Combine(gameFolder, "Game.exe"), log);

            // Leaves only the setup names. The second run reuses the acsetup.cfg written by the
            // first run.
            File.Delete(Path.Combine(gameFolder, "Game.exe"));
            log = run("640x480x32@60");

            Assert.Contains("Did not find matching executable...", log);
        }
    }
}
