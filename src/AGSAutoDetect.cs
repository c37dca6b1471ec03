/*
 * Finds the game's config file, parses it, and makes sure it holds a configuration this machine
 * can run before starting the game. Run tries four steps in order. A config that cannot be read or
 * is invalid starts the game unchanged. A config that SystemSupport accepts also starts it
 * unchanged. Otherwise the config is rewritten with the first desired configuration for its
 * resolution that passes the support check, or failing that with a windowed configuration without
 * Direct3D. Run sets configPath and parser, and writeConfigFile reuses both later.
 */
using AGSAutoDetect.ConfigFile;
using AGSAutoDetect.System;
using AGSAutoDetect.DesiredConfigurations;

namespace AGSAutoDetect
{
    public class AGSAutoDetect
    {
        private SystemSupport systemSupport;
        private ConfigFileParser parser;
        private string configPath;
        private ConfigFileData existingConfig;

        public void Run()
        {
            // A null path means the provider found no file and has already logged and written the
            // log, so nothing is launched.
            configPath = getConfigFile();
            if (configPath == null)
            {
                return;
            }

            parser = new ConfigFileParser();
            existingConfig = parser.Parse(configPath);
            Logger.Log("Current Configuration in file: " + (existingConfig == null ? "Unknown" : existingConfig.ToString()));

            // This check must come before the support checks: they and findConfiguration read
            // Resolution.Value and the other fields directly, and would throw on a config with
            // missing values.
            if (runGameIfInvalidConfig()) return;

            // Built only after the config is known to be valid, because construction enumerates
            // every display mode and reads the DirectX version.
            systemSupport = new SystemSupport();
            if (runGameIfConfigSupported()) return;
            if (runGameIfFoundMatchingConfig()) return;
            runSafestConfiguration();
        }

        private bool runGameIfInvalidConfig()
        {
            if (existingConfig == null || !existingConfig.IsValid())
            {
                Logger.Log("Parsing config file failed!");
                Game.Run();
                return true;
            }
            return false;
        }

        private bool runGameIfConfigSupported()
        {
            if (systemSupport.IsConfigSupported(existingConfig))
            {
                Logger.Log("Valid configuration found in file!");
                Game.Run();
                return true;
            }
            return false;
        }

        private bool runGameIfFoundMatchingConfig()
        {
            // Returns null when no candidate passes, which sends Run on to the safest
            // configuration.
            var newConfig = findConfiguration(existingConfig);
            if (newConfig != null)
            {
                Logger.Log(string.Format("Changing configuration file from {0} to {1}", existingConfig.ToString(), newConfig.ToString()));
                writeConfigFile(newConfig);
                Game.Run();
                return true;
            }
            return false;
        }

        private void runSafestConfiguration()
        {
            var safest = getSafestConfiguration(existingConfig);
            Logger.Log(string.Format("Changing configuration file from {0} to safest configuration {1}", existingConfig.ToString(), safest.ToString()));
            writeConfigFile(safest);
            Game.Run();
        }

        private string getConfigFile()
        {
            var provider = new ConfigFileProvider();
            return provider.GetConfigFile();
        }

        private ConfigFileData getSafestConfiguration(ConfigFileData existingConfig)
        {
            // Windowed mode without Direct3D passes the support check without needing DirectX or a
            // screen mode. The remaining fields come from the existing config, except an
            // anti-alias filter, which needs Direct3D and falls back to None.
            var safestConfig = new ConfigFileData { Windowed = true, IsD3D = false };
            
            safestConfig.Merge(existingConfig);
            // With IsD3D forced to false, an Hq filter and a color depth below 32 also fail
            // IsValid, so they are reset to None as well.
            if (!safestConfig.IsValid())
            {
                safestConfig.Filter = FilterType.None;
            }
            return safestConfig;
        }

        private void writeConfigFile(ConfigFileData newConfig)
        {
            var writer = new ConfigFileWriter(newConfig);
            // The writer gets the lines the parser read in Run, so this must not be called before
            // Run has parsed the file.
            writer.Write(configPath, parser.Lines);
        }

        private ConfigFileData findConfiguration(ConfigFileData configFileData)
        {
            // Resolution.Value is safe here because IsValid has already required it.
            var configurations = new DesiredConfigurations.DesiredConfigurations(configFileData.Resolution.Value);

            foreach (var configuration in configurations.GetDesiredConfigurations())
            {
                // Merge changes the candidate in place and only fills the fields it left null.
                // Candidates therefore keep the user's color depth, letterbox and other settings,
                // and the first one to pass wins, so list order is preference.
                configuration.Merge(configFileData);
                if (systemSupport.IsConfigSupported(configuration))
                {
                    return configuration;
                }
            }

            return null;
        }
    }
}
