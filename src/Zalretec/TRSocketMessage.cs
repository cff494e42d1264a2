namespace Zalretec
{
    /// <summary>
    /// One socket event handed to TRSocketOnTriggerMessageDelegate listeners.
    /// </summary>
    public class TRSocketMessage
    {
    }
}
