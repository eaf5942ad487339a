/*
 * Drives a vehicle with the same three-lane logic as Opponent_AI, but with no GameControl link,
 * sound, damage or braking. AI runs every timer_AI seconds when Ai_ is set. LineChange slides
 * toward des_x and poses the wheels and body. Front torque is applied below 120 km/h. Player
 * contact zeroes motion, and game_over is set one second later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Opponent_AI_Main : MonoBehaviour {
public WheelCollider[] wheels_;
	public Transform w_l,w_r;
	public bool game_over;
	public float m_torq;
	public float timer_AI;
	/// <summary>
	/// Public, so an inspector value delays the first AI decision by that many seconds.
	/// </summary>
	public float timer_;
	public bool Ai_;
	private float cur_x,des_x;
	
	
	public virtual void  Awake (){
		
	}
	
	public virtual void  Start (){
		cur_x = gameObject.transform.position.x;
		des_x = gameObject.transform.position.x;
	}
	
	public virtual void  Update (){
		// m/s × 3.6 gives km/h. For example, 30 m/s is 108 km/h, still under the cap of 120, so
		// torque stays on.
		float speed = rigidbody.velocity.magnitude * 3.6f;
		if(Ai_ == true){
			if (timer_ > 0) timer_ -= Time.deltaTime;
			else{
				timer_ = timer_AI;
				AI();
			}
		}
		LineChange();
		if(speed < 120)
		{
			wheels_[0].motorTorque = m_torq;
			wheels_[1].motorTorque = m_torq;
		
		}
		else{
			wheels_[0].motorTorque = 0;
			wheels_[1].motorTorque = 0;
		}
	}
	
	/// <summary>
	/// A side is taken only by a ray hit within 4.5; a side with no hit is free.
	/// </summary>
	public virtual void  AI (){
		RaycastHit hit_right;
		RaycastHit hit_left;
		// Rays start one unit above the pivot and reach 100 units, and any collider counts. A hit
		// beyond 4.5 still leaves that side free.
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
		// Leaves an outer lane for centre when the way is free. Otherwise a 0-or-1 draw tries
		// right first and then left. If both sides are blocked, des_x is unchanged.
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
		// Lerp factor deltaTime×0.2 gives slow, ever-shrinking lateral steps toward des_x.
		float _x =  Mathf.Lerp(gameObject.transform.position.x, des_x, Time.deltaTime * 0.2f);
		Vector3 vec = gameObject.transform.position;
		vec.x = _x;
		gameObject.transform.position = vec;
		cur_x = gameObject.transform.position.x;
		// The 0.75 band around des_x chooses the turning or straight pose, and cur_x from here
		// feeds AI.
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
		float _y = Mathf.LerpAngle(w_l.localEulerAngles.y, 0, Time.deltaTime * 4);
		Vector3 vec = w_l.localEulerAngles;
		vec.y = _y;
		w_l.localEulerAngles = vec;
		
		_y = Mathf.LerpAngle(w_r.localEulerAngles.y, 0, Time.deltaTime * 4);
		vec = w_r.localEulerAngles;
		vec.y = _y;
		w_r.localEulerAngles = vec;
		
		// Body yaw eases to -90, and world pitch and roll are zeroed every frame.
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
		float _y = Mathf.LerpAngle(w_l.localEulerAngles.y, -30, Time.deltaTime * 2);
		Vector3 vec = w_l.localEulerAngles;
		vec.y = _y;
		w_l.localEulerAngles = vec;
		
		_y = Mathf.LerpAngle(w_r.localEulerAngles.y, -30, Time.deltaTime * 2);
		vec = w_r.localEulerAngles;
		vec.y = _y;
		w_r.localEulerAngles = vec;
		
		// Left turns move the wheels at ×2 and the body at ×1. Right turns use ×1 for all three,
		// so they settle more slowly.
		_y = Mathf.LerpAngle(gameObject.transform.localEulerAngles.y, -100, Time.deltaTime);
		vec = gameObject.transform.localEulerAngles;
		vec.y = _y;
		gameObject.transform.localEulerAngles = vec;
	}
	
	public virtual void LineChangeright()
	{
		float _y = Mathf.LerpAngle(w_l.localEulerAngles.y, 30, Time.deltaTime);
		Vector3 vec = w_l.localEulerAngles;
		vec.y = _y;
		w_l.localEulerAngles = vec;
		
		 _y = Mathf.LerpAngle(w_r.localEulerAngles.y, 30, Time.deltaTime);
		vec = w_r.localEulerAngles;
		vec.y = _y;
		w_r.localEulerAngles = vec;
		
		_y = Mathf.LerpAngle(gameObject.transform.localEulerAngles.y, -80, Time.deltaTime);
		vec = gameObject.transform.localEulerAngles;
		vec.y = _y;
		gameObject.transform.localEulerAngles = vec;
		
	}
	
	public virtual void OnCollisionEnter(Collision obj)
	{
		if(obj.gameObject.tag.Equals("Player"))
		{
			// Hit_Brake only sets game_over one second later. Nothing in this class reads that
			// field.
			gameObject.rigidbody.velocity = Vector3.zero;
			gameObject.rigidbody.angularVelocity = Vector3.zero;
			StartCoroutine("Hit_Brake");
		}
	}
	
	public virtual IEnumerator Hit_Brake()
	{
		yield return new WaitForSeconds(1);
		game_over = true;
	}
}
