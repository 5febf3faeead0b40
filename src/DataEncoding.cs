using System.Collections.Generic;
using System.Linq;

public static class DataEncoding {

    // Flurry keeps at most this many characters of an event parameter.
    private const int MAX_PARAMETER_LENGTH = 255;

    private const string FRAME_SEPARATOR = ";";

    // Splits a Unity log line into its name and message: "[Name] message", "Name: message" or, failing those, the line as the name.
    public static KeyValuePair<string, string> SplitLog(string log) {
        int end = log.IndexOf(']');
        if (log.StartsWith("[") && end > 0) {
            return CreatePair(log.Substring(1, end - 1), log.Substring(end + 1));
        }

        int colon = log.IndexOf(": ");
        if (colon > 0) {
            return CreatePair(log.Substring(0, colon), log.Substring(colon + 2));
        }

        return CreatePair(log, string.Empty);
    }

    // Keeps only the method of each frame ("Class:Method (args) (at file:line)" becomes "Class:Method"), joined on one line.
    public static string MinifyStackTrace(string stack) {
        var frames = stack.Split('\n')
            .Select(line => (line.IndexOf('(') < 0 ? line : line.Substring(0, line.IndexOf('('))).Trim())
            .Where(frame => frame.Length > 0);
        return Truncate(string.Join(FRAME_SEPARATOR, frames.ToArray()));
    }

    private static KeyValuePair<string, string> CreatePair(string name, string message) {
        return new KeyValuePair<string, string>(Truncate(name.Trim()), Truncate(message.Trim()));
    }

    private static string Truncate(string value) {
        return value.Length > MAX_PARAMETER_LENGTH ? value.Substring(0, MAX_PARAMETER_LENGTH) : value;
    }
}
