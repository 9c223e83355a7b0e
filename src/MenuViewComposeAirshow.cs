/*
 * Airshow composer grid. It creates one cloned button per figure; selecting a button shows the
 * figure's title and a hint text. For an unavailable figure, the hint names the play box and
 * scenario that unlock it, and GoToScenario can jump there. All toggles inclusion for the whole
 * grid, and Detail opens the mini briefing. StartMission copies the included figures into a static
 * list, optionally shuffled, and loads Briefing3D. bottoni and figures share indexes throughout.
 */
using System.Linq;
using System;
using UnityEngine;
using System.Collections.Generic;

public class MenuViewComposeAirshow : MenuView 
{
	public UITexture Header;
	public UILabel firstClickTitle;
	public UILabel title;
	public UILabelWriter text;
	public GameObject buttonReference;
	public OfficialManeuversMap officialMap;
	public AerobaticFigure[] figures;
	BA_AirshowManovraButton lastSelected;
	public MenuViewBriefingMini bmini;
	/// <summary>
	/// Static, so the briefing and mission views that follow can read the figure list and the
	/// current position in it. StartMission resets both.
	/// </summary>
	public static int figureIndex = 0;
	public static List<AerobaticFigure> includedFigures = null;
	/// <summary>
	/// Parallel to figures: button i belongs to figures[i].
	/// </summary>
	List<BA_AirshowManovraButton> bottoni = new List<BA_AirshowManovraButton>();
	public bool firstClick = true;
	public UIToggle shuffle;

	public MenuViewAirshow scenariMenu;
	PlayBox lastSelectedPlayBox = null;


	void Awake()
	{
		Unselect ();

		for(int i=0; i<figures.Length; i++)
		{
			// Ten columns per row. Figure 13 has posX 3 and posY 1, which places it at (-150, 97).
			int posX = i%10;
			int posY = i/10;
			GameObject go = GameObject.Instantiate (buttonReference);
			go.transform.parent = buttonReference.transform.parent;
			go.transform.localScale = buttonReference.transform.localScale;
			go.transform.localPosition = new Vector3 (posX * 100 - 450, -posY * 117 + 214, 0.0f);

			// Buttons start neither available nor included. The played flag is read from the
			// PlayerPrefs key formed by the name plus "BA_PLAYED", where 1 means played.
			bool isAv=false;

			bool isPl = PlayerPrefs.GetInt(figures[i].name + "BA_PLAYED",0) == 1;

			bool isInc=false;

			bottoni.Add(go.GetComponent<BA_AirshowManovraButton> ());

			// The button shows the figure's 1-based number.
			go.GetComponent<BA_AirshowManovraButton> ().init (this, i + 1, figures [i].iconName, isPl, isAv, isInc);

			// A figure with an empty title takes its name as title.
			if (string.IsNullOrEmpty (figures [i].title)) 
			{
				figures [i].title = figures [i].name;
			}
		}



		// The template is hidden after cloning so only the clones show.
		buttonReference.SetActive (false);
	}

	public void Unselect()
	{
		firstClickTitle.gameObject.SetActive (true);
		title.text = string.Empty;
		text.setText (string.Empty, false);
		lastSelected = null;
		lastSelectedPlayBox = null;
	}

	void YesLeave()
	{
		// Looks for the scenario panel whose name matches the play box's scenario, ignoring case.
		// It saves that panel's index and the play box ID, then opens the list. If no name
		// matches, nothing happens.
		for (int i=0; i<scenariMenu.playBoxScenarios.Length; i++) 
		{
			if (scenariMenu.playBoxScenarios[i].Equals(lastSelectedPlayBox.ScenarioName,StringComparison.OrdinalIgnoreCase)) 
			{
				MenuViewMissionBoxList.PlayBoxScenarioName = lastSelectedPlayBox.ScenarioName;
				PlayerPrefs.SetInt ("AIRSHOW_PANEL", i);
				PlayerPrefs.SetString ("BOXLIST_" + lastSelectedPlayBox.ScenarioName, lastSelectedPlayBox.ID);
				MenuMaster.instance.LoadView ("AirShowList");
				break;
			}
		}
	}

	public void GoToScenario()
	{
		if (lastSelectedPlayBox != null) 
		{
			// The question view calls these static delegates. Answering No reopens this composer.
			MenuViewQuestion.questionKey = "AIRSHOW_LEAVE";
			MenuViewQuestion.YesDelegate = YesLeave;
			MenuViewQuestion.NoDelegate = ()=>{MenuMaster.instance.LoadViewImmediate("AirshowComposer"); };

			MenuMaster.instance.LoadViewImmediate ("Question");

		
		}
	}

