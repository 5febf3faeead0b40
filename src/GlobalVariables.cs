public static class GlobalVariables {
	/// <summary>
	/// Set by InitializeGame when the device reports the television UI mode.
	/// </summary>
	public static bool isAndroidTV;
}
