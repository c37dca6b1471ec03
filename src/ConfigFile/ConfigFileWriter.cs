/*
 * Rewrites a config file from its previously read lines, replacing the value after each mapped key
 * with one taken from the ConfigFileData given at construction. Write recreates the file and
 * passes each line through getLineToWrite. Unmapped lines are written unchanged, and so are mapped
 * lines whose getter returns null because the field is unset. Only lines already in the list are
 * written, so a key missing from the input is never added.
 */
using System.Collections.Generic;
using System.IO;

namespace AGSAutoDetect.ConfigFile
{
    public class ConfigFileWriter
    {
        private ConfigFileData configFileData;
        private delegate string GetLine();
        private Dictionary<string, GetLine> writingMap;

        public ConfigFileWriter(ConfigFileData configFileData)
        {
            this.configFileData = configFileData;
            initWritingMap();
        }

        public void Write(string path, List<string> currentFile)
        {
            // FileMode.Create truncates an existing file before any line is written.
            using (FileStream fileStream = new FileStream(path, FileMode.Create, FileAccess.Write))
            {
                using (StreamWriter streamWriter = new StreamWriter(fileStream))
                {
                    foreach (string line in currentFile)
                    {
                        streamWriter.WriteLine(getLineToWrite(line));
                    }
                }
            }
        }

        private string getLineToWrite(string line)
        {
            foreach (var writingMapItem in writingMap)
            {
                if (line.StartsWith(writingMapItem.Key))
                {
                    // The whole text after the key is replaced, e.g. 'gfxdriver=DX5' with IsD3D
                    // true becomes 'gfxdriver=D3D9'.
                    string retLine = writingMapItem.Value();
                    if (retLine == null)
                        return line;
                    return writingMapItem.Key + retLine;
                }
            }
            return line;
        }

        private void initWritingMap()
        {
            writingMap = new Dictionary<string, GetLine>();
            writingMap[ConfigFileFields.Resolution] = getResolutionLine;
            writingMap[ConfigFileFields.Filter] = getFilterLine;
            writingMap[ConfigFileFields.DirectX] = getDirectXLine;
            writingMap[ConfigFileFields.ColorDepth] = getColorDepthLine;
            writingMap[ConfigFileFields.Windowed] = getWindowedLine;
            writingMap[ConfigFileFields.Letterbox] = getLetterboxLine;
            // The two flags defaulted by the parser are not mapped, so their lines are always kept
            // as read.
            writingMap[ConfigFileFields.RefreshRate] = getRefreshRateLine;
        }

        private string getResolutionLine()
        {
            if (configFileData.Resolution == null)
                return null;

            // The resolution is written as the enum's number, e.g. R640x480 as 4, which is the
            // number the parser casts back.
            return ((int)configFileData.Resolution).ToString();
        }

        private string getFilterLine()
        {
            if (configFileData.Filter == null)
                return null;

            // The enum name, such as StdScale2, is the exact-case form that the parser's name
            // check accepts.
            return configFileData.Filter.ToString();
        }

        private string getColorDepthLine()
        {
            if (configFileData.ColorDepth == null)
                return null;

            return configFileData.ColorDepth.Value.ToString();
        }

        private string getWindowedLine()
        {
            if (configFileData.Windowed == null)
                return null;

            return configFileData.Windowed.Value ? "1" : "0";
        }

        private string getLetterboxLine()
        {
            if (configFileData.Letterbox == null)
                return null;

            return configFileData.Letterbox.Value ? "1" : "0";
        }

        private string getDirectXLine()
        {
            if (configFileData.IsD3D == null)
                return null;

            return configFileData.IsD3D.Value ? "D3D9" : "DX5";
        }

        private string getRefreshRateLine()
        {
            // Unlike the other getters, this one never returns null, so the refresh line is always
            // rewritten, with 0 written for an unset rate.
            if (configFileData.RefreshRate == null)
                return "0";

            return configFileData.RefreshRate.Value.ToString();
        }
    }
}
