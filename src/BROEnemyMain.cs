/*
 * Abstract Photon base class for the enemies, holding the state that subclasses and
 * BROEnemyHumanOneAnimator read and write. Start, on the master only, scales health and damage by
 * difficulty and picks the player. OnTriggerEnter2D turns a player punch in the same vertical band
 * into HitEnemy. HitEnemy either kills the enemy, locally or by buffered RPC, or plays a normal or
 * strong hit, where a strong hit starts a knock-back arc. Subclasses supply Hit and Dead and clear
 * hited after hitTimeReset.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;

public abstract class BROEnemyMain : Photon.MonoBehaviour {

	public KilledByManager.KilledBy killedBy;
	public BROEnemyHumanOneAnimator broEnemyHumanOneAnimator;

	public Collider2D bodyTrigger;
	public Collider2D groundCollider;

	[HideInInspector]
	public float currentXRandom;
	[HideInInspector]
	public float currentYRandom;

	[HideInInspector]
	public float timerChangeRandomInterval = 0.0f;
	[HideInInspector]
	public bool isJumping = false;

	[HideInInspector]
	public bool isDead = false;

	[HideInInspector]
	public Vector3 vectorToTarget;
	[HideInInspector]
	public Vector3 direction;
	[HideInInspector]
	public float distance;
	[HideInInspector]
	public float angle;

	public EnemyHealth enemyHealth;
	[HideInInspector]
	public bool hited = false;
	[HideInInspector]
	public float hitTime = 0.0f;
	[HideInInspector]
	public int hitCounter = 0;
	public Animator animator;
	[HideInInspector]
	public GameObject player;
	[HideInInspector]
	public bool isFirstApparition = true;
	public bool playBossFight = false;
	private bool invokedDestroy = false;
	public SpriteRenderer spriteRenderer;
	[HideInInspector]
	public bool isInvincible = false;
	public Rigidbody2D rigidBody2D;

	[HideInInspector]
	public float walkRandomTimer;
	[HideInInspector]
	public float enemyStateTimer;
	[HideInInspector]
	public int enemyState;
	[HideInInspector]
	public float inputX;
	[HideInInspector]
	public float inputY;

	[HideInInspector]
	public float attackTimer;
	[HideInInspector]
	public bool canAttackPlayer = false;

	[HideInInspector]
	public bool isVisible;

	[HideInInspector]
	public float widthSprite;

	[HideInInspector]
	public bool isPunching = false;

	[HideInInspector]
	public bool isMovingFootSteps = false;

	[HideInInspector]
	public bool isMovingFootWaterSteps = false;
	public WaterFoot waterFoot;

	[HideInInspector]
	public bool punchedStrong = false;
	public bool hittedStrong = false;

	public float minPosX = -12f;
	public float maxPosX = 8f;

	public int damage = 1;
	public int damagePunch = 1;

	public float minXRandom = -5f;
	public float maxXRandom = 5f;
	public float minYRandom = -5f;
	public float maxYRandom = 5f;
	[HideInInspector]
	public float currentTimerReset = 0.6f;
	public float minTimerReset = 0.4f;
	public float maxTimerReset = 0.8f;
	[HideInInspector]
	public bool isGrounded = true;

	public float hitTimeReset = 0.1f;
	public int hitCounterInterval = 3;
	private int enemiesLive = 1;

	[HideInInspector]
	public bool facingRight = true;

	public int levelPoint = 1;

	public float walkRandomTimerReset = 3f;
	public float enemyStateTimerReset = 3f;
	public float attackTimerReset = 1f;

	public float currentSpeed = 1f;
	public float maxSpeed = 1f;

	/// <summary>
	/// Values of zero or below are stored as 1, so halving a damage of 1 on easy (1 / 2 = 0) still
	/// leaves 1.
	/// </summary>
	public int Damage
	{
		get { return damage; }
		set 
		{
			if (value <= 0) {
				damage = 1;
			} else {
				damage = value;
			}
		}
	}

	private void Awake() {
		IsGrounded (true);
	}

	public void Start() {
		IsGrounded (true);

		facingRight = true;

		widthSprite = spriteRenderer.bounds.size.x;

		// Only the master client with a living enemy scales stats and sets player. On other
		// clients player stays null, so the subclass FixedUpdate does nothing.
		if (PhotonNetwork.isMasterClient && enemyHealth.currentHP > 0) {
			SetDifficult ();

			player = GameManager.Instance.currentPlayerGO;

			enemyState = 0;
			inputX = 0;
			inputY = 0;
		}
	}

	/// <summary>
	/// Spawns 7 footsteps 0.18 s apart, about 1.26 s in total. The isMovingFootWaterSteps flag
	/// keeps the caller from overlapping runs.
	/// </summary>
	public IEnumerator MoveFootSteps(GameObject go) {
		isMovingFootWaterSteps = true;

		for (int i = 0; i < 7; i++) {
			waterFoot.InstantiateFootSteps (go);
			yield return new WaitForSeconds (0.18f);
		}

		isMovingFootWaterSteps = false;
		waterFoot.instantiateFootSteps = false;
	}

	public void FollowPlayer() {
		enemyStateTimer = 0;
		enemyState = 2;
	}

	public void SetDifficult() {
		EnemyHealth enemyHealth = GetComponent<EnemyHealth> ();
		switch(SettingsManager.Instance.DifficultyLevels) {
		case 0:
			// Integer division: on easy a maxHP of 5 becomes 2. On level 2 it becomes 5 + 2 = 7,
			// and a damage of 3 becomes 4.
			enemyHealth.maxHP = enemyHealth.maxHP/2;
			enemyHealth.SetHealth (enemyHealth.currentHP/2);
			Damage = Damage / 2;
			break;
		case 2:
			enemyHealth.maxHP = enemyHealth.maxHP + enemyHealth.maxHP/2;
			enemyHealth.SetHealth (enemyHealth.currentHP + enemyHealth.currentHP/2);
			Damage = Damage + Damage/2;
			break;
		}
	}

	public bool IsVisible(SpriteRenderer spriteRenderer)
	{
		return spriteRenderer.GetComponent<Renderer>().IsVisibleFrom(Camera.main);
	}

	private void OnTriggerEnter2D(Collider2D coll) {
		if (coll.gameObject.CompareTag ("PlayerPunch") && !isDead && !hited) {
			PlayerController playerControllerPunch = coll.gameObject.GetComponentInParent<PlayerController> ();
			if (playerControllerPunch != null) {
				// Only punches whose owner is within 0.8 units vertically count, so a punch in
				// another lane misses.
				if(Mathf.Abs (playerControllerPunch.gameObject.transform.position.y - gameObject.transform.position.y) < 0.8) {
					if (playerControllerPunch.punchStrong || playerControllerPunch.attackedInTheAir) {
						// The longer 1.2 s reset keeps the enemy immune for the whole knock-back.
						// The chosen value persists until the next qualifying hit sets it again.
						hitTimeReset = 1.2f;
						punchedStrong = true;
						hittedStrong = true;
					} else {
						hitTimeReset = 0.1f;
						punchedStrong = false;
					}
					HitEnemy (playerControllerPunch.punchDamage, playerControllerPunch.transform.position.x, playerControllerPunch.transform.position.y, punchedStrong);
				}
			}
		}
	}

	public void HitEnemy(int damage, float playerPosX, float playerPosY, bool punchStrong) {
		if(!isDead && !hited) {
			hited = true;
			hitCounter++;
			hitTime = 0.0f;

			if (enemyHealth != null) {
				enemyHealth.Damage (damage);
			}

			if (enemyHealth.currentHP <= 0) {
				if(PhotonNetwork.offlineMode) {
					Dead();
				} else {
					// AllBufferedViaServer runs Dead on every client, and the buffered call also
					// reaches players who join later.
					photonView.RPC ("Dead", PhotonTargets.AllBufferedViaServer);
				}
					
				// Values 0 to 3 out of 0 to 9 give a 40 % chance of the speech bubble.
				if (UnityEngine.Random.Range (0, 10) <= 3) {
					SpeechBubbleManager.Instance.ShowSpeechBubbleNotFollowPLayer (new Vector2 (playerPosX, playerPosY + 2), true);
				}

				EnemyManagerr.Instance.enemiesKilledPerScene++;
			} else {
				// A strong hit knocks the enemy back along the dead arc preset (type 1) and sets
				// the HittedStrong trigger. Hit sounds play in either branch, but isInvincible
				// suppresses them only for normal hits.
				if (punchStrong) {
					hittedStrong = true;
					CameraFollowMain.Instance.ShakeCameraBullet (CameraFollowMain.ShakeAmountType.ShakeAmountBEPunch);
					FlashingObject.Instance.MakeObjectFlashSpriteBE (spriteRenderer);
					JumpAndKnockBackForce (1);
					animator.SetTrigger ("HittedStrong");
					Hit ();
				} else {
					animator.SetTrigger ("Hitted");
					CameraFollowMain.Instance.ShakeCameraBullet (CameraFollowMain.ShakeAmountType.ShakeAmountBEPunch);
					FlashingObject.Instance.MakeObjectFlashSpriteBE (spriteRenderer);
					if (!isInvincible) {
						Hit ();
					}
				}
			}
		}
	}

	/// <summary>
	/// Knocks the enemy away from the way it faces. It also marks the animator to freeze the body
	/// on landing, which BROEnemyHumanOne's Update undoes once hittedStrong clears.
	/// </summary>
	public void JumpAndKnockBackForce(int type) {
		if (facingRight) {
			KnockBack (180.0f, 400);
		} else {
			KnockBack (0.0f, 400);
		}
		IsGrounded (false);

		broEnemyHumanOneAnimator.stopEnemyMovement = true;
		broEnemyHumanOneAnimator.StartLerping (type);
	}

	/// <summary>
	/// Keeps the field and the animator's IsGrounded parameter in step.
	/// </summary>
	public void IsGrounded(bool grounded) {
		isGrounded = grounded;
		animator.SetBool ("IsGrounded", grounded);
	}

	public void ZeroSpeed() {
		currentSpeed = 0;
		isPunching = true;
	}

	/// <summary>
	/// Speed returns to maxSpeed 0.4 s later, unless ZeroSpeed sets isPunching again before the
	/// delay runs out.
	/// </summary>
	public void ResetSpeed() {
		isPunching = false;
		Invoke ("ResetSpeedInvoke", 0.4f);
	}

	public void ResetSpeedInvoke() {
		if(!isPunching) {
			currentSpeed = maxSpeed;
		}
	}

	public abstract void Hit ();
	
	public abstract void Dead ();

	public void KnockBack(float angle, int force) {
		IsGrounded (false);
		Vector3 knockDirection = Quaternion.AngleAxis(angle, Vector3.forward) * Vector3.right;
		rigidBody2D.velocity = Vector2.zero;
		rigidBody2D.AddForce(knockDirection * force);
	}

	public void KnockBack100AngleZero() {
		IsGrounded (false);
		Vector3 knockDirection = Quaternion.AngleAxis(0.0f, Vector3.forward) * Vector3.right;
		rigidBody2D.velocity = Vector2.zero;
		rigidBody2D.AddForce (knockDirection * 400);
	}

	public void KnockBack100Angle180() {
		IsGrounded (false);
		Vector3 knockDirection = Quaternion.AngleAxis(180.0f, Vector3.forward) * Vector3.right;
		rigidBody2D.velocity = Vector2.zero;
		rigidBody2D.AddForce (knockDirection * 400);
	}

	// for when the enemy is facing left
	public void KnockBackReverse(float angle, int force) {		
		Vector3 knockDirection = Quaternion.AngleAxis(angle, Vector3.forward) * -Vector3.right;
		rigidBody2D.AddForce(knockDirection * force);
	}

	/// <summary>
	/// Returns 0 when either object is null, which callers treat as very close.
	/// </summary>
	public float GetDistance(GameObject source, GameObject target){
		if (source == null || target == null) {
			return 0f;
		}
		return Vector2.Distance(source.transform.position, target.transform.position);
	}

	/// <summary>
	/// Offline uses Unity's Destroy; online uses PhotonNetwork.Destroy so the object is removed on
	/// every client.
	/// </summary>
	private void Destroy() {
		if (PhotonNetwork.offlineMode) {
			Destroy (gameObject);
		} else {
			PhotonNetwork.Destroy (gameObject);
		}
	}
}
