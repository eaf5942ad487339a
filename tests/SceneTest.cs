using System;
using UnityEngine;
using Xunit;

// The stand-in engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from the example host's scene, with fresh prefs and time.</summary>
public abstract class SceneTest {
	protected SceneTest(string level = "Race") {
		PlayerPrefs.DeleteAll();
		Time.timeScale = 1;
		Screen.width = 1280;
		Screen.height = 800;
		Scenes.Load(level);
	}

	protected static void Run(float seconds) {
		for (int i = (int)Math.Round(seconds * 60); i > 0; i--)
			Engine.Frame(1 / 60f);
	}

	protected static void Press(KeyCode key) {
		Engine.key = key;
		Run(1 / 60f);
	}

	protected static void Click(float x, float y) {
		Engine.click = new Vector2(x, y);
		Run(1 / 60f);
	}

	protected static T Get<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();
}
