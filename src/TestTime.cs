using UnityEngine;
using System;

public class TestTime : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnGUI()
	{
		if(GUILayout.Button("ShowTime"))
		{
			DateTime st = new DateTime(2015,8,22);
			DateTime end = new DateTime(2015,10,22);
			// Arguments are passed start first, so the result is 22 Oct minus 22 Aug, and 61 is
			// printed.
			print( DateDiff(st,end));
		}
	}

	/// <summary>
	/// Whole days from dateStart to dateEnd. The time of day is dropped by a round trip through the
	/// short date string.
	/// </summary>
	private static int DateDiff(DateTime dateStart,DateTime dateEnd)
	{        
		DateTime _dateStart=Convert.ToDateTime(dateStart.ToShortDateString());        
		DateTime _dateEnd=Convert.ToDateTime(dateEnd.ToShortDateString());        
		return _dateEnd.Subtract(_dateStart).Days; 
	}
}
