/*
 * Drives a camera that trails a vehicle while the player is live and shakes after a crash. The
 * player state changes only through handlers that OnEnable subscribes to CarController events and
 * OnDisable removes. FixedUpdate reads that state on each physics step to choose between following
 * and shaking. Camera presets are parallel arrays of offsets and Euler rotations selected by
 * camIndex. GetNextCameraAngle advances the index, and a coroutine blends offset and rotation
 * toward the new preset while FixedUpdate keeps applying the blended offset.
 */
using UnityEngine;
using System.Collections;

public class CamersFollow : Persistent<CamersFollow> {
	public enum playerstates {playerLive, PlayerDead,PlayerIdle, PlayerCrashed};
	/// <summary>
	/// When not null, this is moved on each live follow step to a fixed offset from the camera.
	/// </summary>
	public static GameObject background;
	
	public playerstates currentState;
	
	[Tooltip("Pass value between 0 and 1")]
	public float cameraLerpTime = 0.1f;  
	
	[Tooltip("Define all camera positions and angles")]
	public Vector3[] OffectTypes;
	
	[Tooltip("Define all camera positions and angles")]
	public Vector3[] camRotations;

	[Tooltip("Define how tightly camera will follows the player")]
	public float followStrength = 15f;
	
	[Tooltip("Choose default camera. 0 means first camera")]
	public int camIndex;
	
	private bool justOnce;
	
	public static Transform playerVehicle;
	/// <summary>
	/// True while ChangeCamera is blending; a second call during a blend returns at once and leaves
	/// the current blend running.
	/// </summary>
	private bool changing;
	
	private float interpVelocity;
    //for position
	private Vector3 targetPos;
    /// <summary>
    /// True until the first live FixedUpdate, which places the camera at the vehicle's x plus the
    /// offset; later steps keep the camera's own x.
    /// </summary>
    private bool positionCamera = false;
    private Vector3 offset;    // the initial offset from the object
   
    private Quaternion originRotation;

    private Vector3 originPosition;
	
	public float shake_decay; // shake sharpness
	public float shake_intensity;//for defining the amount of shake
	/// <summary>
	/// Scales the forward push applied on each shake step.
	/// </summary>
	private float speed = 0.2f; //for Camera shake 
	
	
	void Start()
	{
		speed = 0.2f;
		//Initialize position
		positionCamera = true;
		
		playerVehicle = transform;
		
		//Set Up Camera offset and rotations		
		offset = OffectTypes[camIndex];
		transform.rotation = Quaternion.Euler(camRotations[camIndex]);
		
		//Scenery Culling Mask
		GetComponent<Camera>().cullingMask = ~(1 << 5);   //Every layer except layer 5
		
	}
	
	void OnEnable()
	{
		CarController.onPlayerDeadListener += GameOver;
		CarController.onPlayerLiveListener += StartOver;
		CarController.onPlayerIdleListener += GameIdle;
		CarController.onPlayerCrashedListener += Crashed;
	}
	void OnDisable()
	{
		
		CarController.onPlayerDeadListener -= GameOver;
		CarController.onPlayerLiveListener -= StartOver;
		CarController.onPlayerIdleListener -= GameIdle;
		CarController.onPlayerCrashedListener -= Crashed;
	}
	
	public void Crashed() {
		currentState = playerstates.PlayerCrashed;
	}
	
	public void StartOver() {
		
		// Arms the shake that runs after a crash: with intensity 10 and decay 0.5, it lasts 20
		// physics steps before intensity reaches zero.
		shake_intensity = 10f;
		shake_decay = 0.5f;
		currentState = playerstates.playerLive;
		transform.rotation = Quaternion.Euler(camRotations[camIndex]);
		
		
	}
	
	public void GameIdle() {
		currentState = playerstates.PlayerIdle;

	}
	
	public void GameOver() {
		currentState = playerstates.PlayerDead;
		
		
	}
	
	public void GetNextCameraAngle()
	{
		// Wraps around the presets, so with three offsets index 2 goes back to 0.
		camIndex++;
		if(camIndex > OffectTypes.Length-1)
			camIndex = 0;
		
		StartCoroutine( ChangeCamera(OffectTypes[camIndex],camRotations[camIndex],0.5f) );
	}
	
	
	/// <summary>
	/// Blends over t seconds; with t 0.5, a frame that starts 0.25 s in uses progress 0.5. Because
	/// each frame lerps from the already-moved offset and rotation, the approach is faster than
	/// linear.
	/// </summary>
	IEnumerator ChangeCamera(Vector3 newOffset, Vector3 newRotation, float t)
	{
		if(changing)
		{
			print("Changing already");
			yield break;
		}
		changing = true;
		
		float _time = 0;
		float changingProgress = 0;
		 while(changing)
		 {
			changingProgress = _time / t;
			
			if(changingProgress > 1)
			{
				offset = newOffset;
				changing = false;
				yield break;
			}
			
			Vector3 currentPos = Vector3.Lerp(offset,newOffset, changingProgress);
			// Euler angles are lerped component by component, so a blend across the 0/360 boundary
			// turns the long way round.
			Vector3 currentRot = Vector3.Lerp(transform.rotation.eulerAngles,newRotation, changingProgress);
			
			
			transform.rotation = Quaternion.Euler(currentRot);
			offset = currentPos;
			
			yield return null;
			// Elapsed time is added after the yield, so the first frame uses progress 0. The blend
			// ends on the first frame where elapsed time exceeds t.
			_time += Time.deltaTime;
		 }
		
		offset = newOffset;
		changing = false;
		yield break;
		
	}


    private void FixedUpdate()
    {
		
       if(playerVehicle != null&&currentState == playerstates.playerLive)
        {
			if(positionCamera)
			{
				positionCamera = false;
				// x is taken from the vehicle only on this first step; the else branch keeps the
				// camera's x, so the camera tracks the vehicle only in z and holds a fixed height.
				transform.position = new Vector3(playerVehicle.position.x + offset.x, offset.y, playerVehicle.position.z + offset.z);
				
			}else
			{
				transform.position = new Vector3(transform.position.x, offset.y, playerVehicle.position.z + offset.z);
			}
            //Position
            Vector3 posNoZ = transform.position;

            Vector3 diff = playerVehicle.transform.position - posNoZ;

            // The step grows with distance: with distance 2, followStrength 15 and deltaTime 0.02,
            // targetPos moves 0.6 units toward the vehicle.
            interpVelocity = diff.magnitude * followStrength;
            targetPos = transform.position + (diff.normalized * interpVelocity * Time.deltaTime);

            //Lerp Camera Position
            transform.position = Vector3.Lerp(transform.position, targetPos + offset, cameraLerpTime);
            originPosition = transform.position;
			
			//Position based image repeat
			if(background != null)
			{
				background.transform.position = transform.position + new Vector3(0,32,50);
			}
		}
		else if(shake_intensity > 0 &&currentState == playerstates.PlayerCrashed)
        
		{
                // Each step adds a random roll within plus or minus the intensity, moves forward,
                // and lowers the intensity until it is no longer above zero.
                transform.Rotate(new Vector3(originRotation.x , originRotation.y, Random.Range(-shake_intensity , shake_intensity)));
                transform.Translate(Vector3.forward * shake_intensity / 10 * speed );
                shake_intensity -= shake_decay;

                
        }
    
	}
	
	
}
