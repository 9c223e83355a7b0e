/*
 * Shows in-level help panels chosen by a BriefingHelp entry. It can also highlight one named
 * control by placing copies of its widgets in ControlContainer and pulsing their colour toward red
 * every frame. Show activates the matching panels and builds those copies. Resume destroys the
 * copies, hides this object and tells the active level the help has ended. BriefingHelp is the
 * serializable record that describes one entry.
 */
using UnityEngine;
using System;

public class MenuViewBriefingHelp : MonoBehaviour {

	public GameObject[] briefings;
	public UILabelWriter genericLabel;

	public GameObject ControlContainer;
	UIWidget[] controlsEvidence;
	UIWidget[] controlsReference;

	private void Update()
	{
		if (controlsEvidence != null) 
		{
			// Real time ignores Time.timeScale, so the pulse keeps running while the game is
			// paused. It is a sawtooth from 0 to 1 each second: at 0.5 s the copy is halfway
			// between the original colour and red.
			float lerp = Mathf.Repeat(Time.realtimeSinceStartup,1.0f);
			int index = 0;

			foreach (UIWidget uiw in controlsEvidence)
			{
				// controlsReference is filled in step with controlsEvidence, so the same index
				// gives the original widget's colour as the starting point.
				uiw.color = Color.Lerp (controlsReference [index].color, Color.red ,lerp);
				index++;
			}
		}
	}

	public void Show(BriefingHelp help)
	{
		foreach (GameObject go in briefings)
		{
			go.SetActive (false);
		}

		// The name can join several panel names with '+'. For example, "intro+generic" activates
		// both panels, and the "generic" part also fills the label with the upper-cased localized
		// parameter.
		string[] split = help.name.Split ('+');

		foreach (string s in split)
		{
			Debug.Log ("BRIEF:" + s);

			foreach (GameObject obj in briefings)
			{
				if (obj.name.Equals (s)) 
				{
					obj.SetActive (true);
				} 
			}


			if (s.Equals ("generic"))
			{
				genericLabel.setText (Localization.Get (help.parameter).ToUpper (), true);
			}
		}

		// Cleared first so that a help entry without a control stops the pulsing in Update.
		controlsEvidence = null;
		if (!String.IsNullOrEmpty(help.control) && Level.ActiveLevel.SingleControls.ContainsKey (help.control))
		{
			SingleControlManager cont = Level.ActiveLevel.SingleControls[help.control];
			UIWidget[] allWidget = cont.GetComponentsInChildren<UIWidget>();
			controlsEvidence = new UIWidget[allWidget.Length];
			controlsReference = new UIWidget[allWidget.Length];
			int index = 0;
			foreach (UIWidget uiw in allWidget)
			{
				// Each copy is first parented under the original's parent so its position and
				// scale match. Reassigning the parent to the container afterwards keeps its world
				// placement.
				UIWidget copy = GameObject.Instantiate<UIWidget> (uiw);
				copy.transform.parent = uiw.transform.parent;
				copy.transform.position = uiw.transform.position;
				copy.transform.localScale = uiw.transform.localScale;
				copy.transform.parent = ControlContainer.transform;

				controlsEvidence [index] = copy;
				controlsReference [index] = uiw;
				index++;
			}
		}


		this.gameObject.SetActive (true);
	}

	public void Resume()
	{
		if (controlsEvidence != null) 
		{
			foreach (UIWidget uiw in controlsEvidence)
			{
				GameObject.Destroy (uiw.gameObject);
			}
		}

		this.gameObject.SetActive (false);
		Level.ActiveLevel.EndBriefingHelp ();
	}
}

[Serializable]
public class BriefingHelp
{
	public float time;
	public string name;
	public string parameter;
	public string control;
	public bool hideControl;
	public bool hideGameView;

	public override string ToString ()
	{
		// The text includes only the time, name and parameter, not the control or hide flags.
		return string.Format ("[BriefingHelp time:{0} type:{1} param:{2}]", time, name, parameter);
	}
}
