/*
 * Lists candidates for 640x480 games in preference order: Direct3D before software at each step,
 * 2x scaling, then none, then 3x. In full screen, StdScale2 needs a 1280x960 mode, None needs
 * 640x480 and StdScale3 needs 1920x1440.
 */
using System.Collections.Generic;
using AGSAutoDetect.ConfigFile;

namespace AGSAutoDetect.DesiredConfigurations.Resolutions
{
    class R640x480 : IDesiredConfigurations
    {
        public List<ConfigFileData> GetDesiredConfigurations()
        {
            var configs = new List<ConfigFileData>();
            configs.Add(new ConfigFileData { IsD3D = true, Filter = FilterType.StdScale2 });
            configs.Add(new ConfigFileData { IsD3D = true, Filter = FilterType.None });
            configs.Add(new ConfigFileData { IsD3D = false, Filter = FilterType.StdScale2 });
            configs.Add(new ConfigFileData { IsD3D = false, Filter = FilterType.None });
            configs.Add(new ConfigFileData { IsD3D = true, Filter = FilterType.StdScale3 });
            configs.Add(new ConfigFileData { IsD3D = false, Filter = FilterType.StdScale3 });
            return configs;
        }
    }
}
