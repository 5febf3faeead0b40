/*
 * Parses and writes a small INI dialect held in memory as a map from section name to a map of key
 * names to values, with the empty string naming the global section that the overloads without a
 * section use. ParseINI reads one line at a time through a character-level state machine in
 * TryParseLine, applies key lines to the section named by the last header seen, and logs lines it
 * cannot parse. Write emits the global keys first and then each named section. SetKey rejects
 * names outside \w+ and values that are empty or hold a newline, ';' or '#'.
 */
using System.Text.RegularExpressions;

using System.Text;

using System.Collections.Generic;

public class INI
{
	enum LineType
	{
		Whitespace,
		Key,
		Section,
		Error
	}

	enum ParseState
	{
		Search,
		SearchSection,
		ParseSection,
		SearchSectionEnd,
		SectionEnd,
		ParseName,
		SearchEquals,
		SearchValue,
		ParseValue
	}

	/// <summary>
	/// Key names must be one or more word characters, e.g. "Volume_2" but not "Volume 2".
	/// </summary>
	const string VALID_IDENTIFIER_REGEX = @"^\w+$";
	/// <summary>
	/// The empty section name holds the keys written before any [section] header.
	/// </summary>
	const string GLOBAL_KEY = "";

	System.Text.RegularExpressions.Regex validIdentifier;

	Dictionary<string, Dictionary<string, string>> sectionMap;

	public INI()
	{
		sectionMap = new Dictionary<string, Dictionary<string, string>>();

		validIdentifier = new Regex(VALID_IDENTIFIER_REGEX);
	}

	public bool SetKey(string name, string value)
	{
		return SetKey(name, value, GLOBAL_KEY);
	}

	public bool SetKey(string name, string value, string section)
	{
		if(!IsValidIdentifier(name) || !IsValidValue(value))
		{
			LogError("Could not add {0} = {1} ({2})", name, value, section);
			return false;
		}

		Dictionary<string, string> map;

		// Sections are created on first use, and an existing key is overwritten, not duplicated.
		if(!sectionMap.TryGetValue(section, out map))
		{
			map = new Dictionary<string, string>();
			sectionMap.Add(section, map);
		}

		map[name] = value;

		return true;
	}

	public bool HasKey(string name)
	{
		return HasKey(name, GLOBAL_KEY);
	}

	public bool HasKey(string name, string section)
	{
		Dictionary<string, string> map;

		if(sectionMap.TryGetValue(section, out map))
		{
			return map.ContainsKey(name);
		}

		return false;
	}

	public bool TryGetValue(string name, out string value)
	{
		return TryGetValue(name, GLOBAL_KEY, out value);
	}

	public bool TryGetValue(string name, string section, out string value)
	{
		Dictionary<string, string> map;

		if(sectionMap.TryGetValue(section, out map))
		{
			return map.TryGetValue(name, out value);
		}

		value = null;

		return false;
	}

	public string Get(string name)
	{
		return Get(name, GLOBAL_KEY);
	}

	public string Get(string name, string section)
	{
		return Get(name, section, null);
	}

	public string Get(string name, string section, string defaultValue)
	{
		string value;

		if(TryGetValue(name, section, out value))
		{
			return value;
		}
			
		return defaultValue;
	}

	public bool Delete(string name)
	{
		return Delete(name, GLOBAL_KEY);
	}

	public bool Delete(string name, string section)
	{
		Dictionary<string, string> map;

		if(sectionMap.TryGetValue(section, out map))
		{
			return map.Remove(name);
		}
		
		return false;
	}

	bool IsValidIdentifier(string identifier)
	{
		return validIdentifier.IsMatch(identifier);
	}

	/// <summary>
	/// Empty values are refused because a line like "name =" ends in SearchValue and parses as an
	/// error; ';' and '#' would start a comment and cut the value short.
	/// </summary>
	static bool IsValidValue(string value)
	{
		if(string.IsNullOrEmpty(value))
		{
			return false;
		}

		for(int i = 0; i < value.Length; ++i)
		{
			if(value[i] == '\n' || value[i] == ';' || value[i] == '#')
			{
				return false;
			}
		}

		return true;
	}

	public void ParseINI(string ini)
	{
		using(System.IO.StringReader reader = new System.IO.StringReader(ini))
		{
			ParseINI(reader);
		}
	}

	public void ParseINI(System.IO.TextReader reader)
	{
		string line;

		// Keys before the first header go to the global section; each section header switches all
		// following keys until the next header.
		string section = GLOBAL_KEY;

		while((line = reader.ReadLine()) != null)
		{
			string name;
			string value;
			string parsedSection;

			switch(TryParseLine(line, out name, out value, out parsedSection))
			{
				case LineType.Key:
				{
					SetKey(name, value, section);

					break;
				}
				case LineType.Section:
				{
					section = parsedSection;

					break;
				}
				case LineType.Error:
				{
					LogError(@"Could not parse ""{0}""", line);

					break;
				}
			}
		}
	}

