/*
 * Slides its GameObject left at half moveSpeed and drifts it vertically toward the player,
 * destroying itself after 20 seconds. On trigger contact with a living PlayerControl it plays
 * hitSound and starts the player's Die coroutine.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;

[Serializable]
public class Shadow : MonoBehaviour {
	
	//The speed which the robot SHOULD be moving at
	public float moveSpeed = 2;
	
	public GameObject player;

	public float lifeSpan = 0f;
	
	public AudioClip hitSound;

	// Use this for initialization
	void Start () {
		lifeSpan = 20.0f;
	}
	
	// Update is called once per frame
	void Update () {
		lifeSpan -= Time.deltaTime;

		if(lifeSpan < 0){
			Destroy(gameObject);
		}else{
			float move = transform.position.x - (moveSpeed * Time.deltaTime/2);
			Vector3 position = transform.position;
			position.x = move;
			transform.position = position;
			
			
			float travelTime = 4f; // in seconds
			
			/** Translate **/
			float distance = player.transform.position.y - transform.position.y;
			
			// The vertical gap is clamped to -1..1, so with moveSpeed 2 and the player far above,
			// the drift is 2*1/4 = 0.5 units per second.
			if(distance > 1){
				distance = 1;
			}
			
			if(distance < -1){
				distance = -1;
			}
			
			float moveY = transform.position.y + (moveSpeed * distance * Time.deltaTime/travelTime);
			position = transform.position;
			position.y = moveY;
			transform.position = position;
		}
	}
	
	void OnTriggerEnter(Collider other) {
		PlayerControl player = (PlayerControl) other.GetComponent(typeof(PlayerControl));
		
		if(player != null && !player.isDead){
			player.audio.PlayOneShot(hitSound);
			player.StartCoroutine(player.Die());
			
			// Removal is delayed one second rather than immediate.
			Destroy(gameObject, 1f);
		}
	}
}
