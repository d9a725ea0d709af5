/*
 * Subclasses Editor without adding any members, which gives the control a type of its own.
 */
using Xamarin.Forms;

namespace NORVAFEN.Controls
{
    public class CustomEditor : Editor
    {
    }
}
