/*
 * Controls one pooled enemy. Reset caches references, restores health and deactivates the object;
 * Init then places it on terrain below its position and sets it idle. Damage or Provoked starts it
 * running. Enemies with canAttack chase the player and deal damage on a repeating timer while in
 * range; the others steer sideways away from the player. Update runs the attack and obstacle
 * checks, FixedUpdate sets the rigidbody velocity, and the collision callbacks track ground
 * contact. At zero health it dies, reports rewards, and Remove hands it back to GameController.
 */
using UnityEngine;
using System.Collections;

public class KTEnemy : MonoBehaviour
{
	public Transform lineCastEnd;

	public Constants.EnemyType type;
	public Constants.ExtraType extra;

	public int maxHealth = 80;

	public int rewardValue = 60;

	public bool canAttack = false;
	public bool isSmall = false;

	public int smallColliderMultiplier = 1;

	public EnergyBar energyBar;

	public GameObject bloodEffect;
	public GameObject dieEffect;

	public int damageValue;

	bool shouldStopLooking = false;

	public LayerMask linecastTargetLayer;

	/// <summary>
	/// Free after Reset, Idle after Init, Running when provoked, ChangingDirection while turning
	/// away from an obstacle, Attacking within range, and Dead.
	/// </summary>
	Constants.EnemyState state;

	int typeNumber;

	int health;

	public int speed = 0;

	public float runAnimSpeed = 0.0f;
	public float attackAnimSpeed = 1f;

	public string[] idleAnimName;
	public string deathAnimName;
	public string runningAnimName;
	public string attackAnimName;

	public AudioSource deathSource;
	public AudioSource attackSource;

	/// <summary>
	/// Grows while the enemy is not touching Terrain. Past 0.5 s, DoPhysics forces a downward
	/// velocity.
	/// </summary>
	float inAirTime = 0.0f;
	bool isGrounded = false;

	bool isSafe = true;

	Rigidbody myRigidbody;
	Transform myTransform;

	Transform playerTransform;
	Vector3 targetDir;

	public float distanceCheckValue = 10.0f;

	void Start ()
	{

	}

	void OnDestroy()
	{
		// Stops every pending Invoke or InvokeRepeating on this object, such as CheckForRemoval
		// and DecreasePlayerHealth.
		CancelInvoke ();
	}

	#region collision and physics
	void OnCollisionEnter (Collision other)
	{
		if (other.gameObject.CompareTag ("Terrain")) {
			isGrounded = true;
			inAirTime = 0.0f;
		}
	}

	void OnCollisionExit (Collision other)
	{
		if (other.gameObject.CompareTag ("Terrain")) {
			isGrounded = false;
		}
	}

	void Update ()
	{
		// Only attackers check range, and only while running or attacking. The obstacle linecast
		// is skipped during an attack so the enemy keeps facing the player.
		if (state == Constants.EnemyState.kEnemyRunning || state == Constants.EnemyState.kEnemyChangingDirection || state == Constants.EnemyState.kEnemyAttacking) {
			if (state == Constants.EnemyState.kEnemyAttacking || state == Constants.EnemyState.kEnemyRunning) {
				if (canAttack)
					CheckForAttack ();
			}

			if (state != Constants.EnemyState.kEnemyAttacking && GameController.SharedController ().CanInteract)
				CheckInFront ();
		}

		RotateOnSlope ();
		UpdateAirTime ();
	}

	void FixedUpdate ()
	{
		DoPhysics ();
	}
	#endregion

