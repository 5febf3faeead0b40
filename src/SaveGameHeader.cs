/*
 * Serializable description of one save, with every value fixed in the constructor and TimeCreated
 * taken from the local clock. For example, Name "Level 3" with Identifier "save1" prints as "Level
 * 3 (save1)".
 */
using System;

[Serializable]
public class SaveGameHeader : ISaveGameHeader
{
	public string Identifier { get; private set; }
	public string Name { get; private set; }
	public string GameName { get; private set; }
	public string User { get; private set; }
	public string Version { get; private set; }
	public string Description { get; private set; }
	public DateTime TimeCreated { get; private set; }

	public SaveGameHeader(string identifier, string name, string gameName, string user, string version, string description)
	{
		Identifier = identifier;
		Name = name;
		GameName = gameName;
		User = user;
		Version = version;
		Description = description;
		TimeCreated = DateTime.Now;
	}

	public override string ToString()
	{
		return string.Format("{0} ({1})", Name, Identifier);
	}
}
