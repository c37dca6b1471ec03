/*
 * Lists candidates for 320x240 games in preference order: Direct3D before software at each step,
 * 2x scaling, then none, then 3x. There are no letterbox variants, since letterboxing changes only
 * heights of 200 and 400. StdScale2 needs a 640x480 full-screen mode and StdScale3 needs 960x720.
 */
using System.Collections.Generic;
using AGSAutoDetect.ConfigFile;

namespace AGSAutoDetect.DesiredConfigurations.Resolutions
{
    class R320x240 : IDesiredConfigurations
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
