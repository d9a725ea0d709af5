/*
 * Keeps the signed-in user and app-wide settings between runs. Most are entries in the
 * Xamarin.Forms application properties dictionary, and video times and two flags are in
 * Xamarin.Essentials Preferences. Each properties setter adds its key if missing or overwrites it,
 * then starts a save. Each getter returns a fallback when the key is absent. The login is stored
 * as JSON text, so User, IsLoggedIn and IsStudent rebuild it from storage on every access.
 */
using IO.Swagger.Model;
using Newtonsoft.Json;
using NORVAFEN.Enums;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace NORVAFEN.Utils
{
	public static class Util
	{

		public static FlowDirection Direction { get; set; }


		/// <summary>
		/// This value is not cached. Each read deserializes the stored JSON again, so changes made
		/// by SetLogin or Logout show on the next access.
		/// </summary>
		public static EnLogin User
		{
			get
			{
				return GetLogin();
			}

		}
		

		public static bool IsLoggedIn
		{
			// Returns false when no login is stored or its JSON reads back as null. For example,
			// SetLogin(null) stores the text null.
			get { return User != null; }
		}

		public static bool IsStudent
		{
			// The null-conditional makes this false, not an exception, when no login is stored.
			get { return User?.RoleId == 3; }
		}

		public static string Serialize(object obj)
		{
			string text = null;
			try
			{
				// Reference loops are skipped instead of throwing. Any other serializer failure is
				// caught, and the method returns null.
				text = JsonConvert.SerializeObject(obj, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings { PreserveReferencesHandling = PreserveReferencesHandling.None, ReferenceLoopHandling = ReferenceLoopHandling.Ignore });
			}
			catch (System.Exception)
			{
			}
			return text;
		}

		public static T Deserialize<T>(string json)
		{
			try
			{
				return JsonConvert.DeserializeObject<T>(json);
			}
			catch (System.Exception)
			{
				// Bad or null JSON yields default(T), which is null for EnLogin, so callers cannot
				// tell a parse failure from a stored null.
				return default(T);
			}
		}

		public static void SetLogin(EnLogin user)
		{
			if (!Application.Current.Properties.ContainsKey("login"))
				Application.Current.Properties.Add("login", Serialize(user));
			else
				Application.Current.Properties["login"] = Serialize(user);
			Application.Current.SavePropertiesAsync();
		}

		public static EnLogin GetLogin()
		{
			if (!Application.Current.Properties.ContainsKey("login"))
				return null;
			return Deserialize<EnLogin>((string)Application.Current.Properties["login"]);
		}

		public static void Logout()
		{
			// Removing a missing key does nothing, so calling Logout twice has no further effect.
			Application.Current.Properties.Remove("login");
			Application.Current.SavePropertiesAsync();
		}

		public static void SetLanguage(string language)
		{
			if (!Application.Current.Properties.ContainsKey("NORVAFEN_LANG"))
				Application.Current.Properties.Add("NORVAFEN_LANG", language);
			else
				Application.Current.Properties["NORVAFEN_LANG"] = language;
			Application.Current.SavePropertiesAsync();
		}

		public static string GetLanguage()
		{
			if (!Application.Current.Properties.ContainsKey("NORVAFEN_LANG"))
				return null;
			return (string)Application.Current.Properties["NORVAFEN_LANG"];
		}

		public static void SetFCMToken(string token)
		{
			if (!Application.Current.Properties.ContainsKey("NORVAFEN_FCM_TOKEN"))
				Application.Current.Properties.Add("NORVAFEN_FCM_TOKEN", token);
			else
				Application.Current.Properties["NORVAFEN_FCM_TOKEN"] = token;
			Application.Current.SavePropertiesAsync();
		}

		public static string GetFCMToken()
		{
			if (!Application.Current.Properties.ContainsKey("NORVAFEN_FCM_TOKEN"))
				return null;
			return (string)Application.Current.Properties["NORVAFEN_FCM_TOKEN"];
		}

		public static void SetHasPermission(Permissions permission, bool haspermission)
		{
			// The permission's enum name is the key, so each permission has its own stored flag.
			if (!Application.Current.Properties.ContainsKey(permission.ToString()))
				Application.Current.Properties.Add(permission.ToString(), haspermission);
			else
				Application.Current.Properties[permission.ToString()] = haspermission;
			Application.Current.SavePropertiesAsync();
		}

		public static bool GetHasPermission(Permissions permission)
		{
			// A permission that was never stored reads as false.
			if (!Application.Current.Properties.ContainsKey(permission.ToString()))
				return false;
			return (bool)Application.Current.Properties[permission.ToString()];
		}


		public static void SetIsEncrypted(bool encrypted)
		{
			if (!Application.Current.Properties.ContainsKey("ENCRYPTED"))
				Application.Current.Properties.Add("ENCRYPTED", encrypted);
			else
				Application.Current.Properties["ENCRYPTED"] = encrypted;

			Application.Current.SavePropertiesAsync();
		}

		public static void SetDownloadedFiles(string files)
		{
			if (!Application.Current.Properties.ContainsKey("LMS_FILES"))
				Application.Current.Properties.Add("LMS_FILES", files);
			else
				Application.Current.Properties["LMS_FILES"] = files;

			Application.Current.SavePropertiesAsync();
		}

		public static string GetDownloadedFiles()
		{
			// An absent file list reads as an empty string, where GetLanguage and GetFCMToken
			// return null.
			if (!Application.Current.Properties.ContainsKey("LMS_FILES"))
				return "";

			return (string)Application.Current.Properties["LMS_FILES"];
		}

		public static void SetLastActivity(ActivityType LActivity)
		{
			// The enum is stored as its int value and cast back by GetLastActivity, so renumbering
			// ActivityType would change what saved values mean.
			if (!Application.Current.Properties.ContainsKey("Last_Activity"))
				Application.Current.Properties.Add("Last_Activity", (int)LActivity);
			else
				Application.Current.Properties["Last_Activity"] = (int)LActivity;

			Application.Current.SavePropertiesAsync();
		}

		public static ActivityType? GetLastActivity()
		{
			if (!Application.Current.Properties.ContainsKey("Last_Activity"))
				return null;

			return (ActivityType)(int)Application.Current.Properties["Last_Activity"];
		}

		public static void ClearLastActivity()
		{
			Application.Current.Properties.Remove("Last_Activity");

			Application.Current.SavePropertiesAsync();
		}

		public static void SetVideoTime(int videoId, int seconds)
		{
			// The video id's decimal text is the key. For example, id 42 saves its seconds under
			// "42", and GetVideoTime returns 0 for a video with no saved time.
			Preferences.Set(videoId.ToString(), seconds);
		}

		public static int GetVideoTime(int videoId)
		{
			return Preferences.Get(videoId.ToString(), 0);
		}

		public static void RemoveVideoTime(int videoId)
		{
			Preferences.Remove(videoId.ToString());
		}

		public static void SetIsProfileCompleted(bool isCompleted)
		{
			Preferences.Set("IsProfileCompletedNew", isCompleted);
		}

		public static void SetIsiOSSecure(bool isSecure)
		{
			Preferences.Set("IsiOSSecure", isSecure);
		}
	}
}
