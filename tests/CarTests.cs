/*
 * Runs the race and menu scenes that Scenes builds, through SceneTest's frame helpers, and checks
 * the traffic and menu car scripts by their effect on positions, headings, wheel torques, tags,
 * rigidbody state and audio. Block puts a 1 by 4 by 4 box on the road that Physics.Raycast can
 * hit, so a test can close one side to a car. Contacts go through Scenes.Touch, which sends a
 * trigger collider as OnTriggerEnter and anything else as OnCollisionEnter.
 */
using System.Linq;
using TextFxDemoScripts;
using UnityEngine;
using Xunit;

public class TrafficCarTests : SceneTest {
	// Car0 starts on the left lane (x -3.5), Car1 on the centre one (z 80), Car2 on the right one.
	static Opponent_AI Car(int i) => Get<Opponent_AI>("Car" + i);

	static void Block(float x, float z) {
		var box = new GameObject("Block").AddComponent<BoxCollider>();
		box.transform.position = new Vector3(x, 0, z);
		box.size = new Vector3(1, 4, 4);
	}

	static float Heading(Component c) => c.transform.localEulerAngles.y;

	[Fact]
	public void Traffic_cars_choose_a_lane_from_the_rays_and_steer_towards_it() {
		// The block spans x 2.5 to 3.5 beside Car1 (x 0, z 80). Within 5 s Car1 passes x -2 at
		// heading -100 with w_l at -30, while Car0 turns to -80 with w_r at 30.
		Block(3, 80);
		Run(5);
		Assert.True(Car(1).transform.position.x < -2);
		Assert.Equal(-100, Heading(Car(1)), 1);
		Assert.Equal(-30, Heading(Car(1).w_l), 1);
		Assert.True(Car(0).transform.position.x > -1.5f);
		Assert.Equal(-80, Heading(Car(0)), 1);
		Assert.Equal(30, Heading(Car(0).w_r), 1);
		Assert.True(Car(2).transform.position.x < 1.5f);
	}

	[Fact]
	public void A_side_with_no_hit_is_free_a_near_hit_is_taken_and_a_car_with_both_sides_taken_keeps_its_lane() {
		// With the right barrier off and blocks at x -3 and 3 level with Car1, Car1 stays at x 0
		// and its heading returns from -70 to -90.
		GameObject.Find("BarrierRight").active = false;
		Block(-3, 80);
		Block(3, 80);
		Car(1).transform.localEulerAngles = new Vector3(0, -70, 0);
		Run(3);
		Assert.Equal(0, Car(1).transform.position.x);
		Assert.Equal(-90, Heading(Car(1)), 1);
		Assert.True(Car(0).transform.position.x > -2.5f);
	}

	[Fact]
	public void Motor_torque_drives_the_front_wheels_only_below_40_kmh() {
		// 40 km/h is 11.11 m/s, so 11 m/s (39.6 km/h) gets the m_torq of 200 that Scenes set, and
		// 11.2 m/s (40.32 km/h) gets 0.
		Car(1).rigidbody.velocity = new Vector3(0, 0, 11);
		Run(1 / 60f);
		Assert.Equal(200, Car(1).wheels_[0].motorTorque);
		Assert.Equal(200, Car(1).wheels_[1].motorTorque);
		Car(1).rigidbody.velocity = new Vector3(0, 0, 11.2f);
		Run(1 / 60f);
		Assert.Equal(0, Car(1).wheels_[0].motorTorque);
		Assert.Equal(0, Car(1).wheels_[1].motorTorque);
	}

	[Theory]
	[InlineData(0, true)]
	[InlineData(1, false)]
	public void Engine_sound_plays_at_start_only_when_sound_is_on(int sound, bool plays) {
		PlayerPrefs.SetInt("Sound", sound);
		Run(1 / 60f);
		Assert.Equal(plays, Car(0).audio.isPlaying);
	}

	[Fact]
	public void Game_over_brakes_all_four_wheels_and_stops_the_sound() {
		Run(1 / 60f);
		Get<GameControl>("GameController").GameOver();
		Run(1 / 60f);
		Assert.All(Car(0).wheels_, w => Assert.Equal(100, w.brakeTorque));
		Assert.Equal(0, Car(0).wheels_[0].motorTorque);
		Assert.Equal(0, Car(0).wheels_[1].motorTorque);
		Assert.False(Car(0).audio.isPlaying);
	}

	[Fact]
	public void A_player_contact_stops_the_car_and_sets_game_over_a_second_later() {
		// Run(0.9) is 54 frames and Run(0.2) is 12 more, so game_over must turn between 0.9 s and
		// 1.1 s after the contact.
		Run(1 / 60f);
		Car(1).rigidbody.velocity = new Vector3(0, 0, 10);
		Car(1).rigidbody.angularVelocity = new Vector3(1, 1, 1);
		Scenes.Touch(Car(1).gameObject, GameObject.Find("Bike0"));
		Assert.Equal(Vector3.zero, Car(1).rigidbody.velocity);
		Assert.Equal(Vector3.zero, Car(1).rigidbody.angularVelocity);
		Run(0.9f);
		Assert.False(Car(1).game_over);
		Run(0.2f);
		Assert.True(Car(1).game_over);
	}

