/*
 * Read-only description of a saved game: identity, owner, version, text and creation time.
 */
using System;

public interface ISaveGameHeader
{
	string Identifier { get; }
	string Name { get; }
	string GameName { get; }
	string User { get; }
	string Version { get; }
	string Description { get; }
	DateTime TimeCreated { get; }
}
