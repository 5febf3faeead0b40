/// <summary>
/// Provides a typed key-value settings store on top of a subclass's string storage. Every typed
/// setter and getter ends up in the abstract SetString and TryGetString: ints and floats are kept
/// as text, bools as the ints 1 and 0, and class objects are serialized by the injected formatter
/// and Base64-encoded. Enum keys are converted with ToString, so an enum member named Volume reads
/// and writes the key "Volume". Get methods wrap the Try methods and return the supplied default,
/// or zero, false or null, when a key is missing or fails to convert.
/// </summary>
public abstract class Configuration
{
	/// <summary>
	/// Used only by TrySerialize and TryDeserialize, which back Set&lt;T&gt; and TryGet&lt;T&gt;.
	/// </summary>
	private IDataFormatter formatter;

	public abstract string Name { get; }
	public abstract string Version { get; }

	protected Configuration(IDataFormatter formatter)
	{
		this.formatter = formatter;
	}

	public bool SetString(System.Enum key, string value)
	{
		return SetString(key.ToString(), value);
	}

	public bool SetInt(System.Enum key, int value)
	{
		return SetInt(key.ToString(), value);
	}

	public bool SetFloat(System.Enum key, float value)
	{
		return SetFloat(key.ToString(), value);
	}

	public bool SetBool(System.Enum key, bool value)
	{
		return SetBool(key.ToString(), value);
	}

	public virtual bool SetInt(string key, int value)
	{
		return SetString(key, System.Convert.ToString(value));
	}

	public virtual bool SetFloat(string key, float value)
	{
		return SetString(key, System.Convert.ToString(value));
	}

	public virtual bool SetBool(string key, bool value)
	{
		// Stored as the int 1 or 0 so TryGetBool can read it back; a subclass that overrides
		// SetInt also changes how bools are stored.
		return SetInt(key, value ? 1 : 0);
	}

	public virtual bool Set<T>(System.Enum key, T value) where T : class
	{
		return Set(key.ToString(), value);
	}

	/// <summary>
	/// Serializes value to Base64 text and stores it as a string; returns false without writing
	/// anything when serialization fails.
	/// </summary>
	public virtual bool Set<T>(string key, T value) where T : class
	{
		string data;

		if(!TrySerialize(out data, value))
		{
			return false;
		}

		return SetString(key, data);
	}

	/// <summary>
	/// Returns defaultValue when the key is missing, and GetString(key) passes null as that
	/// default.
	/// </summary>
	public string GetString(string key, string defaultValue)
	{
		string result;

		if(!TryGetString(key, out result))
		{
			return defaultValue;
		}

		return result;
	}

	public string GetString(System.Enum key, string defaultValue)
	{
		return GetString(key.ToString(), defaultValue);
	}

	public string GetString(string key)
	{
		return GetString(key, null);
	}

	public string GetString(System.Enum key)
	{
		return GetString(key.ToString());
	}

	/// <summary>
	/// Reads the stored text and parses it, so value is 0 when the key is missing and text such as
	/// "abc" gives false.
	/// </summary>
	public virtual bool TryGetInt(string key, out int value)
	{
		value = 0;

		string str;

		if(!TryGetString(key, out str))
		{
			return false;
		}

		return int.TryParse(str, out value);
	}

	public bool TryGetInt(System.Enum key, out int value)
	{
		return TryGetInt(key.ToString(), out value);
	}

	public int GetInt(string key, int defaultValue)
	{
		int result;

		if(!TryGetInt(key, out result))
		{
			return defaultValue;
		}

		return result;
	}

	public int GetInt(System.Enum key, int defaultValue)
	{
		return GetInt(key.ToString(), defaultValue);
	}

	public int GetInt(string key)
	{
		return GetInt(key, 0);
	}

	public int GetInt(System.Enum key)
	{
		return GetInt(key.ToString(), 0);
	}

	public virtual bool TryGetFloat(string key, out float value)
	{
		value = 0.0f;

		string str;

		if(!TryGetString(key, out str))
		{
			return false;
		}

		return float.TryParse(str, out value);
	}

	public bool TryGetFloat(System.Enum key, out float value)
	{
		return TryGetFloat(key.ToString(), out value);
	}

	public float GetFloat(string key, float defaultValue)
	{
		float result;

		if(!TryGetFloat(key, out result))
		{
			return defaultValue;
		}

		return result;
	}

	public float GetFloat(System.Enum key, float defaultValue)
	{
		return GetFloat(key.ToString(), defaultValue);
	}

	public float GetFloat(string key)
	{
		return GetFloat(key, 0.0f);
	}

	public float GetFloat(System.Enum key)
	{
		return GetFloat(key.ToString(), 0.0f);
	}

	public virtual bool TryGetBool(string key, out bool value)
	{
		value = false;

		int intVal;

		if(!TryGetInt(key, out intVal))
		{
			return false;
		}

		// Any nonzero int counts as true, so a stored "2" reads as true, while text that is not an
		// integer makes TryGetBool return false.
		value = intVal != 0;

		return true;
	}

