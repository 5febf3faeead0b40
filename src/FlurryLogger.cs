/*
 * Sends analytics events to a shared FlurryAnalytics client. Each public Log method builds named
 * parameters, and all of them pass through LogEvent and LogToFlurry, which flatten the parameters
 * into "Name:value" strings. Awake must run first because it sets the client and keeps a single
 * persistent instance. Start creates the log set and then hooks Unity's log callback, through
 * which errors, asserts and exceptions are reported as Error events, with duplicates skipped and a
 * stop after 100 distinct entries. Startup also sends the device ID as user ID, logs a System
 * event and records a page view.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class FlurryLogger : MonoBehaviour {
    
    private const int LOCATION_MAX_AGE = 5;
    /// <summary>
    /// Caps the distinct Unity logs reported while this instance lives; once the cap is reached,
    /// HandleLog drops everything.
    /// </summary>
    private const int MAX_UNITY_LOGS = 100;

	/// <summary>
	/// Inside keys and values, ':' and ',' are first swapped for '|' and '^', so the only ':' left
	/// is this separator.
	/// </summary>
	private const string PARAMETER_FORMAT = "{0}:{1}";
	/// <summary>
	/// Sent in place of a key or value that is empty after replacement.
	/// </summary>
	private const string EMPTY_STRING_REPLACEMENT = "(EMPTY)";

    private static readonly KeyValuePair<char, char>[] REPLACE_LIST = new KeyValuePair<char, char>[] {
		new KeyValuePair<char, char>(':', '|'),
		new KeyValuePair<char, char>(',', '^')
	};
	
	/// <summary>
	/// Game-reported errors; the member name is sent as the Name parameter of the Error event.
	/// </summary>
	public enum CustomError {
        PlayerOutOfBounds
    }

    /// <summary>
    /// Sent as the ErrorClass parameter; HandleLog maps Unity's Assert, Error and Exception log
    /// types to the first three members.
    /// </summary>
    private enum ErrorClass {
        UnityException,
        UnityError,
        UnityAssert,
        UnityCustomError
    }

    /// <summary>
    /// Member names are the event IDs passed to Flurry, so renaming a member changes the reported
    /// event.
    /// </summary>
    private enum Event {
        System,
        SerialKey,
        LevelEnter,
        LevelPinch,
        LevelPlace,
        LevelExit,
        LevelSuspend,
        LevelFastforward,
        Error
    }

    /// <summary>
    /// Unknown is used when Unity cannot check whether the build is genuine.
    /// </summary>
    private enum Genuinity {
        Unknown,
        Genuine,
        NotGenuine
    }

    /// <summary>
    /// Member names are used as parameter keys exactly as written, so renaming one changes the key
    /// that is reported.
    /// </summary>
    private enum Parameter {
		Key,
        Level,
        Origin,
        Position,
        Object,
        OrtographicSize,
        Paused,
        Time,
        StartTime,
        Reason,
        Touches,
        Genuine,
        SystemLanguage,
        OperatingSystem,
        GraphicsDeviceName,
        GraphicsDeviceVersion,
        GraphicsShaderLevel,
        SupportsStencil,
        Name,
        ErrorClass,
        Scene,
        Message,
        Stack,
        AverageFPS,
        StdDevFPS
    }

    /// <summary>
    /// Key for deduplicating Unity logs in a HashSet: two logs are equal when the message, stack
    /// trace and type all match.
    /// </summary>
    private class UnityLog {
        private int hashCode;
        
        public UnityLog(string log, string stackTrace, LogType type) {
            this.Log = log;
            this.StackTrace = stackTrace;
            this.Type = type;
            // The hash is computed once from the same three parts Equals compares, keeping equal
            // logs in the same HashSet bucket.
            this.hashCode = log.GetHashCode() ^ stackTrace.GetHashCode() ^ type.GetHashCode();
        }
        
        public string Log { get; private set; }
        public string StackTrace { get; private set; }
        public LogType Type { get; private set; }
        
        public override int GetHashCode() {
            return this.hashCode;
        }
        
        /// <summary>
        /// Shared by Equals and the operators: the same reference or two nulls count as equal, a
        /// single null does not, and otherwise the three fields are compared.
        /// </summary>
        private static bool Equals(UnityLog a, UnityLog b) {
            if (object.ReferenceEquals(a, b)) {
                return true;
            }
            if (object.ReferenceEquals(a, null) || object.ReferenceEquals(b, null)) {
                return false;
            }
            return a.Type == b.Type && a.Log == b.Log && a.StackTrace == b.StackTrace;
        }

        public override bool Equals(object obj) {
            var other = obj as UnityLog;
            if (object.ReferenceEquals(other, null)) {
                return false;
            }
            return UnityLog.Equals(this, other);
        }
            
        public static bool operator ==(UnityLog a, UnityLog b) {
            return UnityLog.Equals(a, b);
        }
        
        public static bool operator !=(UnityLog a, UnityLog b) {
            return !(a == b);
        }
    }
    
    /// <summary>
    /// Static, so the single instance and its client are reachable through Instance across scene
    /// loads.
    /// </summary>
    private static FlurryLogger instance;
    private static FlurryAnalytics flurry;
    /// <summary>
    /// Distinct Unity logs already reported; it is created in Start before the log callback is
    /// registered.
    /// </summary>
    private HashSet<UnityLog> logs;

    public static FlurryLogger Instance { get { return instance; } }
    public static bool IsEnabled { get { return false; } }

    void Awake() {
        // Any later copy destroys its own GameObject and returns, leaving the first instance to do
        // all logging.
        if (instance != null) {
            Destroy(gameObject);
            return;
        }
        
        instance = this;
        flurry = FlurryAnalytics.Instance();
        
        DontDestroyOnLoad(gameObject);
    }

    void Start() {
        logs = new HashSet<UnityLog>();

        #pragma warning disable 0618
        // From here on, every Unity log message passes through HandleLog.
        Application.RegisterLogCallback(HandleLog);
        #pragma warning restore 0618
        
        LogStartupEvents();
    }
    
    private void LogStartupEvents() {
        SetUserID();
        SetUserLocation();
        
        LogSystemEvent();

        flurry.LogPageview();
    }
	
	public void LogSerialKeyUse(string key) {
		var parameters =  new [] { CreateParameter(Parameter.Key, key) };
		LogEvent(Event.SerialKey, parameters);
	}

    public void LogLevelEnterEvent(string level) {
        var parameters =  new [] { CreateLevelParameter(level) };
        LogEvent(Event.LevelEnter, parameters);
    }
    
    public void LogLevelPinchEvent() {
        // Paused is false here and true in LogLevelPausePinchEvent; apart from that, the two
        // events are identical.
        var parameters =  new [] { CreateLevelParameter(), CreateParameter(Parameter.OrtographicSize, OrtographicSize.GetValue()), CreateParameter(Parameter.Paused, false) };
        LogEvent(Event.LevelPinch, parameters);
    }
    
    public void LogLevelPausePinchEvent() {
        var parameters =  new [] { CreateLevelParameter(), CreateParameter(Parameter.OrtographicSize, OrtographicSize.GetValue()), CreateParameter(Parameter.Paused, true) };
        LogEvent(Event.LevelPinch, parameters);
    }
    
    public void LogLevelPlaceEvent(GameObject placedObject) {
        // Position is sent as Vector3's text, with its commas swapped for '^', so (1.0, 2.0, 3.0)
        // becomes (1.0^ 2.0^ 3.0).
        var parameters =  new [] { CreateLevelParameter(), CreateParameter(Parameter.Object, placedObject.name), CreateParameter(Parameter.Position, placedObject.transform.position)};
        LogEvent(Event.LevelPlace, parameters);
    }
    
    public void LogLevelFastforwardEvent(float startTime) {
        // Times are relative to scene start: with SceneStartTime 100, a fast-forward begun at 112
        // and logged at 120 reports StartTime 12 and Time 20.
        var parameters = new [] {
            CreateLevelParameter(),
            CreateParameter(Parameter.Time, Time.time - SceneManager.Instance.SceneStartTime),
            CreateParameter(Parameter.StartTime, startTime - SceneManager.Instance.SceneStartTime),
            CreateParameter(Parameter.AverageFPS, FPSManager.GetAverageFastforwardFPS()),
            CreateParameter(Parameter.StdDevFPS, FPSManager.GetFastforwardStandardDeviation())
        };
        LogEvent(Event.LevelFastforward, parameters);
    }
    
    public void LogLevelEndEvent(LevelEndReason reason) {
        // This uses the same time base as the fast-forward event, but reports whole-level FPS
        // statistics instead of fast-forward ones.
        var parameters = new [] {
            CreateLevelParameter(),
            CreateParameter(Parameter.Reason, reason),
            CreateParameter(Parameter.Time, Time.time - SceneManager.Instance.SceneStartTime),
            CreateParameter(Parameter.AverageFPS, FPSManager.GetAverageFPS()),
            CreateParameter(Parameter.StdDevFPS, FPSManager.GetStandardDeviation())
        };
        LogEvent(Event.LevelExit, parameters);
    }

    public void LogLevelSuspendEvent() {
        var parameters = new [] { CreateLevelParameter(), CreateParameter(Parameter.Time, Time.time - SceneManager.Instance.SceneStartTime) };
        LogEvent(Event.LevelSuspend, parameters);
    }

    public void LogPlayerOutOfBoundsError(Vector3 position) {
        // Reported as an Error event named PlayerOutOfBounds, with class UnityCustomError and no
        // Stack parameter.
        LogCustomError(CustomError.PlayerOutOfBounds, "Player went out of bounds at " + position);
    }
    
    private void LogCustomError(CustomError error, string message) {
        LogError(error.ToString(), ErrorClass.UnityCustomError, message);
    }
    
    private void LogCustomError(CustomError error, string message, string stack) {
        LogError(error.ToString(), ErrorClass.UnityCustomError, message, stack);
    }

    public void LogSystemEvent() {
        // Enum, bool and number values go through the object overload of CreateParameter, so they
        // are sent as their ToString text, such as True or False.
        var parameters = new [] {
            CreateGenuineParameter(),
            CreateParameter(Parameter.SystemLanguage, Application.systemLanguage),
            CreateParameter(Parameter.OperatingSystem, SystemInfo.operatingSystem),
            CreateParameter(Parameter.GraphicsDeviceName, SystemInfo.graphicsDeviceName),
            CreateParameter(Parameter.GraphicsDeviceVersion, SystemInfo.graphicsDeviceVersion),
            CreateParameter(Parameter.GraphicsShaderLevel, SystemInfo.graphicsShaderLevel),
            CreateParameter(Parameter.SupportsStencil, SystemInfo.supportsStencil)
        };
        LogEvent(Event.System, parameters);
    }
    
    private void SetUserID() {
        // The device's unique identifier is sent as the user ID.
        flurry.SetUserId(SystemInfo.deviceUniqueIdentifier);
    }

    private void SetUserLocation() {
	}

    private void HandleLog(string log, string stackTrace, LogType type) {
        // Once 100 distinct logs are stored, the method returns at once, even for new messages.
        if (logs.Count >= MAX_UNITY_LOGS) {
            return;
        }
        
        ErrorClass errorClass;
        // Only assert, error and exception logs are reported; plain logs and warnings return here.
        switch(type) {
            case LogType.Assert:
                errorClass = ErrorClass.UnityAssert;
                break;
            case LogType.Error:
                errorClass = ErrorClass.UnityError;
                break;
            case LogType.Exception:
                errorClass = ErrorClass.UnityException;
                break;
            default:
                return;
        }

        var unityLog = new UnityLog(log, stackTrace, type);
        // Exact repeats with the same text, stack and type are reported once and are not stored
        // again.
        if (logs.Contains(unityLog)) {
            return;
        }
        
        logs.Add(unityLog);

        // The pair's key becomes the Name parameter and its value the Message parameter.
        var split = DataEncoding.SplitLog(log);
        var name = split.Key;
        var message = split.Value;

        LogError(name, errorClass, message, stackTrace);
    }

    private void LogError(string name, ErrorClass errorClass, string message) {
        LogError(name, errorClass, message, null);
    }

    private void LogError(string name, ErrorClass errorClass, string message, string stack) {
        var parameters = CreateErrorParameters(name, errorClass, message, stack);
        LogEvent(Event.Error, parameters);
    }

    /// <summary>
    /// Builds Name, ErrorClass, Scene and Message, and adds Stack only when a non-empty stack is
    /// given, shortened by DataEncoding.MinifyStackTrace.
    /// </summary>
    private IEnumerable<KeyValuePair<string, string>> CreateErrorParameters(string name, ErrorClass errorClass, string message, string stack) {
        var baseParameters = new [] {
            CreateParameter(Parameter.Name, name),
            CreateParameter(Parameter.ErrorClass, errorClass),
            CreateParameter(Parameter.Scene, Application.loadedLevelName),
            CreateParameter(Parameter.Message, message)
        };
        var stackParameters =
            !string.IsNullOrEmpty(stack) ?
            new [] { CreateParameter(Parameter.Stack, DataEncoding.MinifyStackTrace(stack)) } :
            new KeyValuePair<string, string>[0];
        return baseParameters.Concat(stackParameters);
    }
    
    private void LogEvent(Event logEvent, params KeyValuePair<string, string>[] parameters) {
        // The cast selects the IEnumerable overload, so this call does not recurse into itself;
        // the same pattern is used in LogToFlurry and ToParameterArray.
        this.LogEvent(logEvent, (IEnumerable<KeyValuePair<string, string>>)parameters);
    }

    private void LogEvent(Event logEvent, IEnumerable<KeyValuePair<string, string>> parameters) {
        // The Event member name becomes the ID sent to Flurry.
        this.LogToFlurry(logEvent.ToString(), parameters);
    }
    
    private void LogToFlurry(string id, params KeyValuePair<string, string>[] parameters) {
        this.LogToFlurry(id, (IEnumerable<KeyValuePair<string, string>>)parameters);
    }

    private void LogToFlurry(string id, IEnumerable<KeyValuePair<string, string>> parameters) {
        this.LogToFlurry(id, ToParameterArray(parameters));
    }
    
    private void LogToFlurry(string id, string[] parameters) {
        flurry.LogEvent(id, parameters, false);
    }
    
    private static KeyValuePair<string, string> CreateGenuineParameter() {
        // The result stays Unknown unless Application.genuineCheckAvailable is true; only then is
        // Application.genuine read.
        var genuinity = Genuinity.Unknown;
        if (Application.genuineCheckAvailable) {
            if (Application.genuine) {
                genuinity = Genuinity.Genuine;
            } else {
                genuinity = Genuinity.NotGenuine;
            }
        }
        return CreateParameter(Parameter.Genuine, genuinity);
    }

    private static KeyValuePair<string, string> CreateLevelParameter() {
		// Takes SceneManager's current level, converted with ToString.
		string level = SceneManager.Instance.CurrentLevel.ToString();
        return CreateLevelParameter(level);
    }

    private static KeyValuePair<string, string> CreateLevelParameter(string level) {
        return CreateParameter(Parameter.Level, level);
    }

    private static KeyValuePair<string, string> CreateParameter(Parameter parameter, string value) {
        return new KeyValuePair<string, string>(parameter.ToString(), value);
    }
    
    /// <summary>
    /// String arguments bind to the string overload and everything else lands here, where value is
    /// turned into text with ToString, so it must not be null.
    /// </summary>
    private static KeyValuePair<string, string> CreateParameter(Parameter parameter, object value) {
        return CreateParameter(parameter, value.ToString());
    }
    
    private static string[] ToParameterArray(params KeyValuePair<string, string>[] parameters) {
        return ToParameterArray((IEnumerable<KeyValuePair<string, string>>)parameters);
    }
    
    private static string[] ToParameterArray(IEnumerable<KeyValuePair<string, string>> parameters) {
        // Keeps the order of the input parameters.
        return (parameters.Select(p => ToParameter(p))).ToArray();
    }

    private static string ToParameter(KeyValuePair<string, string> parameter) {
		// For example, key Message with value "a:b, c" becomes "Message:a|b^ c".
		return string.Format(PARAMETER_FORMAT, ReplaceCharacters(parameter.Key), ReplaceCharacters(parameter.Value));
	}

	private static string ReplaceCharacters(string value) {
		foreach (var replace in REPLACE_LIST) {
			value = value.Replace(replace.Key, replace.Value);
		}
		
		// The check runs after replacement, so an empty value is sent as (EMPTY).
		if (string.IsNullOrEmpty(value)) {
			value = EMPTY_STRING_REPLACEMENT;
		}
		return value;
	}
}
