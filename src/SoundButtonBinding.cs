/*
 * Each time it is enabled, sets its Toggle and toggle image from AudioManager.active.
 */
using UnityEngine;
using UnityEngine.UI;
[RequireComponent(typeof(Toggle))]
public class SoundButtonBinding : MonoBehaviour {
	public void OnEnable () {
		bool active = AudioManager.active;
		this.GetComponent<Toggle>().isOn = active;
		this.GetComponent<ToggleImage>().On = active;
	}
}