	#region behavior
	void CheckForAttack ()
	{
		float dist = Vector3.Distance (myTransform.position, playerTransform.position);
		if (dist <= distanceCheckValue) {
			// Runs once on entering the attack. Damage ticks start at half the clip length and
			// repeat at that interval: a 1.2 s clip hits at 0.6 s, 1.2 s and so on. The cancel
			// first prevents ticks from stacking.
			if (state != Constants.EnemyState.kEnemyAttacking) {
				state = Constants.EnemyState.kEnemyAttacking;

				animation [attackAnimName].speed = attackAnimSpeed;

				CancelInvoke ("ContinueIdleAnimation");
				animation.CrossFade (attackAnimName);

				CancelInvoke ("DecreasePlayerHealth");
				CheckForPlayerRotation ();

				float animTime = animation.GetClip (attackAnimName).length;
				InvokeRepeating ("DecreasePlayerHealth", animTime / 2, animTime / 2);
				StopRigidbody ();
				if (attackSource) {
					attackSource.Play ();
				}
			}

			targetDir = Vector3.Normalize (playerTransform.position - myTransform.position);
			myTransform.forward = Vector3.Slerp (myTransform.forward, targetDir, Time.deltaTime * 2.0f);

		} else if (state == Constants.EnemyState.kEnemyAttacking && dist >= distanceCheckValue * 2) {
			CancelInvoke ("DecreasePlayerHealth");

			BecomeSafe();
		}
	}

	void StopLooking ()
	{
		playerTransform.GetComponent<KTPlayer> ().StopLookAt (this);
	}

	void CheckForPlayerRotation ()
	{
		KTPlayer player = playerTransform.GetComponent<KTPlayer> ();
		// Stores what MakeLookAt returns; shouldStopLooking is not read anywhere else in this
		// class.
		shouldStopLooking = player.MakeLookAt (this);
	}

	void DecreasePlayerHealth ()
	{
		float dist = Vector3.Distance (myTransform.position, playerTransform.position);

		KTPlayer player = playerTransform.GetComponent<KTPlayer> ();

		// A tick hurts only while still attacking, in range, and while the player accepts damage.
		// Integer halving turns damageValue 15 into 7 per tick. Otherwise the enemy drops back to
		// idle.
		if (state == Constants.EnemyState.kEnemyAttacking && player.CanTakeDamage () && dist <= distanceCheckValue) {
			GameController.SharedController ().ApplyPlayerDamage (damageValue / 2);
			player.TakeDamage ();
			CheckForPlayerRotation ();
		} else {
			BecomeSafe();
		}
	}
	#endregion

	void CheckInFront ()
	{
		RaycastHit hit;
		float yValue = 0;

		if (isSmall) {
			// Small enemies cast from a quarter of the collider height, times the multiplier,
			// above the centre; others cast from a quarter below. Reset lifts lineCastEnd to the
			// same height so the line is level.
			yValue = ((collider.bounds.extents.y / 2) * smallColliderMultiplier);
		} else {
			yValue = -(collider.bounds.extents.y / 2);
		}

		bool hitSomething = Physics.Linecast (new Vector3 (collider.bounds.center.x, collider.bounds.center.y + yValue, collider.bounds.center.z),
				lineCastEnd.position, out hit);

		if (hitSomething) {
			// A hit on the player, another enemy or terrain, other than its own collider, spins
			// the enemy in place until the line is clear. It then resumes running with drag
			// removed.
			if (hit.transform.CompareTag ("Player") || hit.transform.GetComponent<KTEnemy> () || hit.transform.CompareTag ("Terrain")) {
				if (hit.transform.gameObject != gameObject) {
					if (state != Constants.EnemyState.kEnemyChangingDirection) {
						state = Constants.EnemyState.kEnemyChangingDirection;
					}

					myTransform.Rotate (Vector3.up * Time.deltaTime * 1000);
				}
			}
		} else {
			if (state == Constants.EnemyState.kEnemyChangingDirection) {
				state = Constants.EnemyState.kEnemyRunning;
				MoveRigidbody ();
			}
		}
	}

	void CheckForRemoval ()
	{
		// Called every 2 s from Init. It checks only the upper x and z terrain bounds and a fall
		// below -10, and dies without sound or reward.
		if (myTransform.position.x > GameController.SharedController ().maxTerrainXPos || myTransform.position.z > GameController.SharedController ().maxTerrainZPos) {
			Die (false);
		} else if (myTransform.position.y < -10.0f) {
			Die (false);
		}
	}

	void UpdateAirTime ()
	{
		if (isGrounded == false) {
			inAirTime += Time.deltaTime;
		}
	}

