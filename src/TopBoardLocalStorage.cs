/*
 * Caches one board's fetched entries and the user's own entry for a day type and index; the
 * two-argument constructor stamps local time and starts empty.
 */
using UnityEngine;
using System;

public class TopBoardLocalStorage
{
	public TopBoardDayType type;
	public int index;

	public DateTime whenUserGotData;
	public bool isAtLeastGotOnce;
	public TopBoardInfo[] allData;
	public TopBoardInfo selfData;
	
	public TopBoardLocalStorage()
	{
	}
	
	public TopBoardLocalStorage(TopBoardDayType _type, int _index)
	{
		type = _type;
		index = _index;
		
		whenUserGotData = DateTime.Now;
		isAtLeastGotOnce = false;
		allData = new TopBoardInfo[0];
		selfData = new TopBoardInfo();
	}
}
