/*
 * Defines which screen orientations are permitted: landscape, portrait or both.
 */
namespace NORVAFEN.Enums
{
    public enum AllowedOrientation
    {
        Landscape,
        Portrait,
        Both
    }
}
