/*
 * Eight gradient directions. LeftToRight is 0, so it is also the default value.
 */
namespace NORVAFEN.Enums
{
    public enum GradientColorStackMode
    {
        LeftToRight = 0,
        RightToLeft,
        BottomToTop,
        TopToBottom,
        BottomRightToTopLeft,
        BottomLeftToTopRight,
        TopRightToBottomLeft,
        TopLeftToBottomRight
    }
}
