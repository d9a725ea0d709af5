// Stand-in for Xamarin.Essentials.Permissions: the class as the library names it; the app asks for the microphone through MainActivity, so no nested permission type is called.
namespace Xamarin.Essentials
{
    public static partial class Permissions
    {
    }
}
