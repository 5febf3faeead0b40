/*
 * Reads and writes class-type values on streams, and each call reports success as a bool.
 */
using System.IO;

public interface IDataFormatter
{
	bool TryDeserialize<U>(Stream stream, out U value) where U : class;
	bool Serialize<U>(Stream stream, U value) where U : class;
}
