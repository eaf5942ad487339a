/*
 * After a one-second delay and then every `time` seconds, spawns the next prefab from cars at this
 * object's position and rotation, wrapping around the array.
 */
using UnityEngine;

public class MainMenuSpawn : MonoBehaviour {

	public GameObject[] cars,Bikes;
	public float time=1;
	public int index=0;
	
	
	
	public virtual void Start ()
	{
		// `time` is read once here, so later changes do not alter the repeat rate.
		InvokeRepeating("spawn_obj",1,time);
	}
	
	public virtual void Update ()
	{

	}
	
	public virtual void spawn_obj()
	{
		Debug.Log("Index in main menu : "+index);
		// The index advances before spawning, so with three cars the order is 1, 2, 0, 1.
		if(index < cars.Length-1)
		index += 1;
		else
		index = 0;
		Instantiate(cars[index] , gameObject.transform.position , gameObject.transform.rotation);
	}
}
