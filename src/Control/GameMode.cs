namespace Control
{
    /// <summary>
    /// Numbered as the levels' int gameMode stores it.
    /// </summary>
    public enum GameMode
    {
        Endless = 0,
        Red = 1,
        Yellow = 2,
        Blue = 3,
        Change = 4,
        TimeScore = 5,
        TimeCircle = 6,
        NoLimitScore = 7,
        Gas = 8,
        Race = 10
    }
}
