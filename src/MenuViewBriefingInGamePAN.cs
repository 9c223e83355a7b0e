/*
 * PAN counterpart of the in-level briefing. It hides the same scene objects, swaps the skybox and
 * builds the preview only from a Level_PanStandardManeuvre component. The title comes from the
 * play box's Title rather than NumberAndTitle. Back restores the scene and passes on to the base
 * view, while Play only activates the loading briefing.
 */
using UnityEngine;

public class MenuViewBriefingInGamePAN : MenuView {
	public UILabel LblTitle;
	public UILabel LblSubtitle;
	public UISprite Header;
	AerobaticFigureBriefingPlayer player;

	public Material skybox;

	public GameObject terrain;
	public GameObject cameraGroup;

	public GameObject start;
	public GameObject notImplemented;

	public override void InitView ()
	{
		// Hidden before base.InitView, in the same order as the in-level Blue briefing.
		terrain.SetActive (false);
		Level.ActiveLevel.ActiveAircraft.gameObject.SetActive(false);
		Level.ActiveLevel.Shadow.SetActive (false);
		ShadowFollow shadow = Level.ActiveLevel.Shadow.GetComponent<ShadowFollow> ();
		if (shadow.BlobShadowHD != null) {
			shadow.BlobShadowHD.SetActive (false);
		}
		Level.ActiveLevel.gameObject.SetActive(false);
		cameraGroup.SetActive (false);

		base.InitView ();

		LblTitle.text = Master.SelectedPlayBox.Title;

		RenderSettings.skybox = skybox;

		player = Main.GetComponent<AerobaticFigureBriefingPlayer> ();

		// A missing prefab under Levels/<ID> shows the not-implemented marker and hides start.
		GameObject go =(GameObject) Resources.Load (string.Format ("Levels/{0}", Master.SelectedPlayBox.ID));
		if (go != null) 
		{
			notImplemented.SetActive (false);
			start.SetActive (true);
			Level_PanStandardManeuvre panSM = go.GetComponent<Level_PanStandardManeuvre> ();
			if (panSM != null)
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
		// The preview figure is removed and what InitView hid is shown again before the base view
		// handles leaving.
		player.Remove ();
		terrain.SetActive (true);
		Level.ActiveLevel.ActiveAircraft.gameObject.SetActive(true);
		Level.ActiveLevel.Shadow.SetActive (true);
		ShadowFollow shadow = Level.ActiveLevel.Shadow.GetComponent<ShadowFollow> ();
		if (shadow.BlobShadowHD != null) {
			shadow.BlobShadowHD.SetActive (true);
		}
		Level.ActiveLevel.gameObject.SetActive(true);
		cameraGroup.SetActive (true);
		base.Back ();
	}

	public void Next()
	{
	}

	public void Prev()
	{
	}

	public void Play()
	{
		// Play neither removes the preview nor re-enables the hidden objects.
		MenuMaster.instance.LoadingBriefing.SetActive (true);
	}
}
