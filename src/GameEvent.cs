/// <summary>
/// What happened in a run; GameEventHandler hands each to the sound and the mode controller.
/// </summary>
public enum GameEvent
{
    None,
    CollideRed,
    CollideYellow,
    CollideBlue,
    CollideSpecialRed,
    CollideSpecialYellow,
    CollideSpecialBlue,
    CollideScoreEmtpy,
    CollideGas,
    CollideCoin,
    Miss,
    ChangeColor,
    ChangeColorLanded,
    SpeedUp,
    OnEndPoint,
    OnNewRoad,
    OnWin,
    OnFail
}
