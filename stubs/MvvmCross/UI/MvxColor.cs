// Stand-in for MvvmCross 3 (Cirrious.CrossCore.UI.MvxColor): a platform-neutral colour (red, green, blue, alpha).
namespace Cirrious.CrossCore.UI
{
    public class MvxColor
    {
        public MvxColor(int red, int green, int blue, int alpha)
        {
            R = red;
            G = green;
            B = blue;
            A = alpha;
        }

        public int R { get; private set; }
        public int G { get; private set; }
        public int B { get; private set; }
        public int A { get; private set; }
    }
}
