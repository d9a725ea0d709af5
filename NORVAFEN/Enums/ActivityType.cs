/*
 * Three activity kinds, numbered 0, 1 and 2 in declared order.
 */
namespace NORVAFEN.Enums
{
    public enum ActivityType
    {
        AllCourses,
        Courses,
        Enrollment
    }
}
