// Stand-in for the phone's Java side that CharacterDatabase asks whether an app is installed: the activity,
// its package manager, and a launch intent only for the apps that PHONE_APPS lists (comma-separated). Not a phone.
namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		public AndroidJavaObject(string className) { }

		// the stand-in holds no Java reference to release
		public void Dispose() { }

		public T GetStatic<T>(string fieldName) => (T)(object)new AndroidJavaObject(fieldName);

		public T Call<T>(string methodName, params object[] args) => (T)(object)(methodName switch
		{
			"getPackageManager" => new AndroidJavaObject("PackageManager"),
			"getLaunchIntentForPackage" => (Environment.GetEnvironmentVariable("PHONE_APPS") ?? "").Split(',').Contains(args[0]) ? new AndroidJavaObject("Intent") : null,
			_ => throw new NotSupportedException("the stand-in phone has no " + methodName)
		});
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
