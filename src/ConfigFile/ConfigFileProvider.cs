/*
 * Returns the full path of acsetup.cfg in the process's current working directory. If the file
 * does not exist, it logs this, writes the log file and returns null.
 */
using System.IO;

namespace AGSAutoDetect.ConfigFile
{
    public class ConfigFileProvider
    {
        public string GetConfigFile()
        {
            var filePath = getConfigPath();

            if (!File.Exists(filePath))
            {
                Logger.Log("Did not file configuration file in " + filePath);
                Logger.WriteFile();
                return null;
            }

            return filePath;
        }

        private string getConfigPath()
        {
            var currentDirectory = Directory.GetCurrentDirectory();
            return currentDirectory + "\\" + "acsetup.cfg";
        }
    }
}
