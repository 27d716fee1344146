/*
 * Holds no state or behaviour; only a parameterless constructor is declared.
 */
using UnityEngine;

public class NewMissionUnlockedTips {
	public NewMissionUnlockedTips() {
	}
}
