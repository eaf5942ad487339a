/*
 * Runs the race scene and checks GameControl through what it draws into Engine.drawn, its pause_
 * and play_signin flags, Time.timeScale, the loaded level and the interstitial show count. Clicks
 * are in screen pixels, and the stub GUI divides them by the GUI.matrix scale, so at the default
 * 1280 by 800 they equal GUI coordinates.
 */
using UnityEngine;
using Xunit;

public class GameControlTests : SceneTest {
	readonly GameControl control;
	public GameControlTests() => control = Get<GameControl>("GameController");
	int Shows => Get<Interstitial>("interstitial").shows;

	[Fact]
	public void Race_start_activates_the_chosen_bike_and_the_camera_follows_it() {
		PlayerPrefs.SetInt("Bike_Num", 1);
		Run(1 / 60f);
		Assert.False(control.bikes_[0].active);
		Assert.True(control.bikes_[1].active);
		// SmoothFollow keeps 10 back and 5 up, so a bike at (1, 0, 500) puts the camera at (1, 5,
		// 490).
		Assert.Same(control.bikes_[1].transform, control.cam_.target);
		control.bikes_[1].transform.position = new Vector3(1, 0, 500);
		Run(1 / 60f);
		Assert.Equal(new Vector3(1, 5, 490), control.cam_.transform.position);
	}

	[Fact]
	public void Hud_shows_cash_and_a_pause_button_scaled_to_the_screen() {
		Screen.width = 2560;
		Screen.height = 1600;
		PlayerPrefs.SetInt("Cash", 1234);
		// At 2560 by 1600 the scale is 2, so this click maps to (617, 72.5) and must miss the
		// pause button, while the next maps to (1234, 145) and hits it.
		Click(1234, 145);
		Assert.Contains("Label (1012, 10, 268, 90) 1234", Engine.drawn);
		Assert.False(control.pause_);
		Click(2468, 290);
		Assert.True(control.pause_);
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(1, Shows);
	}

	[Fact]
	public void Escape_pauses_and_resumes_but_does_nothing_after_game_over() {
		Press(KeyCode.Escape);
		Assert.True(control.pause_);
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(1, Shows);
		Press(KeyCode.Escape);
		Assert.False(control.pause_);
		Assert.Equal(1, Time.timeScale);
		control.gameObject.SendMessage("GameOver");
		Press(KeyCode.Escape);
		Assert.False(control.pause_);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void Pause_popup_buttons_restore_time_and_resume_retry_or_go_to_the_menu() {
		Press(KeyCode.Escape);
		Click(641, 328);
		Assert.False(control.pause_);
		Assert.Equal(1, Time.timeScale);
		Press(KeyCode.Escape);
		// Retry reloads Race, so Get finds a new GameControl.
		Click(641, 428);
		Assert.Equal(1, Time.timeScale);
		var retried = Get<GameControl>("GameController");
		Assert.NotSame(control, retried);
		Press(KeyCode.Escape);
		Click(641, 528);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.NotNull(GameObject.Find("Spawner"));
	}

	[Fact]
	public void Game_over_shows_distance_and_high_score_once_and_its_buttons_load_levels() {
		PlayerPrefs.SetFloat("HighScore", 40);
		Run(1 / 60f);
		// Game over brings timeScale from 0 back to 1, but a 0.5 set afterwards stays, so the
		// restore happens once. A bike at z 5000 reads 25 km beside the stored 40.
		control.bikes_[0].transform.position = new Vector3(0, 0, 5000);
		Time.timeScale = 0;
		control.GameOver();
		Run(1 / 60f);
		Assert.Equal(1, Time.timeScale);
		Time.timeScale = 0.5f;
		Run(1);
		Assert.Equal(0.5f, Time.timeScale);
		Assert.Equal(1, Shows);
		Assert.Contains("Label (640, 500, 300, 100) 25 km", Engine.drawn);
		Assert.Contains("Label (620, 460, 300, 100) 40 km", Engine.drawn);
		Click(621, 408);
		var retried = Get<GameControl>("GameController");
		Assert.NotSame(control, retried);
		retried.GameOver();
		Click(621, 308);
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	class LeaderBoardCaller : MonoBehaviour {
		public void OnGUI() => GameObject.Find("GameController").GetComponent<GameControl>().LeaderBoard_PopUp();
	}

	[Fact]
	public void Leaderboard_popup_shows_the_high_score_and_yes_or_no_closes_it() {
		PlayerPrefs.SetFloat("HighScore", 12);
		// The helper calls LeaderBoard_PopUp from OnGUI each frame so that its buttons can answer
		// a click.
		control.gameObject.AddComponent<LeaderBoardCaller>();
		control.play_signin = true;
		Click(520, 543);
		Assert.Contains("Label (515, 400, 300, 100) 12 km", Engine.drawn);
		Assert.False(control.play_signin);
		control.play_signin = true;
		Click(759, 543);
		Assert.False(control.play_signin);
	}

	[Theory]
	[InlineData(2560, 1600, 2, 2)]
	[InlineData(1920, 1080, 1.5, 1.35)]
	public void AutoResize_scales_each_axis_on_its_own(int width, int height, float x, float y) {
		Screen.width = width;
		Screen.height = height;
		GameControl.AutoResize(1280, 800);
		Assert.Equal(x, GUI.matrix.m00, 4);
		Assert.Equal(y, GUI.matrix.m11, 4);
	}
}
