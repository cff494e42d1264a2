namespace Game.Manager
{
    /// <summary>
    /// A fish's itemSign. 1 to 4 show a drop sprite (fishItemSignIconList[sign - 1]), 5 the chain
    /// marker and 6 the similar marker (FishControl.setItemSign); 0 is a plain fish. Golden and
    /// GoldenLock fish die only by the server's word.
    /// </summary>
    public enum DropItemSign
    {
        Diamond = 1,
        FreezeTool = 2,
        AutoTool = 3,
        BombTool = 4,
        Golden = 5,
        GoldenLock = 6,
    }
}
