/*
 * Page kinds. None is 0 and therefore the default, and the rest run from 1 to 12 in declared
 * order.
 */
namespace NORVAFEN.Enums
{
    public enum PageType
    {
        None = 0,
        AllCourses,
        Inbox,
        Setting,
        MyPurchase,
        MyOrders,
        Contact,
        Attendance,
        SharedLecture,
        Complaints,
        ComplaintPolicy,
        Discussion,
        Comment
    }
}
