/*
 * Briefing that shows the ManovraBriefing children of Main one at a time. InitView collects them;
 * if the selected play box ID matches one, only that one is shown. If none matches, it hides them
 * all, shows the aircraft menu and, for PAN aircraft, the model. Next and Prev step through the
 * list with wraparound, using Master.ManovraSelected as the shared position.
 */
using UnityEngine;

public class MenuViewBriefingPAN : MenuView {
	public UILabel LblTitle;
	public UILabel LblSubtitle;
	public UISprite Header;

	public GameObject AircraftMenu;
	public GameObject mainCamera;
	public GameObject PANModel;

	protected ManovraBriefing[] manovre;

	public override void InitView ()
	{
		base.InitView ();
		// true includes inactive children, so maneuvers hidden earlier are still found.
		manovre = Main.GetComponentsInChildren<ManovraBriefing> (true);

		if (!SelectManovra (Master.SelectedPlayBox.ID)) 
		{
			foreach (ManovraBriefing go in manovre) 
			{
				go.gameObject.SetActive (false);
			}

			LblTitle.text = Master.SelectedAircraftItem.Description;

			this.AircraftMenu.SetActive (true);

			// Only the "PAN" and "PAN1" aircraft show the model; other values leave it as it was.
			switch (Master.SelectedPlayBox.aircraft) 
			{
			case "PAN":
			case "PAN1":
				PANModel.SetActive (true);
				break;
			}
		}
	} 

	public override void Back ()
	{
		foreach (ManovraBriefing go in manovre) 
		{
			go.gameObject.SetActive (false);
		}

		AircraftMenu.SetActive (false);

		PANModel.SetActive (false);

		base.Back ();
	}

	bool SelectManovra(string Id)
	{
		for (int i=0; i< manovre.Length; i++) 
		{
			if (manovre [i].id == Id) 
			{
				SelectManovra (i);
				return true;
			}
		}

		return false;
	}

	void SelectManovra(int manovraIndex)
	{
		// Wraps around: with 5 maneuvers, Next from 4 asks for 5 and gets 0, and Prev from 0 asks
		// for -1 and gets 4.
		if (manovraIndex >= manovre.Length) 
		{
			manovraIndex = 0;
		}

		if (manovraIndex < 0) 
		{
			manovraIndex = manovre.Length-1;
		}

		// Kept on Master so that Next and Prev continue from the same place.
		Master.ManovraSelected = manovraIndex;

		foreach (ManovraBriefing go in manovre) 
		{
			go.gameObject.SetActive (false);
		}

		manovre [Master.ManovraSelected].gameObject.SetActive (true);

		LblTitle.text = manovre [Master.ManovraSelected].title;
	}

	public void Next()
	{
		SelectManovra (Master.ManovraSelected + 1);
	}

	public void Prev()
	{
		SelectManovra (Master.ManovraSelected - 1);
	}

	public void Play()
	{
		foreach (ManovraBriefing go in manovre) 
		{
			go.gameObject.SetActive (false);
		}

		AircraftMenu.SetActive (false);

		MenuMaster.instance.LoadingBriefing.SetActive (true);
	}
}
