/*
 * Holds one promotional event built from a server Hashtable, plus progress fields that later brief
 * updates overwrite. The constructor reads the text and numeric fields and formats the date range.
 * For draw-reward events it also parses the target thresholds and their reward bundles into
 * parallel arrays. GetNowReward, GetNowTarget and GetTargetStatus each find nowTarget inside
 * targetList and use that position in prizeList or in the status array. setEventWeight recomputes
 * sortWeight whenever readiness or the current target changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class PromoEventStatus
{
	public string eventId;
	private DateTime startDate, endDate;
	public string dateDesc = string.Empty;
	public string mainTitle = string.Empty;
	public string subTitle = string.Empty;
	public bool isHotEvent;
	public string eventDesc;

	public string imgAddress = string.Empty;
	public PromoEventImageSize imageSize;
	public string webUrl = string.Empty;
	public string actionButtonText;

	public PromoEventType eventType;
	public InternalActionType actionType;
	public int[] targetList;
	public PromoTargetReward[] prizeList;

	public bool isReady;
	public int nowTarget;
	public int nowProgress;

	public int sortWeight = 100;

	public PromoEventStatus(Hashtable res)
	{
		eventId = (string)res["eventId"];

		// A failed or missing parse leaves the default DateTime, which still formats into
		// dateDesc.
		DateTime.TryParse((string)res["startDate"], out startDate);
		DateTime.TryParse((string)res["endDate"], out endDate);
		dateDesc = startDate.ToString("yyyy.MM.dd") +" - "+ endDate.ToString("yyyy.MM.dd");

		mainTitle = (string)res["mainTitle"];
		subTitle = (string)res["subTitle"];
		eventDesc = (string)res["eventDesc"];
		imgAddress = (string)res["imgAddress"];
		webUrl = (string)res["webUrl"];
		actionButtonText = (string)res["actionButtonText"];

		// Numeric flags arrive as integers; only the value 1 counts as true, and an absent key
		// reads as 0.
		isHotEvent = (Zalretec.Base.GetHashValue(res, "isHotEvent", 0) == 1);
		imageSize = (PromoEventImageSize)Zalretec.Base.GetHashValue(res, "imageSize", 0);
		actionType = (InternalActionType)Zalretec.Base.GetHashValue(res, "actionType", 0);
		eventType = (PromoEventType)Zalretec.Base.GetHashValue(res, "eventType", 0);
		isReady = (Zalretec.Base.GetHashValue(res, "isReady", 0) == 1);

		if( eventType == PromoEventType.DrawReward )
		{
			nowTarget = Zalretec.Base.GetHashValue(res, "nowTarget", 0);
			nowProgress = Zalretec.Base.GetHashValue(res, "nowProgress", 0);

			string targetText = (string)res["targetList"];
			string[] target_set;
			// Text with a comma after its first character is split; otherwise the whole text is
			// one target. Each entry must parse as an int, or the constructor throws.
			if( targetText.IndexOf(",") > 0 ){
				target_set = targetText.Split(',');
			}else{
				target_set = new string[]{ targetText };
			}

			List<int> targets = new List<int>();
			foreach (string target in target_set)
			{
				targets.Add(int.Parse(target));
			}
			targetList = targets.ToArray();


			// Commas separate one bundle per target, '&' separates the gifts in a bundle, and '|'
			// separates an id from its count. For example, "A|2&B|1,C|5" gives two bundles, [A×2,
			// B×1] and [C×5], which match targetList by position.
			string prizeText = (string)res["prizeList"];
			string[] prize_set;
			if( prizeText.IndexOf(",") > 0 )
			{
				prize_set = prizeText.Split(',');
			}
			else
			{
				prize_set = new string[]{ prizeText };
			}

			List<PromoTargetReward> prizes = new List<PromoTargetReward>();
			foreach (string prize in prize_set)
			{
				string[] gifts;
				List<IdWithCount> rewards = new List<IdWithCount>();

				if( prize.IndexOf('&') > 0 ){
					gifts = prize.Split('&');
				}else{
					gifts = new string[]{ prize };
				}

				foreach (string gift in gifts)
				{
					string[] each = gift.Split('|');
					rewards.Add (new IdWithCount(each[0], int.Parse(each[1])));
				}

				PromoTargetReward targetReward = new PromoTargetReward();
				targetReward.reward = rewards.ToArray ();

				prizes.Add ( targetReward );
			}
			prizeList = prizes.ToArray();
		}else{
			targetList = null;
			prizeList = null;
		}

		setEventWeight();
	}


	public void UpdateStatus(PromoEventStatusBrief brief)
	{
		// A brief for a different event is ignored.
		if( eventId == brief.eventId )
		{
			isReady = brief.isReady;
			nowTarget = brief.nowTarget;
			nowProgress = brief.nowProgress;

			setEventWeight();
		}
	}


	public IdWithCount[] GetNowReward()
	{
		if( eventType == PromoEventType.DrawReward )
		{
			// A nowTarget of -1 returns the last bundle; a target missing from targetList falls
			// through to the empty array below.
			if( nowTarget != -1 ){
				int index = Zalretec.Base.GetArrayIndex(targetList, nowTarget);
				if( index != -1 ){
					return prizeList[index].reward;
				}
			}else{
				return prizeList[prizeList.Length-1].reward;
			}
		}
		
		return new IdWithCount[0];
	}


	public int GetNowTarget()
	{
		if( eventType == PromoEventType.DrawReward && nowTarget != -1 )
		{
			return Zalretec.Base.GetArrayIndex(targetList, nowTarget);
		}
		return -1;
	}


	/// <summary>
	/// Returns one entry per target: -1 before the current target's position, 0 after it, and at it
	/// 1 when isReady, else 0. For targets {10,20,30}, nowTarget 20 and isReady true, the result is
	/// {-1,1,0}; with nowTarget -1, every entry is -1.
	/// </summary>
	public int[] GetTargetStatus()
	{
		if( eventType == PromoEventType.DrawReward )
		{
			List<int> signs = new List<int>();
			for( int s=0; s<targetList.Length; s++ ){
				signs.Add(0);
			}
			int[] sign = signs.ToArray();

			if( nowTarget == -1 )
			{
				for( int s=0; s<sign.Length; s++ ){
					sign[s] = -1;
				}
			}else{
				int target = Zalretec.Base.GetArrayIndex(targetList, nowTarget);

				for( int s=0; s<sign.Length; s++ ){
					if( s < target ) sign[s] = -1;			// 不可領取
					else if( s > target ) sign[s] = 0;		// 目標禮物
					else{
						if( isReady ) sign[s] = 1;			// 可領取
						else sign[s] = 0;					// 領取後
					}
				}
			}
			return sign;
		}
		return new int[0];
	}


	/// <summary>
	/// Starts at 100, adds 50 when ready and 30 when hot, and subtracts 80 when nowTarget is -1.
	/// Ready and hot gives 180; neither, with nowTarget -1, gives 20.
	/// </summary>
	private void setEventWeight()
	{
		int weight = 100;
		if( isReady ){
			weight += 50;
		}
		if( isHotEvent ){
			weight += 30;
		}
		if( nowTarget == -1 ){
			weight -= 80;
		}
		sortWeight = weight;
	}


	public bool IsHaveImage()
	{
		// Any address beginning with "http", including https, counts as having an image.
		return imgAddress.StartsWith("http");
	}
}
