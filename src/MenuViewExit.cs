/*
 * Exit view: Back returns to Home and Exit quits the application.
 */
using UnityEngine;

public class MenuViewExit : MenuView {

	public void Back()
	{
		MenuMaster.instance.LoadView ("Home");
	}

	public void Exit()
	{
		Application.Quit ();
	}
}
