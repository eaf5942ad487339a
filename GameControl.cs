/*
 * Activates the bike whose index is saved under "Bike_Num", points the follow camera at it, and
 * runs pause and game-over state through the pause_ and gameOver flags. Escape or the on-screen
 * pause button sets timeScale to 0 and sends "ShowInterstitial" to the object named
 * "interstitial". Escape again or Resume sets it back to 1. GameOver only raises the flag. OnGUI
 * then sends the interstitial message once, resets time once and draws the result popup every
 * frame. All GUI is laid out on a Swidth by Sheight canvas that AutoResize scales to the real
 * screen.
 */
using UnityEngine;

public class GameControl : MonoBehaviour {
	
	public bool gameOver;
	public GameObject[] bikes_;
	public SmoothFollow cam_;
	public bool pause_;
	public int Swidth = 1280;
	public int Sheight = 800;
	public Texture pause_bg;
	public Texture gameover_bg;
	public GUIStyle pause_btn;
	public GUIStyle cash_;
	public GUIStyle menu_btn;
	public GUIStyle retry_btn;
	public GUIStyle resume_btn;
	public Texture lb_tex;
	public GUIStyle yes_btn;
	public GUIStyle no_btn;
	public GameObject objsound_;
	public GUIStyle textStyle;
	public GUIStyle text_Style;
	public bool play_signin;
	public bool once_over;
	public GameObject showads;
	public int flag=0;
	public string en_="null";
	
	
	
	public virtual void  Start (){
		// The saved index, default 0, is read again at each use here and must lie inside bikes_.
		Debug.Log("Bike is : " + bikes_[PlayerPrefs.GetInt("Bike_Num",0)]);
		bikes_[PlayerPrefs.GetInt("Bike_Num",0)].active = true;
		// Arms the game-over interstitial. OnGUI clears it after one send, so it fires once per
		// scene load.
		flag=1;
		cam_.target = bikes_[PlayerPrefs.GetInt("Bike_Num",0)].transform;
	}
	
	public virtual void  Update (){
		Debug.Log("sacale:"+Time.timeScale);
		if(Input.GetKeyDown(KeyCode.Escape)){
			if(!pause_ && !gameOver){
				pause_ = true;
				// Update still runs at timeScale 0, so Escape can unpause. During game over with
				// no pause, Escape matches neither branch and does nothing.
				Time.timeScale = 0;
				showads=GameObject.Find("interstitial");
				showads.SendMessage("ShowInterstitial");
			}
			else if(pause_){
				pause_ = false;
				Time.timeScale = 1;
			}
		}
	}
	
	public virtual void  GameOver (){
		gameOver = true;
	}
	
	public virtual void  OnGUI (){
		// Must run first so every Rect below is in canvas units rather than screen pixels.
		AutoResize(Swidth,Sheight);
		if(!pause_ && !gameOver){
			GUI.Label(new Rect(Swidth-268,10,268,90), PlayerPrefs.GetInt("Cash",0).ToString(),cash_);
			if(GUI.Button (new Rect (Swidth-72-10, 110, 72, 70), "",pause_btn)){
				pause_ = true;
				Time.timeScale = 0;
			showads=GameObject.Find("interstitial");
		showads.SendMessage("ShowInterstitial");
			}
		}
			
		if(pause_){
			
			PausePopUp();
		}	
		
		if(gameOver){
			// flag is 1 only from Start until the first game-over frame.
			if(flag==1)
			{
				showads=GameObject.Find("interstitial");
				showads.SendMessage("ShowInterstitial");
				flag=0;
			}
			// once_over makes the time reset happen on one frame only.
			if(!once_over)
			{
				
				once_over=true;
					
Time.timeScale = 1;
			}
			
			GameOver_popup();
			
		}
	}
	
	public virtual void  LeaderBoard_PopUp (){
		// Both buttons only clear play_signin.
		GUI.DrawTexture(new Rect(Swidth/2-lb_tex.width/2,Sheight/2-lb_tex.height/2,lb_tex.width,lb_tex.height),lb_tex);
		GUI.Label(new Rect(Swidth/2-125, Sheight/2, 300, 100), PlayerPrefs.GetFloat("HighScore", 0).ToString("F0") + " km",text_Style);
		if (GUI.Button (new Rect(Swidth/2 - 159 - 40, Sheight/2 + 80, 159, 127), "",yes_btn)) { 
			play_signin = false;
		}
		if (GUI.Button (new Rect(Swidth/2 + 40, Sheight/2 + 80, 159, 127), "",no_btn)) {
			play_signin = false;
		}
	}
	
	public virtual void  PausePopUp (){
		GUI.DrawTexture(new Rect(Swidth/2-pause_bg.width/2,Sheight/2-pause_bg.height/2,pause_bg.width,pause_bg.height),pause_bg);
		if(GUI.Button (new Rect (Swidth/2-130, Sheight/2+80, 262, 96), "",menu_btn)){
			Time.timeScale = 1;
			Application.LoadLevel(0);
		}
		
		if(GUI.Button (new Rect (Swidth/2-130, Sheight/2-20, 262, 96), "",retry_btn)){
			Time.timeScale = 1;
			Application.LoadLevel(Application.loadedLevelName);
		}
		
		if(GUI.Button (new Rect (Swidth/2-130, Sheight/2-120, 262, 96), "",resume_btn)){
			Time.timeScale = 1;
			
		
			pause_ = false;
		}
	}
		
	
	public virtual void  GameOver_popup (){
		GUI.DrawTexture(new Rect(Swidth/2-gameover_bg.width/2,Sheight/2-gameover_bg.height/2,gameover_bg.width,gameover_bg.height),gameover_bg);
		// Distance is the bike's z divided by 200, shown with no decimals. For example, z = 3000
		// reads "15 km". HighScore is only read here.
		float score=bikes_[PlayerPrefs.GetInt("Bike_Num",0)].transform.position.z / 200;
		GUI.Label(new Rect(Swidth/2, Sheight/2+100, 300, 100), score.ToString("F0")+ " km",textStyle);
	GUI.Label(new Rect(Swidth/2-20, Sheight/2+60, 300, 100), PlayerPrefs.GetFloat("HighScore", 0).ToString("F0")+" km",textStyle);

		// These buttons do not touch timeScale. OnGUI has already set it to 1 through once_over.
		if(GUI.Button (new Rect (Swidth/2-150, Sheight/2-140, 262, 96), "",menu_btn))
			{
Application.LoadLevel(0);
			}
			
			if(GUI.Button (new Rect (Swidth/2-150, Sheight/2-40, 262, 96), "",retry_btn))
			{
				Application.LoadLevel(Application.loadedLevelName);
			}
	}
	
	public static void AutoResize ( int screenWidth, int screenHeight ){
		// With the 1280 by 800 defaults, a 1920 by 1200 screen gives ratio (1.5, 1.5). A screen
		// with another aspect ratio stretches unevenly.
		Vector2 resizeRatio = new Vector2(UnityEngine.Screen.width / (float)screenWidth, UnityEngine.Screen.height / (float)screenHeight);
		GUI.matrix=Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(resizeRatio.x, resizeRatio.y, 1.0f));
	}
}
