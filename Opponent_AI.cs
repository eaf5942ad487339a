/*
 * Drives an opponent vehicle between three lanes at x = -3.5, 0 and 3.5. Update does nothing once
 * dest_ is set. While the shared GameControl is not over, it calls AI every timer_AI seconds to
 * pick a target lane des_x. LineChange then slides toward that lane and poses the wheels and body.
 * Front motor torque is applied below 40 km/h. On game over, all four wheels brake and the audio
 * stops. Bullet hits use up power_ until explodeSelf runs. Player contact zeroes motion and sets
 * game_over a second later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Opponent_AI : MonoBehaviour {
public WheelCollider[] wheels_;
	public Transform w_l,w_r;
	public bool game_over;
	public float m_torq;
	public float timer_AI;
	private float timer_;
	public GameControl game_control;
	public bool Ai_,dummy,dest_;
	private float cur_x,des_x;
	public GameObject explode;
	public int power_=3;
	
	

	
	public virtual void  Awake (){
		// Needs an object tagged "GameController" carrying GameControl. Update reads its gameOver
		// every frame.
		game_control=GameObject.FindGameObjectWithTag("GameController").GetComponent<GameControl>();
	}
	
	public virtual void  Start (){
		// A stored Sound of 0 means sound is on.
		if(PlayerPrefs.GetInt("Sound",0)==0)
		audio.Play();
		cur_x = gameObject.transform.position.x;
		des_x = gameObject.transform.position.x;
	}
	
	public virtual void  Update (){
		if(dest_ == true)
			return;
		// Converts m/s to km/h. For example, 12 m/s is 43.2 km/h, which is above 40, so torque is
		// cut and speed is capped near 40.
		float speed = rigidbody.velocity.magnitude * 3.6f;
		if(game_control.gameOver==false){
		if(Ai_ == true){
			// timer_ starts at 0, so the first AI decision happens on the first frame.
			if (timer_ > 0) timer_ -= Time.deltaTime;
			else{
				timer_ = timer_AI;
				AI();
			}
		}
		LineChange();
		if(speed < 40)
		{
			wheels_[0].motorTorque = m_torq;
			wheels_[1].motorTorque = m_torq;
		
		}
		else{
			wheels_[0].motorTorque = 0;
			wheels_[1].motorTorque = 0;
		}
		}
		else
		{
			wheels_[0].motorTorque = 0;
				wheels_[1].motorTorque = 0;
			// Brakes are set but never released here, and wheels_ needs at least four entries.
			wheels_[0].brakeTorque = 100;
			wheels_[1].brakeTorque = 100;
			wheels_[2].brakeTorque = 100;
			wheels_[3].brakeTorque = 100;
			// The audio is stopped only when the stored setting says sound is on.
			if(PlayerPrefs.GetInt("Sound",0)==0)
			{
			if(audio.isPlaying)
					audio.Stop();
			}
		}
	}
	
	/// <summary>
	/// Casts left and right from one unit up; a hit within 4.5 marks that side as taken, and a side
	/// with no hit is free.
	/// </summary>
	public virtual void  AI (){
		RaycastHit hit_right;
		RaycastHit hit_left;
		// The rays start one unit above the pivot and reach 100 units. Any collider counts, not
		// only cars.
		bool left_hit = Physics.Raycast(new Vector3(transform.position.x , transform.position.y+1 , transform.position.z), Vector3.left, out hit_left, 100);
		bool right_hit = Physics.Raycast(new Vector3(transform.position.x , transform.position.y+1 , transform.position.z), Vector3.right, out hit_right, 100);
		bool right_free = false;
		bool left_free = false;
		if(right_hit && hit_right.distance <= 4.5f)
			right_free = false;			// Means There is another car on right lane
		else
			right_free = true;
		
			
		if(left_hit && hit_left.distance <= 4.5f)
			left_free = false;
		else
			left_free = true;
		// A vehicle more than 0.75 into the right or left lane heads back to centre when that side
		// is free. Otherwise Random.Range(0,2) gives 0 or 1. With 1 and the right side free, the
		// target is the right lane. In all other cases it is the left lane if free. If neither
		// branch applies, des_x stays as it was.
		if(cur_x > 0.75f && left_free == true)
		{
				des_x = 0;
		}
		else if(cur_x < -0.75f && right_free == true)
		{
				des_x = 0;						// 0 is center lane
		}
		else{
				int i = Random.Range(0,2);
		 		if(i > 0 && right_free == true)					// Here 0 is center , -3.5f is left and 3.5f is right
					des_x = 3.5f;
		 		else if(left_free == true)
					des_x = -3.5f;
		}
	}
	
	public virtual void  LineChange (){
		// Moves a fraction deltaTime×0.2 of the remaining gap each frame. At 60 fps that is about
		// 0.33%, so a move from 0 to 3.5 starts at about 0.012 units per frame and only approaches
		// the lane.
		float _x =  Mathf.Lerp(gameObject.transform.position.x, des_x, Time.deltaTime * 0.2f);
		Vector3 vec = gameObject.transform.position;
		vec.x = _x;
		gameObject.transform.position = vec;
		cur_x = gameObject.transform.position.x;
		// A 0.75 dead band around des_x picks the steering pose. cur_x updated here is what AI
		// tests.
		if(cur_x > des_x+0.75f){
				LineChangeleft();
		}
		else if(cur_x < des_x-0.75f){
				LineChangeright();
		}
		else
				StraightLine();
	}
	
	public virtual void  StraightLine (){
		// Front wheels ease back to 0 yaw and the body to -90. World pitch and roll are forced to
		// 0 every frame, overriding any physics tilt.
		float _y = Mathf.LerpAngle(w_l.localEulerAngles.y, 0, Time.deltaTime * 4);
		Vector3 vec = w_l.localEulerAngles;
		vec.y = _y;
		w_l.localEulerAngles = vec;
		
		_y = Mathf.LerpAngle(w_r.localEulerAngles.y, 0, Time.deltaTime * 4);
		vec = w_r.localEulerAngles;
		vec.y = _y;
		w_r.localEulerAngles = vec;
		
		_y = Mathf.LerpAngle(gameObject.transform.localEulerAngles.y, -90, Time.deltaTime * 2);
		vec = gameObject.transform.localEulerAngles;
		vec.y = _y;
		gameObject.transform.localEulerAngles = vec;
		
		vec = gameObject.transform.eulerAngles;
		vec.x = 0;
		gameObject.transform.eulerAngles = vec;
		
		vec = gameObject.transform.eulerAngles;
		vec.z = 0;
		gameObject.transform.eulerAngles = vec;
	}
	
	public virtual void LineChangeleft()
	{
		// Wheels turn toward -30 and the body toward -100, 10 degrees off its straight heading.
		// The body moves at rate ×11, faster than the wheels.
		float _y = Mathf.LerpAngle(w_l.localEulerAngles.y, -30, Time.deltaTime * 2);
		Vector3 vec = w_l.localEulerAngles;
		vec.y = _y;
		w_l.localEulerAngles = vec;
		
		_y = Mathf.LerpAngle(w_r.localEulerAngles.y, -30, Time.deltaTime * 2);
		vec = w_r.localEulerAngles;
		vec.y = _y;
		w_r.localEulerAngles = vec;
		
		_y = Mathf.LerpAngle(gameObject.transform.localEulerAngles.y, -100, Time.deltaTime * 11);
		vec = gameObject.transform.localEulerAngles;
		vec.y = _y;
		gameObject.transform.localEulerAngles = vec;
	}
	
	public virtual void LineChangeright()
	{
		// Mirror of LineChangeleft: wheels toward 30, body toward -80.
		float _y = Mathf.LerpAngle(w_l.localEulerAngles.y, 30, Time.deltaTime * 2);
		Vector3 vec = w_l.localEulerAngles;
		vec.y = _y;
		w_l.localEulerAngles = vec;
		
		 _y = Mathf.LerpAngle(w_r.localEulerAngles.y, 30, Time.deltaTime * 2);
		vec = w_r.localEulerAngles;
		vec.y = _y;
		w_r.localEulerAngles = vec;
		
		_y = Mathf.LerpAngle(gameObject.transform.localEulerAngles.y, -80, Time.deltaTime * 11);
		vec = gameObject.transform.localEulerAngles;
		vec.y = _y;
		gameObject.transform.localEulerAngles = vec;
		
	}
	
	public virtual void OnCollisionEnter(Collision obj)
	{
		// Hit_Brake sets this component's game_over, which is separate from the GameControl flag
		// that Update checks.
		if(obj.gameObject.tag.Equals("Player"))
		{
			gameObject.rigidbody.velocity = Vector3.zero;
			gameObject.rigidbody.angularVelocity = Vector3.zero;
			StartCoroutine("Hit_Brake");
		}
		// With the default power_ of 3, the first two hits lower it to 2 and then 1. The third hit
		// starts explodeSelf. Collisions and triggers count alike, and hits after dest_ is set are
		// ignored.
		if(obj.gameObject.tag.Equals("Bullet") && dest_!=true)
		if(power_>1)
		power_-=1;
		else
		StartCoroutine("explodeSelf");
	}
	
	public virtual void OnTriggerEnter(Collider obj){
		if(obj.gameObject.tag.Equals("Bullet") && dest_!=true)
		if(power_>1)
		power_-=1;
		else
		StartCoroutine("explodeSelf");
		
	}
	
	public virtual IEnumerator explodeSelf()
	{
		// dest_ is set before the first yield, so Update halts and further hits are ignored at
		// once. The tag changes only after 0.8 s.
		gameObject.rigidbody.mass=50;
		dest_ = true;
		Instantiate(explode,gameObject.transform.position,Quaternion.identity);
		yield return new WaitForSeconds(0.8f);
		gameObject.tag="CarDestroy";
	}
	
	public virtual IEnumerator Hit_Brake()
	{
		yield return new WaitForSeconds(1);
		game_over = true;
	}
}
