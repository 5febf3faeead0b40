/*
 * Static analytics entry points, one method per kind of event. Every method body here is empty, so
 * calls have no effect and their arguments are ignored.
 */
using UnityEngine;

public static class Flurry {

	public static void LogSerialKeyUse(string key) {
	}

    public static void LogPlayerOutOfBoundsError(Vector3 position) {
    }

    public static void LogLevelEndEvent(LevelEndReason reason) {
    }

    public static void LogLevelEnterEvent(string level) {
    }

    public static void LogLevelPlaceEvent(GameObject placedObject) {
    }

    public static void LogPausePinchLevelEvent() {
    }

    public static void LogLevelPinchEvent() {
    }

    public static void LogLevelFastforwardEvent(float startTime) {
    }

    public static void LogLevelSuspendEvent() {
    }

}
