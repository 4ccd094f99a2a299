/// <summary>
/// Colour of the car, a barrier or a lane; NONE is an empty lane.
/// </summary>
public enum ColorState
{
    NONE,
    RED,
    YELLOW,
    BLUE,
    RED_SPECIAL,
    YELLOW_SPECIAL,
    BLUE_SPECIAL,
    SCORE_EMPTY
}
