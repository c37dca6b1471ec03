/*
 * Reads a config file line by line, keeps every raw line in Lines, and fills one ConfigFileData
 * from the lines that start with a known key. The constructor builds a map from each key to its
 * handler and presets the two flags that may be absent. Parse then sends each line through
 * parseLine, which strips the matched key and passes the rest to that key's handler. The numeric
 * and filter handlers skip values they cannot parse, while the flag handlers treat anything but 1
 * as false. Lines and the data object last as long as the parser, so a second Parse call appends
 * to both.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace AGSAutoDetect.ConfigFile
{
    public class ConfigFileParser
    {
        private ConfigFileData configFileData;
        private Dictionary<String, Action<string>> parsingMap;

        public ConfigFileParser()
        {
            configFileData = new ConfigFileData();
            Lines = new List<string>();
            initParsingMap();
            initMightBeMissingFields();
        }

        public List<String> Lines
        {
            get; private set;
        }

        public ConfigFileData Parse(string path)
        {
            // FileMode.Open throws if the file does not exist, so a missing file is never created
            // here.
            using (FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                using (StreamReader sr = new StreamReader(fileStream))
                {
                    string line;
                    while ((line = sr.ReadLine()) != null)
                    {
                        Lines.Add(line);
                        parseLine(line);
                    }
                }
            }

            return configFileData;
        }

        private void initParsingMap()
        {
            parsingMap = new Dictionary<string, Action<string>>();
            parsingMap[ConfigFileFields.Resolution] = parseResolution;
            parsingMap[ConfigFileFields.DirectX] = parseDirectX;
            parsingMap[ConfigFileFields.ColorDepth] = parseColorDepth;
            parsingMap[ConfigFileFields.Filter] = parseFilter;
            parsingMap[ConfigFileFields.Windowed] = parseWindowed;
            parsingMap[ConfigFileFields.RefreshRate] = parseRefreshRate;
            parsingMap[ConfigFileFields.Letterbox] = parseLetterbox;
            parsingMap[ConfigFileFields.SmoothScaledSprites] = parseSmoothScaledSprites;
            parsingMap[ConfigFileFields.DowngradeGraphics] = parseDowngradeGraphics;
        }

        private void initMightBeMissingFields()
        {
            configFileData.DowngradeGraphics = false;
            configFileData.SmoothScaledSprites = false;
        }

        private void parseLine(string line)
        {
            foreach (var parsingMapItem in parsingMap)
            {
                // Matching is exact and case-sensitive with no trimming, so ' windowed=1' and
                // 'Windowed=1' are both ignored. Every key ends in '=', so no key is a prefix of
                // another and at most one handler runs.
                if (line.StartsWith(parsingMapItem.Key))
                {
                    line = line.Substring(parsingMapItem.Key.Length);
                    parsingMapItem.Value(line);
                    break;
                }
            }
        }

        private void parseDowngradeGraphics(string line)
        {
            configFileData.DowngradeGraphics = line == "1";
        }

        private void parseSmoothScaledSprites(string line)
        {
            configFileData.SmoothScaledSprites = line == "1";
        }

        private void parseWindowed(string line)
        {
            configFileData.Windowed = line == "1";
        }

        private void parseFilter(string line)
        {
            // IsDefined compares names case-sensitively, so only exact names such as StdScale2
            // pass, and the ignore-case flag below never widens that. A number such as 3 is also
            // rejected.
            if (Enum.IsDefined(typeof(FilterType), line) == false)
                return;

            configFileData.Filter = (FilterType)Enum.Parse(typeof(FilterType), line, true);
        }

        private void parseResolution(string line)
        {
            int resolution;
            // The number is cast without a range check: 4 becomes R640x480, and 9 is kept as a
            // value with no name.
            if (int.TryParse(line, out resolution))
                configFileData.Resolution = (ResolutionType)resolution;
        }

        private void parseDirectX(string line)
        {
            // Only the exact text D3D9 sets true; any other driver name sets false.
            configFileData.IsD3D = (line == "D3D9");
        }

        private void parseColorDepth(string line)
        {
            int colorDepth;
            if (int.TryParse(line, out colorDepth))
                configFileData.ColorDepth = colorDepth;
        }

        private void parseRefreshRate(string line)
        {
            int refreshRate;
            if (int.TryParse(line, out refreshRate))
            {
                // Zero leaves RefreshRate as it was. The writer writes 0 back for an unset rate,
                // so the line keeps its value when the file is rewritten.
                if (refreshRate == 0)
                    return;

                configFileData.RefreshRate = refreshRate;
            }
        }

        private void parseLetterbox(string line)
        {
            configFileData.Letterbox = line == "1";
        }
    }
}
