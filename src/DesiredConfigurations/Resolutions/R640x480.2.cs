using DesiredConfiguration = AGSAutoDetect.ConfigFile.ConfigFileData;
using FilterType = AGSAutoDetect.ConfigFile.FilterType;
using System.Collections.Generic;

namespace AGSAutoDetect.DesiredConfigurations.Resolutions
{
    /// <summary>
    /// Ordered preferences for 640x480: unscaled first, then 2x, then 3x, Direct3D ahead of the
    /// other driver at each step.
    /// </summary>
    class R640x480 : IDesiredConfigurations
    {
        public List<DesiredConfiguration> GetDesiredConfigurations()
        {
            List<DesiredConfiguration> desiredConfigurationList = new List<DesiredConfiguration>();
            desiredConfigurationList.Add(new DesiredConfiguration()
            {
                IsD3D = true,
                Filter = FilterType.None
            });
            desiredConfigurationList.Add(new DesiredConfiguration()
            {
                IsD3D = false,
                Filter = FilterType.None
            });
            desiredConfigurationList.Add(new DesiredConfiguration()
            {
                IsD3D = true,
                Filter = FilterType.StdScale2
            });
            desiredConfigurationList.Add(new DesiredConfiguration()
            {
                IsD3D = false,
                Filter = FilterType.StdScale2
            });
            desiredConfigurationList.Add(new DesiredConfiguration()
            {
                IsD3D = true,
                Filter = FilterType.StdScale3
            });
            desiredConfigurationList.Add(new DesiredConfiguration()
            {
                IsD3D = false,
                Filter = FilterType.StdScale3
            });
            return desiredConfigurationList;
        }
    }
}
