// The engine's part for the tests: a fresh scene per test, object builders, touches and keys.
using System;
using AppodealAds.Unity.Api;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Host : IDisposable
{
	protected Host()
	{
		EngineLoop.Reset();
		PlayerPrefs.DeleteAll();
		Appodeal.Reset();
		InGameMenuButton.enabledMenu = true;
	}

	/// <summary>No script may have thrown unless the test took the exception.</summary>
	public void Dispose()
	{
		Assert.Empty(EngineLoop.exceptions);
	}

	/// <summary>A new object under the parent (if any) holding these components, the first returned.</summary>
	protected static T Make<T>(string name, Transform parent = null, params Type[] more) where T : Component
	{
		GameObject go = Make(name, parent);
		T first = go.GetComponent<T>() ?? go.AddComponent<T>();
		foreach (Type t in more) go.AddComponent(t);
		return first;
	}

	protected static GameObject Make(string name, Transform parent = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
		{
			go.transform.parent = parent;
			go.transform.localPosition = Vector3.zero;
			go.transform.localRotation = Quaternion.identity;
			go.transform.localScale = Vector3.one;
		}
		return go;
	}

	protected static Camera MainCamera(params Type[] more)
	{
		Camera cam = Make<Camera>("Main Camera", null, more);
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0, 0, -10);
		return cam;
	}

	/// <summary>A touch that begins and then ends at that screen point, a frame each.</summary>
	protected static void Tap(Vector2 screen)
	{
		Input.SetTouches(new Touch(screen, TouchPhase.Began));
		EngineLoop.Step();
		Input.SetTouches(new Touch(screen, TouchPhase.Ended));
		EngineLoop.Step();
		Input.SetTouches();
	}

	/// <summary>The screen point of a GUI element's viewport position, nudged inside its box.</summary>
	protected static Vector2 OnText(Component c)
	{
		Vector3 p = c.transform.position;
		return new Vector2(p.x * Screen.width + 3, p.y * Screen.height - 3);
	}

	protected static void Press(KeyCode key, int frames = 1)
	{
		Input.SetKey(key, true);
		for (int i = 0; i < frames; i++) EngineLoop.Step();
		Input.SetKey(key, false);
	}
}
