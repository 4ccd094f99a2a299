// Stand-in for Dreamteck Splines: SplinePositioner, only its Mode enum is used
namespace Dreamteck.Splines
{
    public class SplinePositioner : SplineUser
    {
        public enum Mode { Percent, Distance }
    }
}