	public void SelectManovra(BA_AirshowManovraButton manovra)
	{

		if (lastSelected != null && manovra != lastSelected) 
		{
			lastSelected.UpdateState (false);
		}

		// Works as an index into figures because the two lists are parallel.
		int index = bottoni.IndexOf (manovra);

		lastSelectedPlayBox = null;
		firstClickTitle.gameObject.SetActive (false);

		if (manovra.IsAvailable)
		{
			// The intro text appears on the first available selection only. Later selections show
			// the included count, using the singular key when the count is 1.
			if (firstClick) 
			{
				text.setText (Localization.Get ("AIRSHOWCOMPOSE_FIRST"), true);
				firstClick = false;
			}
			else 
			{
				int count = bottoni.Where (a => {return a.IsIncluded;}).Count();
				text.setText (string.Format(Localization.Get (count == 1 ? "AIRSHOWCOMPOSE_N1" : "AIRSHOWCOMPOSE_N"),count), true);
			}

		} 
		else 
		{
			// Finds this figure's entry in the official map, then the first PlayBox whose ID plus
			// ';' appears in its playBoxID list. For example, "B12;" is found in "B03;B12;".
			OfficialManeuversMap.OfficialManeuverMap figura =
				officialMap.figures.Where (a => {return a.figure==figures[index];}).FirstOrDefault ();

			if (figura != null) 
			{
				lastSelectedPlayBox = PlayBox.PlayBoxes.Where (a => {return figura.playBoxID.Contains (a.ID + ";");}).FirstOrDefault ();

			}

			if (lastSelectedPlayBox != null) 
			{
				text.setText (string.Format (Localization.Get ("AIRSHOWCOMPOSE_NOAVAILABLE"), Localization.Get (lastSelectedPlayBox.ScenarioName.ToUpper ())), true);
			} 
			else 
			{
				text.setText (string.Empty, false);
			}
		}

		title.text = figures[index].title;
		lastSelected = manovra;
	}

	public void All()
	{
		Unselect ();

		// Acts as a toggle: if any figure is included, all are cleared; otherwise every available
		// figure is included.
		if (bottoni.Where (a => {return a.IsIncluded;}).Count() > 0) 
		{
			for(int i=0; i<figures.Length;i++)
			{
				bottoni [i].IsIncluded = false;
			}
		} 
		else 
		{
			for(int i=0; i<figures.Length;i++)
			{
				if (bottoni [i].IsAvailable) 
				{
					bottoni [i].IsIncluded = true;
				}
			}
		}
	}

	public void Detail()
	{
		if (lastSelected != null) 
		{
			bmini.header.mainTexture = Header.mainTexture;
			// The figure is taken by the selected button's index.
			bmini.figure = figures [bottoni.IndexOf (lastSelected)];
			MenuMaster.instance.LoadViewImmediate ("MiniBriefing");
		}
	}

	public int IncludedFiguresCount()
	{
		int count = 0;
		for(int i=0; i<figures.Length;i++)
		{
			if (bottoni [i].IsIncluded) 
			{
				count ++;
			}
		}

		return count;
	}

	public void StartMission()
	{
		figureIndex = 0;

		includedFigures = new List<AerobaticFigure> ();

		for(int i=0; i<figures.Length;i++)
		{
			if (bottoni [i].IsIncluded)
			{
				includedFigures.Add (figures [i]);
			}
		}

		if (includedFigures.Count > 0) 
		{
			if (shuffle.value) 
			{
				// Each OrderBy gives every figure a random key from 2 to 234455 and sorts by it.
				// The pass is repeated five times.
				includedFigures = includedFigures.OrderBy (a => UnityEngine.Random.Range (2, 234456)).ToList ();
				includedFigures = includedFigures.OrderBy (a => UnityEngine.Random.Range (2, 234456)).ToList ();
				includedFigures = includedFigures.OrderBy (a => UnityEngine.Random.Range (2, 234456)).ToList ();
				includedFigures = includedFigures.OrderBy (a => UnityEngine.Random.Range (2, 234456)).ToList ();
				includedFigures = includedFigures.OrderBy (a => UnityEngine.Random.Range (2, 234456)).ToList ();

			}

			// The briefing opens only when at least one figure is included.
			MenuMaster.instance.LoadView ("Briefing3D");
		}
	}

	public override void Back ()
	{
		MenuMaster.instance.LoadView ("AirShowList");
	}
}
