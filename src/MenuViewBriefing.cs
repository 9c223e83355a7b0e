/*
 * Shows the briefing for the selected play box: its title and icon, plus a figure preview that the
 * briefing player builds from the level prefab's maneuver component. Back and Play remove that
 * preview before leaving.
 */
using UnityEngine;

public class MenuViewBriefing : MenuView {
	public UISprite sprite;
	public UILabel title;

	public GameObject start;
	public GameObject notImplemented;

	AerobaticFigureBriefingPlayer player;

	public override void InitView ()
	{
		base.InitView ();
		
		title.text = Master.SelectedPlayBox.NumberAndTitle;

		sprite.spriteName = Master.SelectedPlayBox.IconName;

		player = Main.GetComponent<AerobaticFigureBriefingPlayer> ();

		// Resources.Load returns null when no prefab exists under Levels/<ID>. In that case the
		// not-implemented marker replaces the start button.
		GameObject go =(GameObject) Resources.Load (string.Format ("Levels/{0}", Master.SelectedPlayBox.ID));
		if (go != null) 
		{
			notImplemented.SetActive (false);
			start.SetActive (true);
			Level_BlueStandardManeuvre lbsm = go.GetComponent<Level_BlueStandardManeuvre> ();
			Level_PanStandardManeuvre panSM = go.GetComponent<Level_PanStandardManeuvre> ();

			// The Blue component is checked before the PAN one. If the prefab has neither, the
			// loading briefing is activated straight away.
			if (lbsm != null)
			{
				player.Build (lbsm.figure, lbsm.playAs);
			}
			else if (panSM != null)
			{
				player.Build (panSM.figure, panSM.playAs);
			}
			else 
			{
				MenuMaster.instance.LoadingBriefing.SetActive (true);
			}
		}
		else 
		{
			notImplemented.SetActive (true);
			start.SetActive (false);
		}
	} 

	public override void Back ()
	{
		// player is assigned in InitView, so Back relies on InitView having run first.
		player.Remove ();
		MenuMaster.instance.LoadView ("AirShowList");
	}

	public void Next()
	{
	}

	public void Prev()
	{
	}

	public void Play()
	{
		player.Remove ();
		MenuMaster.instance.LoadingBriefing.SetActive (true);
	}
}
