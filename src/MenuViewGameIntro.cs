/*
 * Intro view whose only action starts the active level's mission.
 */
using UnityEngine;

public class MenuViewGameIntro : MenuView {

	public void StartMission()
	{
		Level.ActiveLevel.StartMission ();
	}
}
