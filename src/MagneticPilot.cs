/*
 * Drives the player's aircraft toward this object, which ScriptPilot steers, and rates how closely
 * the aircraft follows it. Start reads the control mode to choose how strongly the aircraft is
 * pulled along and locks the throttle slider to automatic. Each physics step, while ScriptPilot is
 * enabled, measures distance and angle to the guide. It may move and turn the aircraft and copy
 * the script's inputs, adjusts throttle to close the gap, and stores a quality from 0 to 1.
 */
using UnityEngine;
using System.Linq;

public class MagneticPilot : MonoBehaviour {
	private GUI_ThrottleSlider_NGUI throttleSlider;
	private ScriptPilot scriptPilot;

	private Vector3 positionTo;
	private Quaternion rotationTo;

	/// <summary>
	/// Distance and angle at which each half of the quality score reaches its limit.
	/// </summary>
	public float QualityDistanceLimit = 30f;
	public float QualityAngleLimit = 20f;

	public float moveMaxDelta = 20;
	public float rotateMaxDelta = 10;

	public float autoforce0 = 0.1f;
	public float moveFactor0 = 1f;
	public float rotateFactor0 = 1;

	public float autoforce1 = 0.05f;
	public float moveFactor1 = 0.5f;
	public float rotateFactor1 = 0.5f;

	private float autoforce = 0.1f;
	private float moveFactor = 1;
	private float rotateFactor = 1f;

	private float quality = 1f;
	private float lastDistance;
	private float lastDelta;

	/// <summary>
	/// Outside active play it reports full quality.
	/// </summary>
	public float Quality {
		get { if (Master.GameState == eGameState.PLAYING)
				return quality;
			else
				return 1f;
		}
	}

	void Awake() {
		scriptPilot = GetComponent<ScriptPilot> ();
	}

	// Use this for initialization
	void Start () {
		throttleSlider = Level.ActiveLevel.SingleControls ["Throttle"].GetComponent<GUI_ThrottleSlider_NGUI> ();
		throttleSlider.AutoLocked = true;

		// Mode 0 pulls hardest and mode 1 more gently; mode 2 sets autoforce to 0, which skips the
		// whole pull-and-copy block in FixedUpdate.
		switch (StateManager.ActiveStateManager.ControlMode) {
		case 0:
			autoforce = autoforce0;
			moveFactor = moveFactor0;
			rotateFactor = rotateFactor0;
			break;
			case 1:
			autoforce = autoforce1;
			moveFactor = moveFactor1;
			rotateFactor = rotateFactor1;
			break;
		case 2:
			autoforce = 0f;
			break;
		}
	}

	protected void FixedUpdate() {
		if (scriptPilot.enabled) {
			var aircraft = Level.ActiveLevel.ActiveAircraft;
			var d = Vector3.Distance (aircraft.transform.position, transform.position);
			var a = Mathf.Abs (Quaternion.Angle (aircraft.transform.rotation, transform.rotation));
			var deltaD = d - lastDistance;

			// Beyond 300 units or 90 degrees the component disables itself; the rest of this step
			// still runs.
			if (d > 300 || a > 90)
				this.enabled = false;

			if (autoforce > 0) {
				// Approach speed grows with the gap up to a cap: with moveFactor 1, a 10-unit gap
				// moves 10 units per second, and a 50-unit gap is capped at moveMaxDelta, 20.
				aircraft.transform.position = Vector3.MoveTowards (aircraft.transform.position, transform.position, Time.deltaTime * Mathf.Min (d * moveFactor, moveMaxDelta));
				aircraft.transform.rotation = Quaternion.RotateTowards (aircraft.transform.rotation, transform.rotation, Time.deltaTime * Mathf.Min (a * rotateFactor, rotateMaxDelta));
				aircraft.RollInputRef = scriptPilot.RollInput;
				aircraft.PitchInputRef = scriptPilot.PitchInput;
				aircraft.YawInputRef = scriptPilot.YawInput;

				aircraft.AutoForce = autoforce;
			}
			if (throttleSlider.AutoLocked) {
				var av = transform.position - aircraft.transform.position;
				Debug.Log (deltaD / Time.deltaTime);
				// Within 30 units the throttle quickly follows the script's value. Farther away it
				// aims 0.2 above or below it.
				if (d < 30)
					InputManager.ActiveInputManager.Potenza = Mathf.Lerp(InputManager.ActiveInputManager.Potenza, scriptPilot.ThrottleInput , Time.deltaTime * 20);
				else
				if (Vector3.Angle(av, aircraft.transform.forward) < 70) {
					if (deltaD < -5 * Time.deltaTime) {
						InputManager.ActiveInputManager.Potenza = Mathf.Lerp(InputManager.ActiveInputManager.Potenza, scriptPilot.ThrottleInput - 0.2f , Time.deltaTime * 2);
					} else  {
						InputManager.ActiveInputManager.Potenza = Mathf.Lerp(InputManager.ActiveInputManager.Potenza, scriptPilot.ThrottleInput + 0.2f , Time.deltaTime * 2);
					}
				} else if (deltaD > 5 * Time.deltaTime) {
					InputManager.ActiveInputManager.Potenza = Mathf.Lerp(InputManager.ActiveInputManager.Potenza, scriptPilot.ThrottleInput - 0.2f , Time.deltaTime * 2);
				} else {
					InputManager.ActiveInputManager.Potenza = Mathf.Lerp(InputManager.ActiveInputManager.Potenza, scriptPilot.ThrottleInput + 0.2f , Time.deltaTime * 2);
				}

				throttleSlider.setByCurrentState();
			}

			// The distance and angle terms are averaged: at 15 units and 10 degrees, (0.5 + 0.5) /
			// 2 gives a quality of 0.5.
			quality = 1 - Mathf.Clamp01 ((d / QualityDistanceLimit + a / QualityAngleLimit) / 2);

			lastDistance = d;
			lastDelta = deltaD;

		}

	}
}