	bool IsPlayerOnLeft ()
	{
		// A negative local x means the player is on this enemy's left.
		if (myTransform.InverseTransformPoint (playerTransform.position).x < 0)
			return true;

		return false;
	}

	void CalculateInitialDirection ()
	{
		if (canAttack) {
			targetDir = myTransform.forward;
		} else {
			targetDir = playerTransform.forward;
		}
	}

	void CalculateMoveDirection ()
	{
		// For non-attackers, when the direction from the player has a vertical component beyond
		// ±0.02, a 0.4 sideways component is added to forward, away from the player's side.
		// Otherwise targetDir keeps its previous value.
		Vector3 dirToMe = myTransform.position - playerTransform.position;
		dirToMe.Normalize ();
		
		Vector3 relativeDir = myTransform.InverseTransformDirection (myTransform.forward);
		if (dirToMe.y > 0.02f || dirToMe.y < -0.02f) {
			if (IsPlayerOnLeft ()) {
				targetDir = myTransform.TransformDirection (new Vector3 (0.4f, relativeDir.y, relativeDir.z));
			} else {
				targetDir = myTransform.TransformDirection (new Vector3 (-0.4f, relativeDir.y, relativeDir.z));
			}
		}
	}

	void DoPhysics ()
	{
		if (state == Constants.EnemyState.kEnemyRunning || state == Constants.EnemyState.kEnemyIdle) {
			if (state == Constants.EnemyState.kEnemyRunning) {
				if (canAttack) {
					// Attackers head straight toward the player on the horizontal plane.
					targetDir = Vector3.Normalize (playerTransform.position - myTransform.position);
					targetDir.y = 0.0f;
				} else {
					CalculateMoveDirection ();
				}

				myTransform.forward = Vector3.Slerp (myTransform.forward, targetDir,  Time.deltaTime * 2.0f);
				// Inside FixedUpdate, deltaTime is the fixed step, so speed 300 with a 0.02 step
				// gives 6 units/s.
				myRigidbody.velocity = myTransform.forward * speed * Time.deltaTime;

			}

			// After 0.5 s in the air, a running enemy's vertical speed is set to -10, and an idle
			// one's whole velocity becomes (0, -50, 0).
			if (inAirTime > 0.5f) {
				float newGravity = -10.0f;
				if (newGravity > 0)
					newGravity *= -1;

				Vector3 newVelocity = new Vector3 (myRigidbody.velocity.x, newGravity, myRigidbody.velocity.z);
				if (state != Constants.EnemyState.kEnemyRunning)
					newVelocity = new Vector3 (0, -50.0f, 0);

				myRigidbody.velocity = newVelocity;
			}
		}
	}

	void RotateOnSlope ()
	{
		RaycastHit hit;
		Ray moveRay = new Ray (collider.bounds.center, Vector3.down);

		// The ray reaches one full collider height below the centre. The enemy's up vector is
		// blended toward the ground normal while its own z angle is kept.
		if (Physics.Raycast (moveRay, out hit, collider.bounds.extents.y * 2) == true) {
			Quaternion mQuat = Quaternion.FromToRotation (myTransform.up, hit.normal) * myTransform.rotation;
			mQuat.eulerAngles = new Vector3 (mQuat.eulerAngles.x, mQuat.eulerAngles.y, myTransform.eulerAngles.z);
			myTransform.rotation = Quaternion.Lerp (myTransform.rotation, mQuat, Time.deltaTime * 4);
		}
	}

	void Die (bool shouldPlaySound)
	{
		// Hides the bar and pins the rigidbody. It plays the death clip if one exists; otherwise
		// it restarts the die effect by toggling it, makes the collider a trigger, and hides the
		// renderer after 0.25 s.
		energyBar.gameObject.SetActive (false);
		state = Constants.EnemyState.kEnemyDead;
		myRigidbody.velocity = Vector3.zero;
		myRigidbody.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ;

		if (shouldPlaySound) {
			if (deathSource) {
				deathSource.Play ();
			}
			StartCoroutine (playerTransform.GetComponent<KTPlayer> ().PlayKillSound ());
		}

		if (animation [deathAnimName] != null) {
			CancelInvoke ("ContinueIdleAnimation");
			animation.CrossFade (deathAnimName);

		} else if (dieEffect != null) {
			collider.isTrigger = true;
			if (dieEffect.activeSelf)
				dieEffect.SetActive (false);

			dieEffect.SetActive (true);
			StartCoroutine (TurnOffRenderer ());
		}
		// Replaces the type tag that Init assigned.
		gameObject.tag = "Untagged";
		StopLooking ();
		StopRigidbody ();
	}

