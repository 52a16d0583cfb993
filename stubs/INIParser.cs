// Stand-in for the INIParser script that Translator calls (outside code, not part of this project):
// Open and ReadValue only, handing the parsing on to the ini-parser-netstandard package.
using IniParser.Model;
using IniParser.Parser;

public class INIParser
{
	private IniData data = new IniData();

	public void Open(string path)
	{
		IniDataParser parser = new IniDataParser();
		parser.Configuration.AllowDuplicateKeys = true;
		parser.Configuration.SkipInvalidLines = true;
		data = parser.Parse(System.IO.File.ReadAllText(path));
	}

	public string ReadValue(string SectionName, string Key, string DefaultValue)
	{
		string value = data[SectionName]?[Key];
		return value ?? DefaultValue;
	}
}
