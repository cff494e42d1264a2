/// <summary>
/// Carries the progress fields that PromoEventStatus.UpdateStatus copies onto the event with the
/// same eventId.
/// </summary>
[System.Serializable]
public struct PromoEventStatusBrief
{
	public string eventId;
	public bool isReady;
	public int nowTarget;
	public int nowProgress;

	public PromoEventStatusBrief(string id, bool ready, int target, int progress)
	{
		eventId = id;
		isReady = ready;
		nowTarget = target;
		nowProgress = progress;
	}
}
