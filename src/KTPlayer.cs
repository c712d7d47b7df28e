/*
 * Controls the player's reaction to nearby enemies, and its sounds. Each frame Update scans an
 * overlap sphere to provoke enemies, then turns toward the one enemy that claimed the player
 * through MakeLookAt, until that enemy calls StopLookAt. The state field gates this: after Die,
 * the scans and the turning stop and CanTakeDamage returns false. Start creates the two
 * AudioSources that the hit and kill sounds share.
 */
using UnityEngine;
using System.Collections;

public class KTPlayer : MonoBehaviour {

	//max x
	public float xUpLimit; 
	
	//min x
	public float xDownLimit; 
	
	//max z
	public float zUpLimit; 
	
	//min z
	public float zDownLimit;

	/// <summary>
	/// Radius of the sphere CheckForEnemies tests around the collider's bounds center.
	/// </summary>
	public float sphereRadius;

	public LayerMask terrainLayer;

	public LayerMask enemyLayer;

	public AudioClip[] beginSounds;
	public AudioClip[] hitSounds;
	public AudioClip[] killSounds;
	
	
	// cached reference to our transform
	private Transform myTransform;
	
	private float minYPos = 18.5f;
	
	// how much damage we inflict on other things
	private int damageValue;
	
		

	
	/// <summary>
	/// True between entering and leaving a trigger tagged Water.
	/// </summary>
	private bool isOnWater;
		
	/// <summary>
	/// The one enemy the player turns toward; only MakeLookAt sets it, and only StopLookAt from
	/// that same enemy clears it.
	/// </summary>
	private KTEnemy rotationTargetEnemy;

	private AudioSource killSource;
	private AudioSource hitSource;

	private Constants.PlayerState state;


	void Start(){
		state = Constants.PlayerState.kPlayerIdle;
		myTransform = transform;
		damageValue = Controller.GetStrength();
		rotationTargetEnemy = null;
		isOnWater = false;

		// killSounds and hitSounds each need at least one clip, or indexing [0] throws here.
		killSource = GetAudioSource(killSounds[0], 1f, false);
		hitSource = GetAudioSource(hitSounds[0],1f, false);
	}
	
	void OnDestroy ()
	{
	
	}
	
	void Update (){
		CheckForEnemies();
		Look();
	}
	
	void OnTriggerEnter(Collider other){
		if(other.gameObject.CompareTag("Water")){
			isOnWater = true;
		}
	}
	
	void OnTriggerExit(Collider other){
		if(other.gameObject.CompareTag("Water")){
			isOnWater = false;
		}
	}



	// stops the player from going outside the limits defined in the Inspector
	void CheckLimits(){
		if (myTransform.position.x > xUpLimit){
			myTransform.position = new Vector3(xUpLimit, myTransform.position.y, myTransform.position.z);
		}
		else if (myTransform.position.x < xDownLimit){
			myTransform.position = new Vector3(xDownLimit, myTransform.position.y, myTransform.position.z);
		}
			
		if (myTransform.position.z > zUpLimit){
			myTransform.position = new Vector3(myTransform.position.x, myTransform.position.y, zUpLimit);
		}
		else if (myTransform.position.z < zDownLimit){
			myTransform.position = new Vector3(myTransform.position.x, myTransform.position.y, zDownLimit);
		}
	}
	
	/// <summary>
	/// Skipped once dead. Enemy-layer colliders inside the sphere that carry a KTEnemy and are not
	/// kExtraMate are marked unsafe, and are provoked first when CanProvoke allows.
	/// </summary>
	private void CheckForEnemies(){
		if(state != Constants.PlayerState.kPlayerDead){
			Collider[] hitColliders = Physics.OverlapSphere(collider.bounds.center, sphereRadius, enemyLayer.value);
			for(int i = 0; i < hitColliders.Length; i++) {
				if(hitColliders[i].gameObject.GetComponent<KTEnemy>()){
					KTEnemy enemy = hitColliders[i].gameObject.GetComponent<KTEnemy>();
					if (enemy.extra != Constants.ExtraType.kExtraMate) {
						if (enemy.CanProvoke()) {
							enemy.Provoked();
						}
						enemy.IsSafe = false;
					}
				} 
			}
		}
	}

	private void Look(){
		if (state == Constants.PlayerState.kPlayerIdle && rotationTargetEnemy != null) {
			Quaternion rotation = Quaternion.LookRotation(rotationTargetEnemy.transform.position - myTransform.position);
			// Only the yaw comes from the look rotation; pitch and roll keep their current values,
			// so the player never tilts toward an enemy.
			rotation.eulerAngles = new Vector3(myTransform.eulerAngles.x, rotation.eulerAngles.y, myTransform.eulerAngles.z);
			// A factor of deltaTime*5 covers about 0.08 of the remaining angle per frame at 60
			// fps, so the turn eases in rather than snapping.
			myTransform.rotation = Quaternion.Slerp(myTransform.rotation, rotation, Time.deltaTime*5);
		}
	}
	
	private AudioSource GetAudioSource(AudioClip clip, float volume, bool loop = false){
		AudioSource source = gameObject.AddComponent<AudioSource>();
		source.clip = clip;
		source.playOnAwake = false;
		source.loop = loop;
		source.rolloffMode = AudioRolloffMode.Linear;
		source.volume = volume;
		return source;
	}

	public void Die(){
		if (state != Constants.PlayerState.kPlayerDead) {
			state = Constants.PlayerState.kPlayerDead;
		}
	}

	/// <summary>
	/// First come wins: returns true only when the slot is empty, and both the current holder and
	/// any other enemy get false.
	/// </summary>
	public bool MakeLookAt(KTEnemy enemy){
		if (rotationTargetEnemy == null) {
			rotationTargetEnemy = enemy;
			return true;
		}
		else if(rotationTargetEnemy != enemy){
			return false;
		}
		else{
			return false;
		}
	}

	public void StopLookAt(KTEnemy enemy){
		if (rotationTargetEnemy != null && rotationTargetEnemy == enemy) {
			rotationTargetEnemy = null;
		}
	}
	
	#region Getters and Setters
	public Constants.PlayerState State{
		get{
			return state;
		}
	}
	#endregion

	public bool CanTakeDamage(){
		if(state == Constants.PlayerState.kPlayerDead){
			return false;
		}
		else{
			return true;
		}
	}

	public void TakeDamage(){
		// Plays only when idle and hitSource reports it is not playing, so rapid hits don't layer
		// sounds.
		if(state == Constants.PlayerState.kPlayerIdle && !hitSource.isPlaying){
			hitSource.PlayOneShot(hitSounds[Controller.GetHitSoundValue()]);
		}
	}

	public IEnumerator PlayStartingSound(){
		yield return new WaitForSeconds(0.5f);
		AudioSource source = GetAudioSource(beginSounds[Controller.GetBeginSoundValue()], 1f, false);
		source.Play();
		// The temporary source is removed once the clip has had time to finish.
		Destroy(source, source.clip.length);
	}

	public IEnumerator PlayKillSound()
	{
		yield return new WaitForSeconds (1f);
		killSource.PlayOneShot (killSounds[Controller.GetKillSoundValue()]);
	}

}
