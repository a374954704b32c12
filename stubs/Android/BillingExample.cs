// Stand-in for the store's billing plug-in (its Java side). It answers unpaid ("n") through the listener
// methods of the game's active objects; only a test's own call to AnswerPaid makes it answer "y".
using UnityEngine;

namespace Android
{
	public class BillingExample
	{
		static BillingExample single;
		static string answer = "n";

		/// <summary>The store's answer from now on, set only by a test.</summary>
		public static void AnswerPaid(bool paid) { answer = paid ? "y" : "n"; }

		public static BillingExample instance()
		{
			if (single == null) single = new BillingExample();
			return single;
		}

		public void setContext(object activity) { }

		public void queryInventory() { Answer("OnQueryInventoryFinishedListener"); }
		public void purchase() { Answer("OnPurchaseFinishedListener"); }
		public void disconnect() { }
		public void showMessage(string msg) { }

		static void Answer(string listener)
		{
			foreach (GameObject go in EngineLoop.ObjectsWithMethod(listener))
				go.SendMessage(listener, answer);
		}
	}
}
