/*
 * Scores a flight from a per-frame quality signal, and shows points, a bonus total, a score
 * multiplier, a star bar, an elapsed-time clock and a countdown for timed control cues. Other code
 * calls NotifyAction to queue a cue that falls due four seconds later. GearPressed, RudderPressed
 * and SmokeButtonPressed award bonus points for matching the earliest pending cue of their kind.
 * Update moves the head of the cue queue through the TimerPoints display and builds up points and
 * multiplier progress from MagneticTrailer values. The static instance is set in Awake, so it
 * exists once this component has awoken.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class InGamePoints : MonoBehaviour {
	/// <summary>
	/// When false, NotifyAction ignores smoke cues, so they are never queued or shown.
	/// </summary>
	[HideInInspector]
	public bool manageSmoke = true;
	/// <summary>
	/// While true, the clock, accuracy, points and multiplier progress all stay frozen; the first
	/// frame it is false records startTime.
	/// </summary>
	[HideInInspector]
	public bool stopped = true;

	public enum ActionType {
		RudderLeft = 0,
		RudderOff = 1,
		RudderRight = 2,
		GearDown = 3,
		GearUp = 4,
		SmokeOn = 5,
		SmokeOff = 6
	}

	/// <summary>
	/// A queued cue the player should perform at changeTime; gained marks it as scored, so a later
	/// press cannot score it again.
	/// </summary>
	public class NextTimeAction {
		public ActionType type;
		public float changeTime;
		public bool gained;

		/// <summary>
		/// Maps the cue type to the sprite shown as the timer title; any other value gives "?".
		/// </summary>
		public string spriteName {
			get {
				if (type == ActionType.GearDown) {
					return "BA_LABEL_GEAR_DOWN";
				} else if (type == ActionType.GearUp) {
					return "BA_LABEL_GEAR_UP";
				} else if (type == ActionType.SmokeOn) {
					return "BA_LABEL_SMOKE ON";
				} else if (type == ActionType.SmokeOff) {
					return "BA_LABEL_SMOKE OFF";
				} else if (type == ActionType.RudderOff) {
					return "BA_LABEL_RUDDER_OFF";
				} else if (type == ActionType.RudderLeft) {
					return "BA_LABEL_RUDDER_LEFT";
				} else if (type == ActionType.RudderRight) {
					return "BA_LABEL_RUDDER_RIGHT";
				} else {
					return "?";
				}
			}
		}

		public override string ToString() {
			return string.Format("[NextTimeAction: spriteName={0} ActionType={1} changeTime={2}]", spriteName, type, changeTime);
		}
	}
		
	public UISprite multiplierFiller;
	public UILabel multiplierLabel;
	public UILabel pointsLabel;
	public UILabel extraLabel;

	public Gradient colors;
	public UISprite starsFiller;
	public GameObject progressBar;

	public GameObject progressBarStarsMode0;
	public GameObject progressBarStarsMode1;
	public GameObject progressBarStarsMode2;

	/// <summary>
	/// Fill of the current multiplier step; presentMultiplier resets it to 0 or 1 whenever it
	/// leaves the 0..1 range.
	/// </summary>
	private float progress;
	/// <summary>
	/// Starts at 0 until Start raises it to 1; presentMultiplier then keeps it between 1 and 99.
	/// </summary>
	private int multiplier;
	[HideInInspector]
	public int points = 0;
	[HideInInspector]
	public int extra = 0;
	[HideInInspector]
	public float totalAccuracy;
	[HideInInspector]
	public float timeAccuracy;
	/// <summary>
	/// Bonus value shown on screen; Update counts it up toward extra instead of jumping.
	/// </summary>
	private int currentextra = 0;
	/// <summary>
	/// Keeps the sub-point remainder between frames, so slow scoring still adds up to whole points.
	/// </summary>
	private float pointsFraction;

	private TweenColor tc;
	private TweenScale ts;

	private AudioSource audioSource;
	public static InGamePoints instance;

	/// <summary>
	/// Pending cues in the order they were queued; index 0 drives the timer display in Update.
	/// </summary>
	private List<NextTimeAction> actions = new List<NextTimeAction>();
	public TimerPoints otherTimer;
	private bool otherTimerOn =false;
	private bool otherTitleSetted = false;
	public UILabel sumExtra;

	/// <summary>
	/// -1 means the clock has not started; Update sets it on the first frame that is not stopped.
	/// </summary>
	public float startTime = -1;

	public UILabel labelTime;

	/// <summary>
	/// Mean of quality times StateQuality per second of active play.
	/// </summary>
	public float AverageAccuracy { get { return totalAccuracy / timeAccuracy; } }

	void Awake() {
		instance = this;
		audioSource = GetComponent<AudioSource>();
		tc = multiplierLabel.GetComponent<TweenColor>();
		ts = multiplierLabel.GetComponent<TweenScale>();
	}

	// Use this for initialization
	void Start () {
		// The silent call lifts multiplier from 0 to 1; until it runs, points accrue nothing
		// because the point rate is multiplied by it.
		presentMultiplier(1,false);
		otherTimer.renderState(0);
		otherTimer.SetTitle(string.Empty, 0, true);
		// The progress bar and stars appear only in these two play box types, and only the star
		// object for the current control mode is turned on.
		if (Master.SelectedPlayBox.playBoxType == PlayBox.PlayBoxType.MeasuredMile || Master.SelectedPlayBox.playBoxType == PlayBox.PlayBoxType.Squadron) {
			progressBar.SetActive(true);
			switch (StateManager.ActiveStateManager.ControlMode) {
			case 0:
				progressBarStarsMode0.SetActive(true);
				break;
			case 1:
				progressBarStarsMode1.SetActive(true);
				break;
			case 2:
				progressBarStarsMode2.SetActive(true);
				break;
			}
		} else {
			progressBar.SetActive(false);
			progressBarStarsMode0.SetActive(false);
			progressBarStarsMode1.SetActive(false);
			progressBarStarsMode2.SetActive(false);
		}
	}

	/// <summary>
	/// Queues a cue due 4 s from now. If no timer cycle is running, it starts one and shows this
	/// cue's title faint and without a pop.
	/// </summary>
	public void NotifyAction(ActionType at) {
		if (at == ActionType.SmokeOff || at == ActionType.SmokeOn) {
			if (!manageSmoke)
				return;
		}
		NextTimeAction a = new NextTimeAction ();
		a.changeTime = Time.time + 4;
		a.type = at;
		actions.Add (a);
		if (!otherTimerOn) {
			otherTimerOn = true;
			otherTitleSetted = false;
			otherTimer.SetTitle (a.spriteName, 0.2f, true);
		}
	}

	public void GearPressed(bool gearDown) {
		Debug.Log ("GearPressed");
		if (otherTimerOn) {
			// Picks the earliest-due gear cue not yet scored; a press in the wrong direction
			// leaves that cue pending.
			var a = actions.OrderBy (a2 => a2.changeTime).Where (a2 => !a2.gained && (a2.type == ActionType.GearUp || a2.type == ActionType.GearDown)).FirstOrDefault ();
			if (a != null) {
				if ((a.type == ActionType.GearDown && gearDown) || ((a.type == ActionType.GearUp) && !gearDown)) {
					
					// The bonus falls by 3000 per second of timing error from 4000: a press 0.5 s
					// early or late gives 2500, and any error past about 1.33 s gives 0.
					var e = (int)(4000 - Mathf.Abs (a.changeTime - Time.time) * 3000);
					Debug.LogFormat ("extra:{0}", e);
					if (e < 0)
						e = 0;
					extra += e;
					if (e >= 0) {
						sumExtra.text = "+" + e;
						sumExtra.GetComponent<TweenAlpha> ().ResetToBeginning ();
						sumExtra.GetComponent<TweenAlpha> ().PlayForward ();
						sumExtra.GetComponent<TweenPosition> ().ResetToBeginning ();
						sumExtra.GetComponent<TweenPosition> ().PlayForward ();
					}
					// Pulling changeTime back to now on an early press makes Update treat the cue
					// as already due, so its countdown ends at once.
					a.gained = true;
					if (a.changeTime > Time.time)
						a.changeTime = Time.time;
				}
			}
		}
	}

	public void RudderPressed(int rudder) {
		if (otherTimerOn) {
			// Same scoring as GearPressed; rudder values -1, 0 and 1 match left, off and right.
			var a = actions.OrderBy (a2 => a2.changeTime).Where (a2 => !a2.gained && (a2.type == ActionType.RudderLeft || a2.type == ActionType.RudderOff || a2.type == ActionType.RudderRight)).FirstOrDefault ();
			if (a != null) {
				if ((a.type == ActionType.RudderLeft && rudder == -1) || ((a.type == ActionType.RudderRight) && rudder == 1) || ((a.type == ActionType.RudderOff) && rudder == 0)) {
					var e = (int)(4000 - Mathf.Abs (a.changeTime - Time.time) * 3000);
					Debug.LogFormat ("extra:{0}", e);
					if (e < 0)
						e = 0;
					extra += e;
					if (e >= 0) {
						sumExtra.text = "+" + e;
						sumExtra.GetComponent<TweenAlpha> ().ResetToBeginning ();
						sumExtra.GetComponent<TweenAlpha> ().PlayForward ();
						sumExtra.GetComponent<TweenPosition> ().ResetToBeginning ();
						sumExtra.GetComponent<TweenPosition> ().PlayForward ();
					}
					a.gained = true;
					if (a.changeTime > Time.time)
						a.changeTime = Time.time;
				}
			}
		}
	}

	public void SmokeButtonPressed(bool pressed) {
		if (otherTimerOn) {
			// Same scoring as GearPressed; pressed matches SmokeOn and released matches SmokeOff.
			var a = actions.OrderBy (a2 => a2.changeTime).Where (a2 => !a2.gained && (a2.type == ActionType.SmokeOn || a2.type == ActionType.SmokeOff)).FirstOrDefault ();
			if (a != null) {
				if ((a.type == ActionType.SmokeOn && pressed) || ((a.type == ActionType.SmokeOff) && !pressed)) {
					var e = (int)(4000 - Mathf.Abs (a.changeTime - Time.time) * 3000);
					Debug.LogFormat ("extra:{0} {1} {2}", e, a, Time.time);
					if (e < 0)
						e = 0;
					extra += e;
					if (e >= 0) {
						sumExtra.text = "+" + e;
						sumExtra.GetComponent<TweenAlpha> ().ResetToBeginning ();
						sumExtra.GetComponent<TweenAlpha> ().PlayForward ();
						sumExtra.GetComponent<TweenPosition> ().ResetToBeginning ();
						sumExtra.GetComponent<TweenPosition> ().PlayForward ();
					}
					a.gained = true;
					if (a.changeTime > Time.time)
						a.changeTime = Time.time;
				}
			}
		}
	}

	// Update is called once per frame
	void Update () {
		if (!stopped) {
			if (startTime == -1f) {
				startTime = Time.time;
			}
			labelTime.text = MenuViewInGame.formatTime (Time.time - startTime);
		}

		if (otherTimerOn) {
			// Countdown phase of the head cue: 0 when queued, 1 when due. For example, 1 s before
			// the due time it is 1 - 1/4 = 0.75.
			var a = 1 - (actions [0].changeTime - Time.time)/4f;
			otherTimer.renderState (a);

			// When the cue falls due, its title pops once.
			if (a >= 1 && !otherTitleSetted) {
				otherTitleSetted = true;
				otherTimer.SetTitle (actions [0].spriteName, 0.2f, false);
			}

			// If another cue waits, the head is dropped 0.2 s after it falls due (a = 1.05) and
			// the next title is shown. The last cue stays so it can run the fade-out below.
			if (actions.Count > 1 && a >= 1.05f) {
				actions.RemoveAt (0);
				otherTitleSetted = false;
				otherTimer.SetTitle (actions [0].spriteName, 0.2f, true);
			}

			// From a = 1.2 the bars fade to zero by 1.3. Until a = 2 the title pulses if the cue
			// was missed and is hidden if it was scored. At a = 2, 4 s after the due time, the
			// cycle ends and the cue is removed, so the next NotifyAction starts a new cycle.
			if (a >= 1.2f) {
				otherTimer.renderState (Mathf.Clamp01((1.3f - a)/0.1f));
				otherTimer.TitleTargetAlpha = 0.2f * Mathf.Clamp01((1.3f - a)/0.1f);
				if (a < 2f && !actions[0].gained)
					otherTimer.TitleTargetAlpha = (Mathf.Abs (Mathf.Cos (Time.time * Mathf.PI * a)) * 0.8f + 0.2f) * (1.5f - a);
				else if (a < 2f && actions[0].gained)
					otherTimer.TitleTargetAlpha = 0;
				else if (a >= 2) {
					otherTimerOn = false;
					otherTitleSetted = false;
					otherTimer.SetTitle(actions[0].spriteName, 0 , true);
					actions.RemoveAt(0);
				}
			}
		}

		// Scoring runs only while playing, unpaused and not stopped.
		if (Master.GameState == eGameState.PLAYING && !Master.Paused && !stopped) {
			totalAccuracy += MagneticTrailer.Quality * MagneticTrailer.StateQuality * Time.deltaTime;
			timeAccuracy += Time.deltaTime;
			var l = GameObject.FindObjectOfType<Level_BlueStandardManeuvre>();
			if (l != null) {

				Color c = colors.Evaluate (MagneticTrailer.Quality * MagneticTrailer.StateQuality);
				starsFiller.color = c;
				// The star bar width is the accumulated quality over elapsed seconds, clamped to
				// 0..1 and scaled to 0.2 of the relative size.
				starsFiller.GetComponent<UIStretch>().relativeSize = new Vector2(Mathf.Clamp01(totalAccuracy / (Time.time - startTime)) * 0.2f,1);

			}

			// Points per second equal Quality times CurrentQualityPoints times multiplier; only
			// the whole part moves into points.
			pointsFraction += MagneticTrailer.Quality * MagneticTrailer.CurrentQualityPoints * Time.deltaTime * multiplier;
			points += (int)pointsFraction;
			pointsFraction -= (int)pointsFraction;
			// Adds extra per second, but at least 1 per frame, so a new bonus shows in full after
			// about a second.
			if (currentextra < extra)
				currentextra = (int)Mathf.Clamp (currentextra + Mathf.Max (extra * Time.deltaTime, 1), 0, extra);

			// Quality above 0.5 fills the bar and below 0.5 drains it. Draining is four times as
			// fast, while filling is scaled by StateQuality, and both are divided by multiplier +
			// 2. At Quality 1, StateQuality 1 and multiplier 1 the rate is 0.5/3 per second, about
			// 6 s per step; at Quality 0.25 a full bar drains in 3 s.
			var fillRate = MagneticTrailer.Quality - 0.5f;

			if (fillRate < 0)
				fillRate *= 4;
			else
				fillRate *= MagneticTrailer.StateQuality;
			progress += (Time.deltaTime * fillRate) / (multiplier + 2);


			multiplierFiller.fillAmount = Mathf.Clamp01(progress);

			if (progress > 1)
				presentMultiplier(1, true);
			if (progress < 0)
				presentMultiplier(-1, true);

			// When StateQuality is 0, the multiplier label and filler pulse red; otherwise they
			// are white.
			if (MagneticTrailer.StateQuality == 0) {
				Color c = new Color(0.6f + Mathf.Abs (Mathf.Cos (Time.time * Mathf.PI * 3)) * 0.4f, 0, 0);
				multiplierFiller.color = multiplierLabel.color = c;
			} else
				multiplierFiller.color = multiplierLabel.color = Color.white;

		} 
		if (Master.GameState == eGameState.PLAYING) {
			// Pads to eight digits with grey leading zeros: 1234 shows a grey "0000" followed by a
			// white "1234".
			pointsLabel.text = string.Format ("[B0B0B0]{0}[FFFFFF]{1}", "000000000".Substring (0, 8 - points.ToString ().Length), points);
			extraLabel.text = string.Format ("[B0B0B0]{0}[FFFFFF]{1}", "000000000".Substring (0, 8 - currentextra.ToString ().Length), currentextra);
		}
	}

	/// <summary>
	/// Steps multiplier by m within 1..99; at a bound it only pins progress. Otherwise it updates
	/// the label and replays the tweens. Going up empties progress and going down refills it, so
	/// the bar continues from the other end. Pitch rises with multiplier, starting from a lower
	/// base when dropping.
	/// </summary>
	private void presentMultiplier(int m, bool sound) {
		if (m < 0 && multiplier == 1) {
			progress = 0;
			return;
		}

		if (m > 0 && multiplier == 99) {
			progress = 1;
			return;
		}

		multiplier += m;
		multiplierLabel.text = "x" + multiplier;
		tc.ResetToBeginning ();
		tc.enabled = true;
		tc.PlayForward();
		ts.ResetToBeginning ();
		ts.enabled = true;
		ts.PlayForward();


		if (m > 0) {
			progress = 0;
			audioSource.pitch = 1 + multiplier * 0.1f;
		} else {
			progress = 1;
			audioSource.pitch = 0.7f + multiplier * 0.1f;
		}

		if (sound)
			audioSource.Play ();
			
	}
}
