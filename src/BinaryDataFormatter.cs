/*
 * Serializes objects to and from streams with .NET binary serialization, and turns every exception
 * into a false result plus a Unity error log instead of letting it reach the caller.
 */
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System;

using UnityEngine;

public class BinaryDataFormatter : IDataFormatter
{
	BinaryFormatter formatter;

	public BinaryDataFormatter()
	{
		formatter = new BinaryFormatter();
	}

	public bool TryDeserialize<U>(Stream stream, out U value) where U : class
	{
		try
		{
			// The cast yields null when the stream holds an object of another type, so that case
			// returns false without logging.
			value = formatter.Deserialize(stream) as U;
			return value != null;
		}
		catch(Exception)
		{
			value = null;

			LogDeserializeError<U>();

			return false;
		}
	}

	public bool Serialize<U>(Stream stream, U value) where U : class
	{
		try
		{
			formatter.Serialize(stream, value);
			return true;
		}
		catch(Exception)
		{
			LogSerializeError(value);

			return false;
		}
	}

	void LogSerializeError<U>(U obj)
	{
		LogError("Could not serialize {0}", obj);
	}

	void LogDeserializeError<U>()
	{
		LogError("Could not deserialize {0}", typeof(U));
	}

	protected void LogError(string format, params object[] args)
	{
		Debug.LogError(string.Format("[BinaryDataFormatter] {0}", string.Format(format, args)));
	}
}
