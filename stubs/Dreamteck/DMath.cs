// Stand-in for Dreamteck Splines: DMath, the double-precision maths helpers
namespace Dreamteck
{
    public static class DMath
    {
        public static double Clamp01(double a)
        {
            return a < 0.0 ? 0.0 : (a > 1.0 ? 1.0 : a);
        }

        public static int FloorInt(double a)
        {
            return (int)System.Math.Floor(a);
        }
    }
}
