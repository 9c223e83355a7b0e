/*
 * Failure end view: it sends a PlayFail analytics event with the play box ID and control mode,
 * then runs the inherited setup.
 */
using UnityEngine;

public class MenuViewEnd : MenuViewWinFreeFlight {

	public override void InitView ()
	{
		RAnalytics.DesignEvents ("PLAY", "PlayFail", Master.SelectedPlayBox.ID + "_Fail" , Master.SelectedPlayBox.ID, StateManager.ActiveStateManager.ControlMode.ToString());	
		base.InitView ();
	}
}
