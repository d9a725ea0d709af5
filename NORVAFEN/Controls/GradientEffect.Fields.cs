/*
 * Holds colours, mode and locations text, and passes the effect name to its base constructor.
 */
namespace NORVAFEN.Controls
{
    public partial class GradientEffect
    {
        string colors;
        GradientMode mode;
        string locations;

        public GradientEffect() : base("NORVAFEN.GradientEffect")
        {
        }
    }
}
