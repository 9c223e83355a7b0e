/*
 * Briefing opened from inside a level. It hides the terrain, aircraft, shadow, level and camera
 * group, swaps the skybox and builds the figure preview. The static goToMenu flag decides what
 * Back and Play do: either leave for the menu scene, or bring the hidden objects back and open the
 * Start view.
 */
using UnityEngine;

public class MenuViewBriefingInGame : MenuView {
	public UISprite sprite;

	public UILabel LblTitle;
	public UILabel LblSubtitle;
	AerobaticFigureBriefingPlayer player;

	public Material skybox;

	public GameObject terrain;
	public GameObject cameraGroup;

	public GameObject start;
	public GameObject notImplemented;

	/// <summary>
	/// Static, so the value is shared by every instance and outlives this view. It starts true.
	/// </summary>
	public static bool goToMenu = true;
	public override void InitView ()
	{
		LblTitle.text = Master.SelectedPlayBox.NumberAndTitle;

		sprite.spriteName = Master.SelectedPlayBox.IconName;

		// When goToMenu is false the start button stays hidden. The load branch below also sets it
		// from goToMenu.
		if (!goToMenu) 
		{
			start.SetActive (false);
		}

		// Scene objects are hidden before base.InitView runs, so the preview is set up over an
		// empty scene.
		terrain.SetActive (false);
		Level.ActiveLevel.ActiveAircraft.gameObject.SetActive(false);
		Level.ActiveLevel.Shadow.SetActive (false);
		ShadowFollow shadow = Level.ActiveLevel.Shadow.GetComponent<ShadowFollow> ();
		// BlobShadowHD is optional on the shadow, so it is only toggled when present.
		if (shadow.BlobShadowHD != null) {
			shadow.BlobShadowHD.SetActive (false);
		}
		Level.ActiveLevel.gameObject.SetActive(false);
		cameraGroup.SetActive (false);

		base.InitView ();

		RenderSettings.skybox = skybox;

		player = Main.GetComponent<AerobaticFigureBriefingPlayer> ();

		// Unlike MenuViewBriefing, only the Blue maneuver component is looked for here. Any other
		// prefab goes straight to the loading briefing.
		GameObject go =(GameObject) Resources.Load (string.Format ("Levels/{0}", Master.SelectedPlayBox.ID));
		if (go != null) 
		{
			notImplemented.SetActive (false);
			start.SetActive (goToMenu);
			Level_BlueStandardManeuvre lbsm = go.GetComponent<Level_BlueStandardManeuvre> ();
			if (lbsm != null)
			{
				player.Build (lbsm.figure, lbsm.playAs);
			}
			else 
			{
				MenuMaster.instance.LoadingBriefing.SetActive (true);
			}
		}
		else 
		{
			// Logs the resource path that failed to load.
			Debug.LogError (string.Format ("Levels/{0}", Master.SelectedPlayBox.ID));
			notImplemented.SetActive (true);
			start.SetActive (false);
		}
	} 

	public override void Back ()
	{
		// Time is stopped on both paths before leaving.
		Time.timeScale = 0f;
		if (goToMenu) 
		{
			MenuMaster.PlaySceneLevel (Master.SceneMenu);
			player.Remove ();
		} 
		else 
		{
			// Re-enables the same objects InitView hid, including the optional HD shadow, before
			// switching to the Start view.
			terrain.SetActive (true);
			Level.ActiveLevel.ActiveAircraft.gameObject.SetActive(true);
			Level.ActiveLevel.Shadow.SetActive (true);
			ShadowFollow shadow = Level.ActiveLevel.Shadow.GetComponent<ShadowFollow> ();
			if (shadow.BlobShadowHD != null) {
				shadow.BlobShadowHD.SetActive (true);
			}

			Level.ActiveLevel.gameObject.SetActive(true);
			cameraGroup.SetActive (true);

			player.Remove ();
			MenuMaster.instance.LoadView ("Start");
		}
	}

	public void Next()
	{
	}

	public void Prev()
	{
	}

	public void Play()
	{
		Time.timeScale = 0f;
		if (goToMenu) 
		{
			// With goToMenu set, Play only activates the loading briefing; the hidden objects and
			// the preview are left as they are.
			MenuMaster.instance.LoadingBriefing.SetActive (true);
		}
		else 
		{
			terrain.SetActive (true);
			Level.ActiveLevel.ActiveAircraft.gameObject.SetActive(true);
			Level.ActiveLevel.Shadow.SetActive (true);
			ShadowFollow shadow = Level.ActiveLevel.Shadow.GetComponent<ShadowFollow> ();
			if (shadow.BlobShadowHD != null) {
				shadow.BlobShadowHD.SetActive (true);
			}
			Level.ActiveLevel.gameObject.SetActive(true);
			cameraGroup.SetActive (true);

			player.Remove ();
			MenuMaster.instance.LoadView ("Start");
		}
	}
}
