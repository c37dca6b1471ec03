/*
 * Estimates the major DirectX version. On an OS with major version 6 and minor version 0 it
 * reports 10, and on any later version it reports 11. On older systems it reads the Version string
 * under the DirectX registry key and takes the second dot-separated part. The result stays 0 when
 * that value is empty or does not parse.
 */
using System;
using Microsoft.Win32;

namespace AGSAutoDetect.System
{
    public static class DirectXVersion
    {
        /// <summary>
        /// To get Direct X versions see the following article:
        /// http://www.microsoft.com/en-us/download/details.aspx?id=35
        /// </summary>
        public static int GetDirectxMajorVersion()
        {
            var version = 0;
            var os = Environment.OSVersion;

            if (os.Version.Major >= 6)
            {
                if (os.Version.Major == 6 && os.Version.Minor < 1)
                {
                    version = 10;
                }
                else
                {
                    version = 11;
                }
            }
            else
            {
                using (var subKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\DirectX"))
                {
                    string versionInRegistry = subKey.GetValue("Version") as string;

                    if (!String.IsNullOrEmpty(versionInRegistry))
                    {
                        var versionParts = versionInRegistry.Split('.');

                        int majorVersion;
                        // For example, a value such as "4.09.00.0904" splits into parts whose
                        // second is "09", giving 9.
                        if (versionParts.Length > 1 && int.TryParse(versionParts[1], out majorVersion))
                        {
                            version = majorVersion;
                        }
                    }
                }
            }
            return version;
        }
    }
}
