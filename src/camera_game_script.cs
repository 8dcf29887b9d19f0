/*
 * Drives a follow-camera rig from the player's animation state. checkInstance lazily finds the
 * Player, its current CharactorAction and animator, and the rig's camera, Animation and first
 * child. CameraUpdate runs from Start and from each Update. It maps the animator's base-layer
 * state to an index in cameraPreset and loads that preset's offset, smoothing and FOV into the
 * position, smoothVec and FOV fields. FixedUpdate moves the rig toward the player and, unless the
 * preset is an animatic, eases the child camera toward those fields while aiming it at
 * focusTarget. A set externalControl delegate replaces all of that movement.
 */
using UnityEngine;
using System;

public class camera_game_script : MonoBehaviour {
	[System.NonSerialized]
	public GameObject focusTarget;
	public bool isBossBattle;
	[HideInInspector]
	public Player player;
	[HideInInspector]
	public CharactorAction parentPlayer;
	/// <summary>
	/// True until the first Update that finds an animator; while true, checkInstance snaps the rig
	/// onto the player.
	/// </summary>
	bool innitGame = true;
	public float sideRange = 1f;
	public float followVec;
	public float cameraLookVec = 1f;

	public bool modify;
	[Serializable]
	public class CameraEntry {
		public string Name;
		public string StateName;
		public bool Animatic;
		public AnimationClip animClip;
		public float FOV;
		public Vector3 OffsetPosition;
		public float smoothVector;

		public CameraEntry() {
		}
	}
	
	public CameraEntry [] cameraPreset;
	
	[System.NonSerialized]
	public Camera myCam; //Main Camera
	[System.NonSerialized]
	public GameObject myCamTrans; //Agent maincamera
	[System.NonSerialized]
	public Animation camAnim;

	[System.NonSerialized]
	public Vector3 position;
	[System.NonSerialized]
	public Vector3 rotation;
	[System.NonSerialized]
	public float FOV;
	[System.NonSerialized]
	public float currentSmooth;
	[System.NonSerialized]
	public float smoothVec;
	
	/// <summary>
	/// Index into cameraPreset; CameraLocoState and CameraUpdate read indices 1 and 3 directly, so
	/// the array needs at least four entries.
	/// </summary>
	public int cam_state = 0;
	public int cam_previous_state = 0;

	Animator plyAnim;
	AnimatorStateInfo currentBaseState;
	/// <summary>
	/// Short-name hash of the last seen base-layer state; 0 makes the first CameraUpdate treat the
	/// state as new.
	/// </summary>
	int previousBaseState = 0;

	public GameObject[] screen_Particle;

	//Direct access
	public bool isDemoMode;
	/// <summary>
	/// When set, FixedUpdate calls this instead of its own follow and framing code.
	/// </summary>
	public delegate void ExternalControl(camera_game_script controller);
	public ExternalControl externalControl;

	// Use this for initialization
	void Start () {

		checkInstance();
		if(parentPlayer) {
			if(cameraPreset != null){
				// Applies the starting preset; the values below then go straight to the camera
				// without smoothing.
				CameraUpdate(); // As Cam Update is CameraState base, it will update it immediately.
			}
			myCamTrans.transform.localPosition = position;
			myCamTrans.transform.localRotation = Quaternion.Euler(rotation);
			myCam.fieldOfView = FOV;
		}
		previousBaseState = 0;
	}

	void checkInstance() {
		if(player == null) {
			player = FindObjectOfType<Player>();
		}

		if(player != null) {
			parentPlayer = player.currentPlayerAction;
			if(parentPlayer != null && innitGame) {
				//Reset camera angle when player is changed
				transform.position = parentPlayer.transform.position;
				transform.rotation = parentPlayer.transform.rotation;
			}

			if(parentPlayer != null) {
				plyAnim = parentPlayer.animator;
			}
		}

		if(myCam == null) {
			myCam = GetComponentInChildren<Camera>();
		}

		if(camAnim == null) {
			camAnim = GetComponentInChildren<Animation>();
		}
		
		if(myCamTrans == null) {
			myCamTrans = transform.gameObject.transform.GetChild(0).gameObject;
		}
	}


	// Update is called once per frame
	void Update(){

		checkInstance();
		if(innitGame && plyAnim != null){
			innitGame = false;
		}

		CameraUpdate();
	}