	/// <summary>
	/// Walks the line once, stops at the first ';' or '#', and returns the line's kind from the
	/// state the walk ends in. For "  volume = 0.5 ; note" it collects the name "volume", skips the
	/// spaces around '=', collects "0.5 " and returns Key. "[Audio]" returns Section with section
	/// "Audio", and a blank or comment-only line ends in Search and returns Whitespace.
	/// </summary>
	static LineType TryParseLine(string line, out string name, out string value, out string section)
	{
		name = null;
		value = null;
		section = null;

		ParseState parseState = ParseState.Search;

		StringBuilder strBuilder = new StringBuilder();

		for(int i = 0; i < line.Length; ++i)
		{
			char c = line[i];

			if(c == ';' || c == '#')
			{
				break;
			}

			switch(parseState)
			{
				case ParseState.Search:
				{
					if(char.IsWhiteSpace(c))
					{
						break;
					}
					else if(char.IsLetterOrDigit(c) || c == '_')
					{
						strBuilder.Append(c);
						parseState = ParseState.ParseName;
						break;
					}
					else if(c == '[')
					{
						parseState = ParseState.SearchSection;
						break;
					}

					return LineType.Error;
				}
				case ParseState.SearchSection:
				{
					if(char.IsWhiteSpace(c))
					{
						break;
					}
					else if(char.IsLetterOrDigit(c))
					{
						// Section names allow only letters and digits, while key names also allow
						// '_'.
						strBuilder.Append(c);
						parseState = ParseState.ParseSection;
						break;
					}

					return LineType.Error;
				}
				case ParseState.ParseSection:
				{
					if(char.IsWhiteSpace(c))
					{
						section = strBuilder.ToString();

						parseState = ParseState.SearchSectionEnd;
					}
					else if(char.IsLetterOrDigit(c))
					{
						strBuilder.Append(c);
					}
					else if(c == ']')
					{
						section = strBuilder.ToString();

						parseState = ParseState.SectionEnd;						
					}
					else
					{
						return LineType.Error;
					}

					break;
				}
				case ParseState.SearchSectionEnd:
				{
					if(char.IsWhiteSpace(c))
					{
						break;
					}
					else if(c == ']')
					{
						parseState = ParseState.SectionEnd;
						break;
					}

					return LineType.Error;
				}
				case ParseState.SectionEnd:
				{
					if(char.IsWhiteSpace(c))
					{
						break;
					}

					return LineType.Error;
				}
				case ParseState.ParseName:
				{
					if(char.IsWhiteSpace(c))
					{
						name = strBuilder.ToString();
						// The builder is replaced after the name so that the value starts empty.
						strBuilder = new StringBuilder();

						parseState = ParseState.SearchEquals;
					}
					else if(char.IsLetterOrDigit(c) || c == '_')
					{
						strBuilder.Append(c);
					}
					else if(c == '=')
					{
						name = strBuilder.ToString();
						strBuilder = new StringBuilder();

						parseState = ParseState.SearchValue;
					}
					else
					{
						return LineType.Error;
					}

					break;
				}
				case ParseState.SearchEquals:
				{
					if(char.IsWhiteSpace(c))
					{
						break;
					}
					else if(c == '=')
					{
						parseState = ParseState.SearchValue;
						break;
					}

					return LineType.Error;
				}
				case ParseState.SearchValue:
				{
					if(char.IsWhiteSpace(c))
					{
						break;
					}
					else
					{
						// The first non-space character after '=' begins the value; from then on
						// every character, spaces included, is kept until a comment or the line's
						// end, so trailing spaces become part of the value.
						strBuilder.Append(c);
						parseState = ParseState.ParseValue;
						break;
					}
				}
				case ParseState.ParseValue:
				{
					strBuilder.Append(c);

					break;
				}
			}
		}

		switch(parseState)
		{
			case ParseState.Search:
			{
				return LineType.Whitespace;
			}
			case ParseState.SectionEnd:
			{
				return LineType.Section;
			}
			case ParseState.ParseValue:
			{
				value = strBuilder.ToString();

				return LineType.Key;
			}
			// Any other end state is an incomplete line, such as "name", "name =" or "[Audio".
			default:
			{
				return LineType.Error;
			}
		}
	}

	public string ToINIString()
	{
		string str = string.Empty;

		using(System.IO.StringWriter writer = new System.IO.StringWriter())
		{
			Write(writer);
			str = writer.ToString();
		}

		return str;
	}

	public void Write(System.IO.TextWriter writer)
	{
		Dictionary<string, string> globalMap;

		if(sectionMap.TryGetValue(GLOBAL_KEY, out globalMap))
		{
			WriteKeys(writer, globalMap);
		}

		// Named sections follow the global keys, each preceded by a blank line and its [name]
		// header, in the dictionary's enumeration order.
		foreach(KeyValuePair<string, Dictionary<string, string>> pair in sectionMap)
		{
			if(pair.Key != GLOBAL_KEY)
			{
				WriteSection(writer, pair.Key);
				WriteKeys(writer, pair.Value);
			}
		}

		writer.Flush();
	}

	void WriteSection(System.IO.TextWriter writer, string section)
	{
		writer.WriteLine();
		writer.WriteLine("[{0}]", section);
	}

	void WriteKeys(System.IO.TextWriter writer, Dictionary<string, string> keys)
	{
		foreach(KeyValuePair<string, string> pair in keys)
		{
			WriteKey(pair, writer);
		}
	}

	static void WriteKey(KeyValuePair<string, string> key, System.IO.TextWriter writer)
	{
		WriteKey(key.Key, key.Value, writer);
	}

	static void WriteKey(string name, string value, System.IO.TextWriter writer)
	{
		// Writes the spaced form "name = value", which the parser reads back under the same name.
		writer.WriteLine("{0} = {1}", name, value);
	}

	static void LogError(string format, params object[] args)
	{
		UnityEngine.Debug.LogError("[INI] " + string.Format(format, args));
	}
}