	public bool TryGetBool(System.Enum key, out bool value)
	{
		return TryGetBool(key.ToString(), out value);
	}

	public bool GetBool(string key, bool defaultValue)
	{
		bool result;

		if(!TryGetBool(key, out result))
		{
			return defaultValue;
		}

		return result;
	}

	public bool GetBool(System.Enum key, bool defaultValue)
	{
		return GetBool(key.ToString(), defaultValue);
	}

	public bool GetBool(string key)
	{
		return GetBool(key, default(bool));
	}

	public bool GetBool(System.Enum key)
	{
		return GetBool(key.ToString(), default(bool));
	}

	/// <summary>
	/// Reverses Set&lt;T&gt;: fetches the Base64 string and deserializes it, and value is null
	/// whenever this returns false.
	/// </summary>
	public virtual bool TryGet<T>(string key, out T value) where T : class
	{
		value = null;

		string data;

		if(!TryGetString(key, out data))
		{
			return false;
		}

		return TryDeserialize(data, out value);
	}

	public bool TryGet<T>(System.Enum key, out T value) where T : class
	{
		return TryGet(key.ToString(), out value);
	}

	public T Get<T>(string key, T defaultValue) where T : class
	{
		T result;

		if(!TryGet(key, out result))
		{
			return defaultValue;
		}

		return result;
	}

	public T Get<T>(System.Enum key, T defaultValue) where T : class
	{
		return Get(key.ToString(), defaultValue);
	}

	public T Get<T>(string key) where T : class
	{
		return Get(key, default(T));
	}

	public T Get<T>(System.Enum key) where T : class
	{
		return Get(key.ToString(), default(T));
	}

	bool TryDeserialize<U>(string data, out U value) where U : class
	{
		value = null;

		// The catch covers text that is not valid Base64 and any exception thrown by the
		// formatter, and logs both as a Base64 error.
		try
		{
			using(System.IO.MemoryStream stream = new System.IO.MemoryStream(System.Convert.FromBase64String(data)))
			{
				return formatter.TryDeserialize(stream, out value);
			}
		}
		catch(System.Exception)
		{
			LogBase64DeserializeError<U>();
			return false;
		}
	}

	bool TrySerialize<U>(out string data, U value) where U : class
	{
		// data stays null unless the formatter reports success; the stream's whole buffer is then
		// encoded, e.g. the bytes 1, 2, 3 become "AQID".
		data = null;

		using(System.IO.MemoryStream stream = new System.IO.MemoryStream())
		{
			if(formatter.Serialize(stream, value))
			{
				data = System.Convert.ToBase64String(stream.ToArray());
				return true;
			}
		}

		return false;
	}

	public bool DeleteKey(System.Enum key)
	{
		return DeleteKey(key.ToString());
	}

	public bool HasKey(System.Enum key)
	{
		return HasKey(key.ToString());
	}

	void LogBase64DeserializeError<U>()
	{
		LogError("Could not base 64 deserialize {0}", typeof(U));
	}

	protected void LogVersionWarning(string currentVersion)
	{
		LogWarning("Data is version {0}", currentVersion);
	}

	protected void LogDeleteKeyError(string key)
	{
		LogError("Could not delete key {0}", key);
	}

	protected void LogDeleteAllError()
	{
		LogError("Could not delete all");
	}

	protected void LogLoadError()
	{
		LogError("Could not load configuration");
	}

	protected void LogSaveError()
	{
		LogError("Could not save configuration");
	}

	protected void LogAssignError<T>(string key, object value)
	{
		LogError("Could not assign {0} of type {1} to key {2}", value, typeof(T), key);
	}

	protected void LogRetrieveError<T>(string key)
	{
		LogError("Could not retrieve {0} of type {1}", key, typeof(T));
	}

	protected void LogError(string format, params object[] args)
	{
		// Formats twice, first the message with its arguments and then the Name prefix, e.g.
		// "[FileSystemConfiguration] Could not delete key Volume".
		UnityEngine.Debug.LogError(string.Format("[{0}] {1}", Name, string.Format(format, args)));
	}

	protected void LogWarning(string format, params object[] args)
	{
		UnityEngine.Debug.LogWarning(string.Format("[{0}] {1}", Name, string.Format(format, args)));
	}

	/// <summary>
	/// These are the storage primitives each subclass supplies; all typed accessors above end in
	/// TryGetString or SetString unless a subclass overrides them.
	/// </summary>
	public abstract bool TryGetString(string key, out string value);
	public abstract bool SetString(string key, string value);
	public abstract bool Initialize();
	public abstract bool Save();
	public abstract bool DeleteAll();
	public abstract bool DeleteKey(string key);
	public abstract bool HasKey(string key);
}
