/*
 * Lists nine candidate settings for 640x400 games in a fixed order; the list is built fresh on
 * every call. Each entry sets only IsD3D, Filter and at most one of Windowed or Letterbox. All
 * four D3D9 entries come first, then three DX5 entries, and the StdScale3 pair for both drivers
 * comes last.
 */
using DesiredConfiguration = AGSAutoDetect.ConfigFile.ConfigFileData;
using FilterType = AGSAutoDetect.ConfigFile.FilterType;
using System.Collections.Generic;

namespace AGSAutoDetect.DesiredConfigurations.Resolutions
{
    class R640x400 : IDesiredConfigurations
    {
        public List<DesiredConfiguration> GetDesiredConfigurations()
        {
            List<DesiredConfiguration> desiredConfigurationList = new List<DesiredConfiguration>();
            desiredConfigurationList.Add(new DesiredConfiguration()
            {
                IsD3D = true,
                Filter = FilterType.StdScale2
            });
            // Same driver and filter as the next entry but windowed, and it is listed before the
            // full-screen form.
            desiredConfigurationList.Add(new DesiredConfiguration()
            {
                IsD3D = true,
                Filter = FilterType.None,
                Windowed = true
            });
            desiredConfigurationList.Add(new DesiredConfiguration()
            {
                IsD3D = true,
                Filter = FilterType.None
            });
            // The letterboxed form of the previous entry. DX5 gets the same pair below but no
            // windowed variant.
            desiredConfigurationList.Add(new DesiredConfiguration()
            {
                IsD3D = true,
                Filter = FilterType.None,
                Letterbox = true
            });
            desiredConfigurationList.Add(new DesiredConfiguration()
            {
                IsD3D = false,
                Filter = FilterType.StdScale2
            });
            desiredConfigurationList.Add(new DesiredConfiguration()
            {
                IsD3D = false,
                Filter = FilterType.None
            });
            desiredConfigurationList.Add(new DesiredConfiguration()
            {
                IsD3D = false,
                Filter = FilterType.None,
                Letterbox = true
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
