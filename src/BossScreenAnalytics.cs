/*
 * Logs each boss screen state change as one analytics event whose name joins the state, the boss
 * and the impossible-mode flag.
 */
using UnityEngine;

public class BossScreenAnalytics : MonoBehaviour {

	private void OnEnable() {
		BossScreenState.OnStateChange += ReportState;
	}

	private void OnDisable() {
		BossScreenState.OnStateChange -= ReportState;
	}

	private static void ReportState(BossScreenState.State state, Boss boss, bool isImpossible) {
		// Enum and bool values are written by name, so the Ready state for ZigZag outside
		// impossible mode gives boss_screen_Ready_ZigZag_False.
		EventReporter.ReportEvent("boss_screen_" + state + "_" + boss + "_" + isImpossible);
	}
}
