/*
 * Lists candidates for 320x200 games in preference order, because findConfiguration uses the first
 * one that passes. Direct3D comes before software rendering and 2x scaling before none, each tried
 * first without and then with letterbox, with 3x scaling last. Fields left unset, such as
 * Windowed, come from the existing config. So do the letterbox values of the entries without
 * Letterbox. For example, StdScale2 with letterbox needs a 640x480 mode.
 */
using System.Collections.Generic;
using AGSAutoDetect.ConfigFile;

namespace AGSAutoDetect.DesiredConfigurations.Resolutions
{
    public class R320x200 : IDesiredConfigurations
    {
        public List<ConfigFileData> GetDesiredConfigurations()
        {
            var configs = new List<ConfigFileData>();
            configs.Add(new ConfigFileData { IsD3D = true, Filter = FilterType.StdScale2 });
            configs.Add(new ConfigFileData { IsD3D = true, Filter = FilterType.StdScale2, Letterbox = true });
            configs.Add(new ConfigFileData { IsD3D = true, Filter = FilterType.None });
            configs.Add(new ConfigFileData { IsD3D = true, Filter = FilterType.None, Letterbox = true });
            configs.Add(new ConfigFileData { IsD3D = false, Filter = FilterType.StdScale2 });
            configs.Add(new ConfigFileData { IsD3D = false, Filter = FilterType.StdScale2, Letterbox = true });
            configs.Add(new ConfigFileData { IsD3D = false, Filter = FilterType.None });
            configs.Add(new ConfigFileData { IsD3D = false, Filter = FilterType.None, Letterbox = true });
            configs.Add(new ConfigFileData { IsD3D = true, Filter = FilterType.StdScale3 });
            configs.Add(new ConfigFileData { IsD3D = false, Filter = FilterType.StdScale3 });
            return configs;
        }
    }
}
