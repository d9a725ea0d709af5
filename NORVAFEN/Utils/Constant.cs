/*
 * Holds shared constant strings, here one FontAwesome icon glyph.
 */
namespace NORVAFEN.Utils
{
    public static class Constant
    {
        // FontAwesome "expand".
        public const string IconsVideoFullScreen = "\uf065";
    }
}
