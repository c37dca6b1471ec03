/*
 * Offers a single candidate for this resolution: windowed and without Direct3D. Merge fills every
 * other field from the existing config.
 */
using System.Collections.Generic;
using AGSAutoDetect.ConfigFile;

namespace AGSAutoDetect.DesiredConfigurations
{
    class R800x600 : IDesiredConfigurations
    {

        public List<ConfigFileData> GetDesiredConfigurations()
        {
            var configs = new List<ConfigFileData>();
            configs.Add(new ConfigFileData { IsD3D = false, Windowed = true });
            return configs;

        }
    }
}
