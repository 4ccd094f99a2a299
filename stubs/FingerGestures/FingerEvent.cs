// Stand-in for FingerGestures: FingerEvent and the finger it comes from (no touch input here; only the shape the code reads)
public class FingerEvent
{
    public FingerGestures.Finger Finger { get; set; }
}

public class FingerGestures
{
    public class Finger
    {
        public int Index { get; set; }
    }
}
