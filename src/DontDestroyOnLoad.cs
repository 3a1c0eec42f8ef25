/*
 * Keeps one object per name alive across scene loads; a later object with the same name
 * deactivates itself and skips base initialization.
 */
using UnityEngine;

public class DontDestroyOnLoad : SafeBehaviour {
	protected override void Initialize() {
		var objectToCheck = FindObjectsOfType(typeof(DontDestroyOnLoad));
		bool found = false;
		for (int i = 0; i < objectToCheck.Length && !found; ++i) {
			found = objectToCheck[i] != this && objectToCheck[i].name == name;
		}
		if (found) {
			SetGameObjectActive(false);
		} else {
			base.Initialize();
			DontDestroyOnLoad(this);
		}
	}
}
