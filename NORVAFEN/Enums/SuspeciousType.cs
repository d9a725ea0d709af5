/*
 * Grades how suspicious an app is, in three levels from High to Low.
 */
namespace NORVAFEN.Enums
{
    public enum SuspeciousType
    {
        High,
        Medium,
        Low
    }
}
