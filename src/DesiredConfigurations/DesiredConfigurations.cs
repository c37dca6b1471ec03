/*
 * Chooses a source of candidate settings for one resolution and exposes its list. Each candidate
 * is a ConfigFileData with only some fields set, named DesiredConfiguration here through an alias.
 * The constructor picks the source once from the resolution, and GetDesiredConfigurations forwards
 * to it on each call.
 */
using System;
using System.Collections.Generic;
using ResolutionType = AGSAutoDetect.ConfigFile.ResolutionType;
using DesiredConfiguration = AGSAutoDetect.ConfigFile.ConfigFileData;
using AGSAutoDetect.DesiredConfigurations.Resolutions;

namespace AGSAutoDetect.DesiredConfigurations
{
    public interface IDesiredConfigurations
    {
        List<DesiredConfiguration> GetDesiredConfigurations();
    }

    public class DesiredConfigurations
    {
        private IDesiredConfigurations desiredConfig;

        public DesiredConfigurations(ResolutionType resolutionType)
        {
            switch (resolutionType)
            {
                case ResolutionType.R1024x768:
                    desiredConfig = new R1024x768();
                    break;
                case ResolutionType.R320x200:
                    desiredConfig = new R320x200();
                    break;
                case ResolutionType.R320x240:
                    desiredConfig = new R320x240();
                    break;
                case ResolutionType.R640x400:
                    desiredConfig = new R640x400();
                    break;
                case ResolutionType.R640x480:
                    desiredConfig = new R640x480();
                    break;
                case ResolutionType.R800x600:
                    desiredConfig = new Resolutions.R800x600();
                    break;
                // Any value without a case here, such as a resolution parsed from an out-of-range
                // number, makes the constructor throw NotSupportedException.
                default:
                    throw new NotSupportedException(String.Format("Resolution {0} is not supported.", resolutionType));
            }
        }

        public List<DesiredConfiguration> GetDesiredConfigurations()
        {
            return desiredConfig.GetDesiredConfigurations();
        }
    }
}
