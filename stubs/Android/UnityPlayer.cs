// Stand-in for the Java side of the engine's Android player: the activity that runs code on its UI thread.
using UnityEngine;

namespace Android
{
	public class Activity
	{
		public void runOnUiThread(AndroidJavaRunnable runnable) { runnable(); }
	}

	public static class UnityPlayer
	{
		public static Activity currentActivity { get; } = new Activity();
	}
}
