/*
 * Drives the player through a CharacterController: horizontal input sets speed, a jump window and
 * gravity set vertical speed, and a particle emitter shows a boost while jump is held. Falling
 * below y = -10 starts the Die coroutine, which waits a second, tells Score and respawns above the
 * last safe note or the start. Other objects push the player through FastDescent, Trampoline and
 * PlatformMove; the PlatformMove flag counts as standing on ground for one Update and is cleared
 * at its end.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class PlayerControl : MonoBehaviour {
	private CharacterController controller;
	public float yvel = 0;
	public float jumpVelocity = 8.0f;
	public float moveVelocity = 4.0f;
	private bool doubleJumped = false;
	private bool platformMoved = false;
	public float jumpTime = 0;
	public bool isDead = false;
	public int lives = 5;
	public Score score;
	public float xvel = 0;
	public ParticleEmitter boost;

	public void ResetPlayer () {
		isDead = false;
		lives = 5;
	}

	public void Start () {
		controller = (CharacterController)GetComponent(typeof(CharacterController));
	}

	public void FastDescent () {
		yvel = -30;
	}

	public void Trampoline (float power) {
		yvel = power * jumpVelocity * 1.3f;
		doubleJumped = false;
	}

	public void Update () {
		if ((!(isDead)) && (score != null)) {
			if (transform.position.y < -10) {
				StartCoroutine(Die());
				return;
			}
			var moveDirection = Vector3.zero;
			xvel = (Input.GetAxis("Horizontal")) * moveVelocity;
			moveDirection.x = xvel;
			if ((controller.isGrounded) || (platformMoved)) {
				// While grounded or carried, the window stays 0.6 s ahead; once airborne, a held
				// jump inside it skips gravity, so yvel holds at jumpVelocity for up to 0.6 s.
				jumpTime = Time.time + 0.6f;
			}
			var alreadyJumped = false;
			var holdingJump = Input.GetButton("Jump");
			if (Input.GetAxis("Vertical") > 0) {
				holdingJump = true;
			}
			if (holdingJump) {
				if (Time.time < jumpTime) {
					if ((controller.isGrounded) || (platformMoved)) {
						yvel = jumpVelocity;
					}
					boost.minSize = (boost.maxSize = 0.2f);
					boost.emit = true;
					var velocity = boost.localVelocity;
					velocity.y = yvel - 2;
					boost.localVelocity = velocity;
					alreadyJumped = true;
					doubleJumped = false;
				} else {
					boost.emit = true;
					boost.minSize = (boost.maxSize = 0.1f);
					var velocity = boost.localVelocity;
					velocity.y = yvel - 2;
					boost.localVelocity = velocity;
				}
			} else {
				boost.emit = false;
			}
			if ((!(alreadyJumped)) && (!(controller.isGrounded)) && (!(platformMoved))) {
				// Releasing jump triples gravity for shorter hops: with gravity.y of -9.81, yvel
				// falls by 29.43 per second instead of 9.81.
				yvel += Time.deltaTime * Physics.gravity.y * (holdingJump ? 1 : 3);
			}
			moveDirection.y = yvel;
			controller.Move(moveDirection * Time.deltaTime);
			if ((controller.isGrounded) && (yvel < -1)) {
				// On the ground yvel is held at -1, so the player keeps pressing down without fall
				// speed building up.
				yvel = -1;
			}
			if ((controller.collisionFlags & CollisionFlags.Above) != 0 && (yvel > 0)) {
				yvel = 0;
			}
			platformMoved = false;
		}
	}

	public System.Collections.IEnumerator Die () {
		// isDead is set before the one-second wait, so a later call during it ends at once.
		if (isDead) {
			yield break;
		}
		isDead = true;
		yvel = 0;
		yield return new WaitForSeconds(1);
		score.PlayerDied();
		Respawn();
	}

	public void Respawn () {
		if (lives > 0) {
			isDead = false;
			lives--;
			if (score.lastSafeNote != null) {
				transform.position = score.lastSafeNote.HighestNote().transform.position + new Vector3(0, 2, 0);
			} else {
				transform.position = score.start.transform.position + new Vector3(0, 2, 0);
			}
		} else {
			// With no lives left, isDead stays true, so Update stops moving the player until
			// ResetPlayer.
			lives = -1;
		}
	}

	public void PlatformMove (Vector3 mov) {
		controller.Move(mov);
		platformMoved = true;
	}
	public void PlatformWobble (object amount) {
	}

	public void Main () {
	}
}
