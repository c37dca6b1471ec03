/*
 * Lists six candidate settings for 1024x768 games, each setting only IsD3D and Filter, so every
 * other field stays as ConfigFileData creates it. The entries cover the filters None, StdScale2
 * and StdScale3, each first with D3D9 and then with DX5, and the returned list keeps that order. A
 * new list is built on every call, so changes a caller makes to it are not seen by later calls.
 */
using DesiredConfiguration = AGSAutoDetect.ConfigFile.ConfigFileData;
using FilterType = AGSAutoDetect.ConfigFile.FilterType;
using System.Collections.Generic;

namespace AGSAutoDetect.DesiredConfigurations.Resolutions
{
    public class R1024x768 : IDesiredConfigurations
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
