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

		public object context { get; private set; }
		public bool connected { get; private set; }
		/// <summary>The last message shown to the user.</summary>
		public string message { get; private set; }

		public static BillingExample instance()
		{
			if (single == null) single = new BillingExample();
			return single;
		}

		public void setContext(object activity)
		{
			context = activity;
			connected = true;
		}

		public void queryInventory() { Answer("OnQueryInventoryFinishedListener"); }
		public void purchase() { Answer("OnPurchaseFinishedListener"); }
		public void disconnect() { connected = false; }
		public void showMessage(string msg) { message = msg; }

		static void Answer(string listener)
		{
			foreach (GameObject go in EngineLoop.ObjectsWithMethod(listener))
				go.SendMessage(listener, answer);
		}
	}
}
