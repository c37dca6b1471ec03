/*
 * Starts the first .exe in the working directory whose path does not contain this process's own
 * path and whose path has no "setup" or "Setup" in it. When several match, the order returned by
 * Directory.GetFiles decides which one starts. Either way the log file is written, before
 * launching or after finding nothing.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace AGSAutoDetect
{
    public static class Game
    {
        public static void Run()
        {
            var autoDetectFileName = Process.GetCurrentProcess().MainModule.FileName;
            var fileEntries = Directory.GetFiles(Directory.GetCurrentDirectory(), "*.*");

            foreach (var fileName in fileEntries)
            {
                if (fileName.EndsWith(".exe") && !fileName.Contains(autoDetectFileName))
                {
                    if (fileName.Contains("setup") || fileName.Contains("Setup"))
                    {
                        continue;
                    }

                    Logger.Log("Starting executable " + fileName);
                    // The log is written before Process.Start so it is saved even if the launch
                    // throws.
                    Logger.WriteFile();
                    Process.Start(fileName);
                    return;
                }
            }
            Logger.Log("Did not find matching executable...");
            Logger.WriteFile();
        }
    }
}