	[Fact]
	public void The_last_bullet_hit_explodes_the_car_which_then_no_longer_drives() {
		Run(1 / 60f);
		var car = Car(0);
		var bullet = GameObject.Find("Bullet");
		// The bullet is a trigger, so these two hits arrive as OnTriggerEnter and leave power_ at
		// 1; the third, sent as a collision, is the last hit.
		Scenes.Touch(car.gameObject, bullet);
		Scenes.Touch(car.gameObject, bullet);
		Assert.Equal(1, car.power_);
		Assert.False(car.dest_);
		car.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = bullet });
		Assert.True(car.dest_);
		Assert.Equal(50, car.rigidbody.mass);
		// Scenes removed the explosion from Engine.objects, so Find sees only the clone that
		// Instantiate added.
		Assert.Equal(car.transform.position, GameObject.Find("Explosion(Clone)").transform.position);
		var position = car.transform.position;
		car.wheels_[0].motorTorque = 0;
		Run(0.7f);
		Assert.Equal("Untagged", car.gameObject.tag);
		Run(0.2f);
		Assert.Equal("CarDestroy", car.gameObject.tag);
		Assert.Equal(position, car.transform.position);
		Assert.Equal(0, car.wheels_[0].motorTorque);
	}

	[Fact]
	public void Wheel_meshes_turn_with_the_collider_rpm() {
		// 60 rpm is 360 degrees per second, so 30 frames of 1/60 s give -180 degrees about z.
		GameObject.Find("Car1Wheel2").GetComponent<WheelCollider>().rpm = 60;
		Run(0.5f);
		Assert.Equal(-180, GameObject.Find("Car1Wheel2").transform.localEulerAngles.z, 2);
	}
}

public class MenuTests : SceneTest {
	public MenuTests() : base("MainMenu") { }

	// Runs frames until the spawner makes a clone; returns the seconds it took and the clone.
	static (float, GameObject) NextSpawn() {
		// The GameObject constructor appends each clone to Engine.objects, so a rise in the count
		// marks a spawn and Last is the clone.
		int count = Engine.objects.Count;
		float start = Time.time;
		while (Engine.objects.Count == count)
			Engine.Frame(1 / 60f);
		return (Time.time - start, Engine.objects.Last());
	}

	[Fact]
	public void The_spawner_clones_the_next_menu_car_after_one_second_then_every_interval() {
		var spawner = Get<MainMenuSpawn>("Spawner");
		spawner.transform.position = new Vector3(1, 0, 30);
		spawner.transform.localEulerAngles = new Vector3(0, -45, 0);
		// Scenes set the spawner's time to 3. The first clone comes after 1 s and starts at
		// MenuCar1, then each next car follows every 3 s, wrapping to MenuCar0.
		foreach (var (seconds, name) in new[] { (1f, "MenuCar1"), (3f, "MenuCar2"), (3f, "MenuCar0") }) {
			var (took, clone) = NextSpawn();
			Assert.Equal(seconds, took, 1);
			Assert.Equal(name + "(Clone)", clone.name);
			Assert.Equal(spawner.transform.position, clone.transform.position);
			Assert.Equal(-45, clone.transform.localEulerAngles.y);
		}
	}

	[Fact]
	public void Menu_cars_choose_lanes_drive_below_120_kmh_and_stop_on_a_player_contact() {
		var car = NextSpawn().Item2.GetComponent<Opponent_AI_Main>();
		var block = new GameObject("Block").AddComponent<BoxCollider>();
		block.transform.position = new Vector3(3, 0, 0);
		block.size = new Vector3(1, 4, 4);
		// 120 km/h is 33.33 m/s, so 33 m/s (118.8 km/h) keeps torque 200 and 33.4 m/s (120.24
		// km/h) cuts it. The menu has no bikes, so a new object tagged Player makes the contact.
		car.rigidbody.velocity = new Vector3(0, 0, 33);
		Run(5);
		Assert.True(car.transform.position.x < -2);
		Assert.Equal(200, car.wheels_[0].motorTorque);
		car.rigidbody.velocity = new Vector3(0, 0, 33.4f);
		Run(1 / 60f);
		Assert.Equal(0, car.wheels_[0].motorTorque);
		Scenes.Touch(car.gameObject, new GameObject("Rider") { tag = "Player" });
		Assert.Equal(Vector3.zero, car.rigidbody.velocity);
		Run(1.1f);
		Assert.True(car.game_over);
	}
}

public class TargetColourTests {
	[Fact]
	public void Target_colours_follow_declaration_order() {
		Assert.Equal(new[] { 0, 1, 2 }, new[] { (int)TARGET_COLOUR.BLUE, (int)TARGET_COLOUR.GREEN, (int)TARGET_COLOUR.RED });
	}
}
