// Stand-in for INIParser, an outside Unity asset: hands parsing to the NuGet package ini-parser-netstandard.
// Only ';' starts a comment: '#' is kept in values (colours, line breaks in texts).
using IniParser.Model;
using IniParser.Model.Configuration;
using IniParser.Parser;
using UnityEngine;

public class INIParser
{
    IniData data = new IniData();

    public void Open(TextAsset asset)
    {
        var config = new IniParserConfiguration
        {
            CommentString = ";", AllowDuplicateKeys = true, OverrideDuplicateKeys = true,
            AllowDuplicateSections = true, SkipInvalidLines = true, ThrowExceptionsOnError = false,
        };
        data = asset == null ? new IniData() : new IniDataParser(config).Parse(asset.text.TrimStart('\uFEFF')) ?? new IniData();
    }

    public string ReadValue(string section, string key, string defaultValue)
    {
        return IsKeyExists(section, key) ? data.Sections[section][key] : defaultValue;
    }

    public int ReadValue(string section, string key, int defaultValue)
    {
        return int.TryParse(ReadValue(section, key, (string)null), out int v) ? v : defaultValue;
    }

    public bool IsSectionExists(string section) { return data.Sections.ContainsSection(section); }

    public bool IsKeyExists(string section, string key)
    {
        return IsSectionExists(section) && data.Sections[section].ContainsKey(key);
    }

    public void Close() { data = new IniData(); }
}
