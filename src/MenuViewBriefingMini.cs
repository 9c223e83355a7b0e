/*
 * Small preview of one figure, opened from the airshow composer, with a button for each role the
 * figure can be flown as. InitView reads the stored maneuver index and role from PlayerPrefs,
 * colours the buttons (green for the chosen role, white for other available roles, faded for
 * unavailable ones), shrinks the main camera into a viewport and builds the preview. PlayAs saves
 * a new role and rebuilds the preview. Back and StartMission put the camera back to full screen.
 */
using UnityEngine;

public class MenuViewBriefingMini : MenuView {
	AerobaticFigureBriefingPlayer player;
	public AerobaticFigure figure;
	public UITexture header;
	public UILabel title;
	public BA_PlayAsButton[] buttons;
	public MenuViewComposeAirshow airshowComposer;

	public override void InitView ()
	{
		base.InitView ();




		title.text = figure.title;

		// Both PlayerPrefs keys are built from the figure's name. The index defaults to the
		// figure's playAsDefault.
		int defaultindex = PlayerPrefs.GetInt(figure.name + "_defaultindex", figure.playAsDefault);
		// playAsCollection lists roles, each ending in ';'. For "Lead;Wing;", the first role is
		// "Lead".
		string defaultCollection = figure.Maneuvers [defaultindex].playAsCollection;
		string firstRole = string.Empty;
		if (!string.IsNullOrEmpty (defaultCollection)) 
		{
			firstRole = defaultCollection.Split (';') [0];
		}

		// The stored role wins; otherwise the first role of the default maneuver is used.
		string defaultPlay = PlayerPrefs.GetString(figure.name + "_default", firstRole);

		{
			for(int i=0; i<buttons.Length;i++)
			{
				bool available = false;

				// Scans every maneuver for each button. The last maneuver whose collection
				// contains the default role sets defaultindex; if none does, the stored index is
				// kept.
				for (int k=0; k<figure.Maneuvers.Length;k++)
				{
					Maneuver m = figure.Maneuvers [k];
					if (m.playAsCollection.Contains (buttons[i].role + ";")) 
					{
						available = true;
					}

					if (m.playAsCollection.Contains (defaultPlay + ";")) 
					{
						defaultindex = k;
					}
				}

				if (available)
				{
					if (defaultPlay == buttons[i].role) 
					{
						buttons[i].GetComponent<UISprite> ().color = Color.green;
					} 
					else 
					{
						buttons[i].GetComponent<UISprite> ().color = Color.white;
					}
					buttons[i].GetComponent<UISprite> ().alpha = 1;
				} 

				else 
				{
					buttons[i].GetComponent<UISprite> ().color = Color.white;
					buttons[i].GetComponent<UISprite> ().alpha = 0.25f;
				}
			}
		}

		// The index found is saved, so the next InitView and PlayAs start from it.
		PlayerPrefs.SetInt (figure.name + "_defaultindex", defaultindex);

		player = Main.GetComponent<AerobaticFigureBriefingPlayer> ();

		// Depth 100 draws this camera over the others. The viewport rect is normalized: it starts
		// at 13% from the left and 26% from the bottom, and is 74% wide and half the screen high.
		player.mainCameraReference.depth = 100;
		player.mainCameraReference.rect = new Rect(0.13f,0.26f,0.74f,0.5f);
		player.Build (figure, defaultindex);
	} 

	public void PlayAs(BA_PlayAsButton btn)
	{
		PlayerPrefs.SetString (figure.name + "_default", btn.role);

		// Stays 0 if no maneuver lists the chosen role.
		int preferedManovraIndex = 0;

		for(int i=0; i<buttons.Length;i++)
		{
			bool available = false;

			for (int k=0; k<figure.Maneuvers.Length;k++)
			{
				Maneuver m = figure.Maneuvers [k];
				if (m.playAsCollection.Contains (buttons[i].role + ";")) 
				{
					available = true;
				}

				if (m.playAsCollection.Contains (btn.role + ";")) 
				{
					preferedManovraIndex = k;
				}
			}

			if (available)
			{
				if (btn.role == buttons[i].role) 
				{
					buttons[i].GetComponent<UISprite> ().color = Color.green;
				} 
				else 
				{
					buttons[i].GetComponent<UISprite> ().color = Color.white;
				}
				buttons[i].GetComponent<UISprite> ().alpha = 1.0f;
			} 

			else 
			{
				buttons[i].GetComponent<UISprite> ().color = Color.white;
				buttons[i].GetComponent<UISprite> ().alpha = 0.25f;
			}
		}

		PlayerPrefs.SetInt (figure.name + "_defaultindex", preferedManovraIndex);

		Debug.LogFormat ("PLAY AS {0}", preferedManovraIndex);

		player.Remove ();

		player.Build (figure, preferedManovraIndex);
	}

	public override void Back ()
	{
		// Depth -1 and a full-screen rect undo the preview viewport set in InitView.
		player.mainCameraReference.depth = -1;
		player.mainCameraReference.rect = new Rect(0f,0f,1f,1f);

		player.Remove ();
		MenuMaster.instance.LoadViewImmediate ("AirshowComposer");
	}

	public void StartMission()
	{
		// Does nothing when no figure is included in the composer.
		if(airshowComposer.IncludedFiguresCount() > 0)
		{
			player.mainCameraReference.depth = -1;
			player.mainCameraReference.rect = new Rect(0f,0f,1f,1f);
			player.Remove ();
			// Main is deactivated before the composer gathers the figures and loads the mission
			// briefing.
			Main.SetActive(false);
			airshowComposer.StartMission();
		}
	}
}