	IEnumerator TurnOffRenderer ()
	{
		yield return new WaitForSeconds (0.25f);
		if(gameObject.GetComponentInChildren<Renderer> ())
			gameObject.GetComponentInChildren<Renderer> ().enabled = false;
	}

	void UpdateStats ()
	{
		// Runs only for a kill by damage; deaths from removal or a failed placement give no
		// reward.
		Controller.UpdateKills (typeNumber, 1);
		Controller.UpdateCurrency (rewardValue);
		GameController.SharedController ().UpdateData (rewardValue, type, extra);
	}

	#region animation_handling
	void PlayIdleAnimation ()
	{
		// Plays clip 0, then clip 1 after clip 0's length, then starts again. Each step checks for
		// Free or Idle, so any other state ends the loop at the next callback.
		if (state == Constants.EnemyState.kEnemyFree || state == Constants.EnemyState.kEnemyIdle) {
			animation.CrossFade (idleAnimName [0]);

			if (idleAnimName.Length > 1) {
				StopRigidbody ();
				CancelInvoke ("ContinueIdleAnimation");

				float animTime = animation [idleAnimName [0]].length;
				Invoke ("ContinueIdleAnimation", animTime);
			}
		}
	}

	void ContinueIdleAnimation ()
	{
		if (state == Constants.EnemyState.kEnemyFree || state == Constants.EnemyState.kEnemyIdle) {

			animation.CrossFade (idleAnimName [1]);
			float animTime = animation [idleAnimName [1]].length;
			Invoke ("RepeatIdleAnimation", animTime);
		}
	}

	void RepeatIdleAnimation ()
	{
		PlayIdleAnimation ();
	}
	#endregion
	void StopRigidbody ()
	{
		// Drag 10 brakes the rigidbody; drag 0 lets the set velocity carry it.
		myRigidbody.drag = 10.0f;
	}

	void MoveRigidbody ()
	{
		myRigidbody.drag = 0.0f;
	}

	IEnumerator StopBlood ()
	{
		yield return new WaitForSeconds (1.0f);
		bloodEffect.SetActive (false);
	}

	void OnDrawGizmos ()
	{
		Gizmos.color = Color.red;
		// Draws the downward-offset variant of the linecast used for large enemies.
		Gizmos.DrawLine (new Vector3 (collider.bounds.center.x, collider.bounds.center.y - collider.bounds.extents.y / 2, collider.bounds.center.z), lineCastEnd.position);
	}

	//touch
	public void Provoked ()
	{
		// Only an idle enemy reacts; Free, Dead and already-moving enemies are unchanged.
		if (state == Constants.EnemyState.kEnemyIdle) {
			CalculateInitialDirection ();
			MoveRigidbody ();
			state = Constants.EnemyState.kEnemyRunning;

			CancelInvoke ("ContinueIdleAnimation");
			animation.CrossFade (runningAnimName);
		}
	}

	public void Reset ()
	{
		shouldStopLooking = false;
		CancelInvoke ();

		// The player transform is cached only once. Init relies on myTransform and health set
		// here, so Reset must run before Init.
		if (GameController.SharedController ().player != null && playerTransform == null) {
			playerTransform = GameController.SharedController ().player.transform;
		}

		state = Constants.EnemyState.kEnemyFree;
		myTransform = transform;
		myRigidbody = rigidbody;

		PlayIdleAnimation ();
		health = maxHealth;
		inAirTime = 0.0f;
		isGrounded = false;
		collider.isTrigger = false;

		typeNumber = GameController.SharedController ().GetEnemyTypeNumber (type);
		animation [runningAnimName].speed = runAnimSpeed;

		myRigidbody.constraints = RigidbodyConstraints.FreezeRotation;

		float yValue = 0;

		if (isSmall) {
			yValue = ((collider.bounds.extents.y / 2) * smallColliderMultiplier);
		} else {
			yValue = -(collider.bounds.extents.y / 2);
		}

		if (gameObject.GetComponentInChildren<Renderer> () && gameObject.GetComponentInChildren<Renderer> ().enabled == false) {
			gameObject.GetComponentInChildren<Renderer> ().enabled = true;
		}

		lineCastEnd.position = new Vector3 (lineCastEnd.position.x, collider.bounds.center.y + yValue, lineCastEnd.position.z);

		gameObject.SetActive (false);
	}

