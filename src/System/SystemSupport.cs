/*
 * Decides whether a configuration can run on this machine. The constructor enumerates display
 * modes and reads the DirectX version once. IsConfigSupported then rejects invalid configs and
 * rejects Direct3D when DirectX is below 9. It accepts any windowed config without a mode check,
 * and otherwise requires the full-screen mode from GetResolutionKey to be in the display's list.
 */
using AGSAutoDetect.ConfigFile;

namespace AGSAutoDetect.System
{
    public class SystemSupport
    {
        private Resolutions resolutions;
        private int directXVersion;

        public SystemSupport()
        {
            resolutions = new Resolutions();
            resolutions.GetSupportedResolutions();
            directXVersion = DirectXVersion.GetDirectxMajorVersion();
            Logger.Log("DirectX version found on computer: {0}", directXVersion);
        }

        public bool IsConfigSupported(ConfigFileData configFileData)
        {
            if (!configFileData.IsValid())
            {
                return false;
            }
            if (!isDirectXVersionSupported(configFileData.IsD3D.Value))
            {
                return false;
            }
            if (configFileData.Windowed.Value)
            {
                return true;
            }
            // IsValid has passed, so the key is never null here.
            var resolutionKey = configFileData.GetResolutionKey();
            return resolutions.IsResolutionSupported(resolutionKey);
        }

        private bool isDirectXVersionSupported(bool d3d)
        {
            if (!d3d)
            {
                return true;
            }
            // A version of 0 from an unreadable registry value fails this check.
            return directXVersion >= 9;
        }
    }
}
