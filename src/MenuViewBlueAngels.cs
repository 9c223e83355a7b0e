/*
 * Fills a fixed set of schedule rows with upcoming dates and holds the buttons that open other
 * menu views. InitView sorts the dates, finds the first one in or after the current month, and
 * writes date, event and location text into the children of each row. It stops when either the
 * dates or the rows run out.
 */
using System.Linq;
using UnityEngine;
using System;

public class MenuViewBlueAngels : MenuView 
{
	public ScheduleDates Dates;
	public GameObject[] schedulesLabel;

	public override void InitView()
	{
		base.InitView();

		// The sort key puts the year before the month, so March 2024 gives 202403, which sorts
		// after any 2023 date and before April 2024.
		ScheduleDates.Date[] dates = Dates.dates.OrderBy (a => a.year*100 + a.month).ToArray();

		int currentYear = DateTime.Now.Year;
		int currentMonth = DateTime.Now.Month;

		int firstIndex = 0;
		int i = 0;
		// If no date falls in or after the current month, i ends at dates.Length and the fill loop
		// below writes nothing.
		for (; i<dates.Length; i++) 
		{
			if (dates [i].year * 100 + dates [i].month >= currentYear * 100 + currentMonth) 
			{
				firstIndex = i;
				break;
			}
		}

		// i carries on from where the search stopped, while j counts rows from zero. Rows left
		// over keep their previous text.
		for (int j = 0; i < dates.Length && j < schedulesLabel.Length; i++, j++) 
		{
			GameObject sl = schedulesLabel [j];
			sl.transform.Find ("date").GetComponent<UILabel>().text = dates [i].month_string + " " + dates [i].date;
			sl.transform.Find ("event").GetComponent<UILabel>().text = dates [i].eventname;
			sl.transform.Find ("location").GetComponent<UILabel>().text = dates [i].locationname;
		}
	}

    public void Aircraft()
    {
        MenuMaster.instance.LoadView("Hangar3D");
    }


	public void Schedules()
	{
		MenuMaster.instance.LoadView ("Schedules");
	}

	public void Officer()
	{
		MenuMaster.instance.LoadView ("Officer");
	}

    public void Home()
    {
        MenuMaster.instance.LoadView("Home");
    }
}
