using System.Diagnostics;
using System.IO;
using System.Text;

namespace AGSAutoDetect
{
    public static class Logger
    {
        private const string fileName = "AutoDetectLog.txt";

        /// <summary>
        /// Everything is kept in memory until WriteFile runs, so nothing is logged to disk if the
        /// process ends before then.
        /// </summary>
        private static StringBuilder logger;

        static Logger()
        {
            logger = new StringBuilder();
        }

        public static void Log(string line, params object[] args)
        {
            // The line is used as a format string, so text containing braces that is passed
            // without arguments can throw.
            logger.AppendFormat(line, args);
            logger.AppendLine();
        }

        /// <summary>
        /// Calls to this are removed from builds where DEBUG is not defined. In a Debug build it
        /// waits for Enter, so the console can be read before the process ends.
        /// </summary>
        [Conditional("DEBUG")]
        public static void DebugWait()
        {
            global::System.Console.ReadLine();
        }

        public static void WriteFile()
        {
            try
            {
                // Any earlier log is replaced. IO and access errors are ignored so that logging
                // never stops the game from starting.
                File.Delete(fileName);
                File.WriteAllText(fileName, logger.ToString());
            }
            catch (IOException)
            {
            }
            catch (global::System.UnauthorizedAccessException)
            {
            }

            DebugWait();
        }
    }
}
