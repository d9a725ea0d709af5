/*
 * Silences missing XML doc warnings and has Android's resource ID manager update ID values once,
 * before Resource is first used.
 */
#pragma warning disable 1591

namespace NORVAFEN.Droid
{
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "12.1.0.11")]
	public partial class Resource
	{
		static Resource()
		{
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}
	}
}
#pragma warning restore 1591