	//spawning
	public void Init ()
	{
		shouldStopLooking = false;
		isSafe = true;
		// Snaps the enemy onto the terrain directly below. With no terrain hit there, it dies at
		// once without a reward.
		myTransform.eulerAngles = Vector3.zero;
		gameObject.tag = GameController.SharedController ().GetEnemyTag (type);
		state = Constants.EnemyState.kEnemyIdle;

		energyBar.gameObject.SetActive (true);
		energyBar.SetValueMax (maxHealth);
		energyBar.SetValueCurrent (health);

		EnergyBarToolkit.FilledRenderer3D renderer = energyBar.gameObject.GetComponent<EnergyBarToolkit.FilledRenderer3D> ();
		renderer.textureBarColor = Color.green;

		int checkTime = 2;
		if (canAttack) {
			checkTime = 2;
		}

		RaycastHit hit;
		if (Physics.Raycast (myTransform.position, Vector3.down, out hit)) {
			if (hit.transform.tag.Equals ("Terrain")) {
				myTransform.position = hit.point;
				
			} else {
				Die (false);
			}
		} else {
			Die (false);
		}
	
		isGrounded = true;
		StopRigidbody ();

		
		// First check after 2 s, then every 2 s until cancelled.
		InvokeRepeating ("CheckForRemoval", checkTime, checkTime);
	}

	public void BecomeSafe ()
	{
		// Only running or attacking enemies return to idle; other states are left as they are.
		if (state == Constants.EnemyState.kEnemyRunning || state == Constants.EnemyState.kEnemyAttacking) {
			isSafe = true;
			state = Constants.EnemyState.kEnemyIdle;
			PlayIdleAnimation ();
			StopLooking ();
		}
	}
	
	/* combat */
	public void ApplyDamage (int playerDamage)
	{
		if (state != Constants.EnemyState.kEnemyDead) {
			// A hit provokes a non-running enemy, which takes effect only when it is idle. The bar
			// turns red at 35 or less: with maxHealth 80, a 50-damage hit leaves 30 and turns it
			// red.
			if (state != Constants.EnemyState.kEnemyRunning) {
				Provoked ();
			}
			health -= playerDamage;
			energyBar.SetValueCurrent (health);
			if (health <= 0) {
				Die (true);
				UpdateStats ();
			} else if (health <= 35) {
				EnergyBarToolkit.FilledRenderer3D renderer = energyBar.gameObject.GetComponent<EnergyBarToolkit.FilledRenderer3D> ();
				if (renderer.textureBarColor != Color.red)
					renderer.textureBarColor = Color.red;
			}
		}
	}

	public void Remove ()
	{
		// Only dead enemies are reported and deactivated; calls in any other state do nothing.
		if (state == Constants.EnemyState.kEnemyDead) {
			GameController.SharedController ().ReduceEnemies (this);
			gameObject.SetActive (false);
		}
	}

	/* helper methods */
	public bool CanProvoke ()
	{
		if (state == Constants.EnemyState.kEnemyIdle) {
			return true;
		}

		return false;
	}

	public bool IsFree ()
	{
		if (state == Constants.EnemyState.kEnemyFree) {
			return true;
		}

		return false;
	}

	public bool IsSafe {
		get {
			return isSafe;
		} set {
			isSafe = value;
		}
	}

	public Constants.EnemyType Type {
		get {
			return type;
		}
	}
}
