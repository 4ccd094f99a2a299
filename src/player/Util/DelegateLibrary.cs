/*
 * Named delegate types: bool and int returns without arguments, and void taking an int.
 */
namespace player.Util
{
    public class DelegateLibrary
    {
        public delegate bool BoolDelegateVoid();
        public delegate int IntDelegateVoid();

        public delegate void VoidDelegateInt(int parm);
    }

}