	void FixedUpdate() {

		checkInstance();
		if(parentPlayer == null) {
			return;
		}

		if(externalControl != null) {
			externalControl(this);
		} else {
						
			Vector3 followTarget = parentPlayer.transform.parent.transform.position - (parentPlayer.transform.parent.transform.position - parentPlayer.transform.position) * sideRange;
			followTarget.y = parentPlayer.transform.position.y;


			followTarget = parentPlayer.transform.parent.transform.position;
			followTarget.y = parentPlayer.transform.position.y;

			// The target is the parent's position at the player's height, shifted along the
			// player's facing by half its local x; e.g. a local x of 2 gives a 1-unit sideways
			// shift.
			followTarget = followTarget + ( parentPlayer.transform.rotation *
			                                new Vector3(parentPlayer.transform.localPosition.x/2, 0, 0));

			// followVec is a fixed fraction per step, so 0.5 halves the remaining gap each physics
			// step and 0 never moves the rig.
			transform.position = Vector3.Slerp(transform.position, followTarget, followVec);
			transform.rotation = parentPlayer.transform.rotation;


			if( cameraPreset[cam_state].Animatic == false ) {
				// Inside FixedUpdate deltaTime is the fixed step, so at 0.02 s the factor is 0.4
				// and a smoothVec of 0.1 closes 4% of the gap each step.
				float deltaTime = Time.deltaTime * 20;

				if(isBossBattle) {
					// Boss framing forces the offset height to 1.5 and turns the whole rig toward
					// focusTarget, which this class never assigns and which must be set for either
					// branch.
					position.y = 1.5f;
					Vector3 _direction_Boss = (focusTarget.transform.position - myCamTrans.transform.position);
					Quaternion _rotation_Boss = Quaternion.LookRotation(_direction_Boss);
					transform.rotation = _rotation_Boss;
					myCamTrans.transform.localPosition = Vector3.Lerp(myCamTrans.transform.localPosition, position, smoothVec * deltaTime);
					myCamTrans.transform.rotation = Quaternion.Lerp (myCamTrans.transform.rotation, _rotation_Boss, cameraLookVec * deltaTime);
					myCam.fieldOfView = Mathf.Lerp(myCam.fieldOfView, FOV, smoothVec * deltaTime);
				} else {
					Vector3 _direction = (focusTarget.transform.position - myCamTrans.transform.position);
					Quaternion _rotation = Quaternion.LookRotation(_direction);
					
					myCamTrans.transform.localPosition = Vector3.Slerp(myCamTrans.transform.localPosition, position, smoothVec * deltaTime);
					myCamTrans.transform.rotation = Quaternion.Slerp (myCamTrans.transform.rotation, _rotation, cameraLookVec * deltaTime);
					myCam.fieldOfView = Mathf.Lerp(myCam.fieldOfView, FOV, smoothVec * deltaTime);
				}
				
			}		
		}		
		
	}	

	void CameraUpdate(){

		if(isDemoMode) {
			return;
		}

		if(plyAnim == null) {
			return;
		}

		// Cleared when the locomotion state owns the offset, so a preset change does not overwrite
		// the values CameraLocoState blends.
		bool noOffsetReset=true;

		currentBaseState = plyAnim.GetCurrentAnimatorStateInfo(0);

		if(currentBaseState.shortNameHash == Animator.StringToHash(cameraPreset[1].StateName)){
			CameraLocoState();
			noOffsetReset=false;
		}

		if(currentBaseState.shortNameHash != previousBaseState){

			if(!modify && parentPlayer != null && plyAnim != null) {
				for(int cam_index = 0; cam_index < cameraPreset.Length; cam_index++){
					// There is no break, so when several presets share a state name the last one
					// wins.
					if(currentBaseState.shortNameHash == Animator.StringToHash(cameraPreset[cam_index].StateName)){
						cam_state = cam_index;
					}
				}
			}
			previousBaseState = currentBaseState.shortNameHash;
			
		}
		
		if(cam_state != cam_previous_state){
			cam_previous_state = cam_state;
			if(cameraPreset[cam_state].Animatic &&  !camAnim.isPlaying){
				PlayAnimation(cameraPreset[cam_state].animClip);
			}
			else{
				camAnim.Stop();
				if(noOffsetReset){
					position = cameraPreset[cam_state].OffsetPosition;
					smoothVec = cameraPreset[cam_state].smoothVector;
					FOV = cameraPreset[cam_state].FOV;
				}
			}
		}
	}
	
	/// <summary>
	/// Maps Forward_float to states 1 to 3 and blends offset and FOV between presets 1 and 3; e.g.
	/// 0.6 gives state 2 and a point 60% of the way from preset 1 to preset 3. Values in the gaps
	/// 0.54 to 0.55 and 0.64 to 0.65 keep the current state.
	/// </summary>
	void CameraLocoState (){
		float FL = parentPlayer.Forward_float;		
		if(FL < 0.54f ){
			if(cam_state != 1){
				cam_state = 1;

				particle_emission par = screen_Particle[0].GetComponentInChildren<particle_emission>();
				if(par != null) {
					par.emit = false;
				}
			}
		}
		else if(FL > 0.55f && FL < 0.64f ){
			if(cam_state != 2){
				cam_state = 2;

				particle_emission par = screen_Particle[0].GetComponentInChildren<particle_emission>();
				if(par != null) {
					par.emit = false;
				}
			}
		}
		else if(FL > 0.65f ){
			if(cam_state != 3){
				cam_state = 3;

				particle_emission par = screen_Particle[0].GetComponentInChildren<particle_emission>();
				if(par != null) {
					par.emit = true;
				}
			}
		}
		
		smoothVec = 0.1f;
		position = Vector3.Lerp(cameraPreset[1].OffsetPosition, cameraPreset[3].OffsetPosition, FL);
		FOV = Mathf.Lerp(cameraPreset[1].FOV, cameraPreset[3].FOV, FL);
	}
	
	public void PlayAnimation(AnimationClip animClip){
		camAnim.AddClip(animClip, "camAnim");
		camAnim.Play("camAnim");
	}

	public void StopAnimation(){
		camAnim.Stop();
	}
}
