/*
 * Content view that forwards a restore request to the store manager and goes back through the menu
 * master.
 */
using UnityEngine;

public class MenuViewContents : MenuView {

	public void Restore()
	{
		Master.StoreManager.Restore ();
	}

	public void Back()
	{
		MenuMaster.instance.Back ();
	}
}
