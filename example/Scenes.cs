using System.Linq;
using UnityEngine;

/// <summary>
/// Builds the scenes that the scripts expect, as the Unity editor would hold them: level 0 the menu
/// (MainMenu), level 1 the race (Race). The road runs along z with lanes at x = -3.5, 0 and 3.5.
/// </summary>
public static class Scenes {
	static readonly string[] levels = { "MainMenu", "Race" };

	public static void Load(string name) {
		Engine.Clear();
		Engine.loader = level => Load(level is int index ? levels[index] : (string)level);
		Application.loadedLevelName = name;
		if (name == "Race")
			Race();
		else
			Menu();
		Box("BarrierLeft", -6, new Vector3(1, 4, 100000));
		Box("BarrierRight", 6, new Vector3(1, 4, 100000));
	}

	static void Race() {
		var explosion = new GameObject("Explosion");
		Engine.objects.Remove(explosion);
		var control = new GameObject("GameController") { tag = "GameController" }.AddComponent<GameControl>();
		control.bikes_ = new[] { Bike("Bike0"), Bike("Bike1") };
		control.cam_ = new GameObject("Main Camera").AddComponent<SmoothFollow>();
		control.pause_bg = new Texture { width = 600, height = 500 };
		control.gameover_bg = new Texture { width = 600, height = 500 };
		control.lb_tex = new Texture { width = 500, height = 400 };
		foreach (var field in typeof(GameControl).GetFields().Where(f => f.FieldType == typeof(GUIStyle)))
			field.SetValue(control, new GUIStyle());
		new GameObject("interstitial").AddComponent<Interstitial>();
		Car("Car0", -3.5f, 40, explosion);
		Car("Car1", 0, 80, explosion);
		Car("Car2", 3.5f, 120, explosion);
		var bullet = Box("Bullet", 0, new Vector3(0.2f, 0.2f, 0.5f));
		bullet.isTrigger = true;
		bullet.gameObject.tag = "Bullet";
	}

	static void Menu() {
		var cars = new[] { Car("MenuCar0", 0, 0, null), Car("MenuCar1", 0, 0, null), Car("MenuCar2", 0, 0, null) };
		Engine.objects.Clear();
		var spawner = new GameObject("Spawner").AddComponent<MainMenuSpawn>();
		spawner.transform.localEulerAngles = new Vector3(0, -90, 0);
		spawner.cars = cars;
		spawner.time = 3;
	}

	static GameObject Bike(string name) {
		var bike = new GameObject(name) { tag = "Player", active = false };
		bike.AddComponent<Rigidbody>();
		bike.AddComponent<BoxCollider>().size = new Vector3(1, 2, 2);
		return bike;
	}

	static BoxCollider Box(string name, float x, Vector3 size) {
		var box = new GameObject(name).AddComponent<BoxCollider>();
		box.transform.position = new Vector3(x, 0, 0);
		box.size = size;
		return box;
	}

	// A traffic car, or a menu car when it has no explosion. It faces along the road at heading -90;
	// wheels 0 and 1 are the driven front wheels.
	static GameObject Car(string name, float x, float z, GameObject explode) {
		var car = new GameObject(name);
		car.transform.position = new Vector3(x, 0, z);
		car.transform.localEulerAngles = new Vector3(0, -90, 0);
		car.AddComponent<Rigidbody>();
		car.AddComponent<AudioSource>();
		car.AddComponent<BoxCollider>().size = new Vector3(2, 2, 4);
		var wheels = Enumerable.Range(0, 4).Select(i => new GameObject(name + "Wheel" + i).AddComponent<WheelCollider>()).ToArray();
		foreach (var wheel in wheels)
			wheel.gameObject.AddComponent<wheelspin>().wheelTransform = wheel.transform;
		dynamic ai = explode == null ? car.AddComponent<Opponent_AI_Main>() : (Component)car.AddComponent<Opponent_AI>();
		ai.wheels_ = wheels;
		ai.w_l = wheels[0].transform;
		ai.w_r = wheels[1].transform;
		ai.Ai_ = true;
		ai.m_torq = 200f;
		ai.timer_AI = 2f;
		if (explode != null)
			ai.explode = explode;
		return car;
	}

	// Delivers a contact as the engine does: a trigger collider of b to a's OnTriggerEnter, else b to
	// a's OnCollisionEnter.
	public static void Touch(GameObject a, GameObject b) {
		var collider = b.GetComponent<Collider>();
		if (collider != null && collider.isTrigger)
			a.SendMessage("OnTriggerEnter", collider);
		else
			a.SendMessage("OnCollisionEnter", new Collision { gameObject = b });
	}
}
