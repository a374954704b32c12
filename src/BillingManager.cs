/*
 * Drives an Android in-app billing object through Unity's Java interop and keeps the purchase
 * state it reports in PlayerPrefs. Start gives the Java singleton the current activity and queries
 * inventory. The Java side answers through the two listener methods, which both store its message
 * under one key. CheckPurchase reads that key, and Disconnect releases the Java object and nulls
 * the field so later guarded calls do nothing.
 */
using UnityEngine;

public class BillingManager : MonoBehaviour {

	private AndroidJavaObject billingExample;
	private AndroidJavaObject activityContext = null;

	// Use this for initialization
	void Start () {
		if (billingExample == null)
		{
			using (AndroidJavaClass unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer"))
			{
				activityContext = unityPlayer.GetStatic<AndroidJavaObject> ("currentActivity");
			}
			
			using (AndroidJavaClass jc = new AndroidJavaClass ("com.inappbilling.UnityBilling.BillingExample"))
			{
				if (jc != null)
				{
					billingExample = (jc.CallStatic<AndroidJavaObject> ("instance"));
				}
				
				billingExample.Call ("setContext", activityContext);
			}
			
			QueryInventory();
		}
	}

	public void OnQueryInventoryFinishedListener (string msg) {
		PlayerPrefs.SetString("bdfy34754bb7e", msg);
		if (msg == "y")
			Disconnect();
	}

	public void Purchase() {
		if (billingExample != null) {
			billingExample.Call ("purchase");
		}
		// Guarded so that repeated taps do not stack several pending checks three seconds out.
		if (!IsInvoking("CheckPurchase"))
			Invoke("CheckPurchase", 3);
	}

	public void OnPurchaseFinishedListener (string msg){ 
		PlayerPrefs.SetString("bdfy34754bb7e", msg);
	}

	public void QueryInventory() {
		if (billingExample != null) {
			billingExample.Call ("queryInventory");
		}
	}

	public void CheckPurchase() {
		if (PlayerPrefs.GetString("bdfy34754bb7e", "n") == "y") {
			Disconnect();
			// MenuFader reads this timestamp and skips its splash sequence when the menu loads
			// within 10 seconds of it.
			PlayerPrefs.SetString("showLogo", string.Format("{0:yyyy-MM-dd HH:mm:ss}", System.DateTime.Now));
			Application.LoadLevel("Menu");
		} else {
			QueryInventory();
		}
	}

	public void Disconnect() {
		if (billingExample != null) {
			billingExample.Call ("disconnect");
			billingExample.Dispose ();
			billingExample = null;
		}
	}

	public void ShowText(string msg) {
		if(activityContext != null) {
			activityContext.Call("runOnUiThread", new AndroidJavaRunnable(() => {  
				billingExample.Call("showMessage", msg);
			}));
		}
	}
}
