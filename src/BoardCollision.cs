/*
 * Tracks how the skateboard deck touches the world and passes that on to the player's current
 * state. Unity collision callbacks sort contacts by layer: layer 9 is reported as ground contact
 * and layer 16 as grind contact. A grind ends only after contact has been gone for 0.15 s, which
 * Update counts. Child trigger objects report which part of the deck is grinding through
 * TriggerEntered and TriggerExited. CurrentGrindPoint reduces those flags to one grind point. The
 * stored surface normal is kept pointing upward.
 */
using UnityEngine;

public class BoardCollision : MonoBehaviour {
	public JumpSystem jumpSystem;
	public Transform[] grindPointTransforms;
	
	public GameObject grindTriggers;
	
	/// <summary>
	/// Mask for the linecast in OnCollisionStay, so that only layer 9 colliders are hit.
	/// </summary>
	private static int layerMask = 1 << 9;
	
	public Vector3 _surfaceNormal;
	public DeckSounds _deckSounds;
	
	public bool grinding;
	
	public float grindExitTimer;
	public bool grindExitTimerOn;
	
	public bool GrindingNoseAxle;
	public bool GrindingTailAxle;
	public bool GrindingNose;
	public bool GrindingTail;
	public bool GrindingBoard;
	
	private static RaycastHit hit;
	
	public bool touchingEnv;
	
	/// <summary>
	/// Writes go through SurfaceNormalReason, so the stored normal never points downward.
	/// </summary>
	public Vector3 surfaceNormal
	{
		get
		{
			return _surfaceNormal;
		}
		set
		{
			_surfaceNormal = value;
			SurfaceNormalReason();
		}
	}
	public void ResetState(){
		GrindingNoseAxle = false;
		GrindingTailAxle = false;
		GrindingNose = false;
		GrindingTail = false;
		GrindingBoard = false;
	}
	/// <summary>
	/// The tags are matched one by one rather than with else-if, but a single object has only one
	/// tag, so at most one flag changes per call.
	/// </summary>
	public void TriggerEntered(GameObject col){
		if(col.gameObject.tag=="GrindingFrontAxle"){
			GrindingNoseAxle = true;
		}
		if(col.gameObject.tag=="GrindingRearAxle"){
			GrindingTailAxle = true;
		}
		if(col.gameObject.tag=="GrindingNose"){
			GrindingNose = true;
		}
		if(col.gameObject.tag=="GrindingTail"){
			GrindingTail = true;
		}
		if(col.gameObject.tag=="GrindingBoard"){
			GrindingBoard = true;
		}
	}
	public void TriggerExited(GameObject col){
		if(col.gameObject.tag=="GrindingFrontAxle"){
			GrindingNoseAxle = false;
		}
		if(col.gameObject.tag=="GrindingRearAxle"){
			GrindingTailAxle = false;
		}
		if(col.gameObject.tag=="GrindingNose"){
			GrindingNose = false;
		}
		if(col.gameObject.tag=="GrindingTail"){
			GrindingTail = false;
		}
		if(col.gameObject.tag=="GrindingBoard"){
			GrindingBoard = false;
		}
	}
	
	/// <summary>
	/// Later checks override earlier ones, so the order sets the priority. With GrindingNose and
	/// GrindingBoard both set, the result is middle. With GrindingNoseAxle and GrindingNose both
	/// set, it is noseAxle. With both axles set, it is none, and the fallback below runs.
	/// </summary>
	public GrindBoardPoint CurrentGrindPoint(){
		GrindBoardPoint result = GrindBoardPoint.none;
		
		
		if(GrindingNoseAxle){
			result = GrindBoardPoint.noseAxle;
		}
		if(GrindingTailAxle){
			result = GrindBoardPoint.tailAxle;
		}
		
		if(GrindingNose){
			result = GrindBoardPoint.noseKick;
		}
		if(GrindingTail){
			result = GrindBoardPoint.tailKick;
		}
		
		if(GrindingBoard){
			result = GrindBoardPoint.middle;
		}
		
		if(GrindingNoseAxle && GrindingNose){
			result = GrindBoardPoint.noseAxle;
		}
		if(GrindingTailAxle && GrindingTail){
			result = GrindBoardPoint.tailAxle;
		}
		
		if(GrindingNoseAxle && GrindingBoard){
			result = GrindBoardPoint.noseAxle;
		}
		if(GrindingTailAxle && GrindingBoard){
			result = GrindBoardPoint.tailAxle;
		}
		
		if(GrindingTailAxle && GrindingNoseAxle){
			result = GrindBoardPoint.none;
		}
		
		// With no usable trigger, the nearest of the four grind point transforms to the spline is
		// picked. grindPointTransforms needs at least four entries, ordered nose kick, nose axle,
		// tail axle, tail kick. An index outside 0 to 3 leaves the result none.
		if(result == GrindBoardPoint.none){
			Vector3 splinePointClosestTo;
			
			if(jumpSystem.lastJumpEvent == null){
				Debug.LogError ("CurrentGrindPoint() No last jump event!");
				splinePointClosestTo = transform.position;
			}else{
				splinePointClosestTo = jumpSystem.lastJumpEvent.splinePointClosestTo(transform.position);
			}
			
			int grindIndex;
			
			
			//find the closest grindBoardPoint if there's no trigger for it.
			
			System.Collections.Generic.List<Vector3> gPointTrans = new System.Collections.Generic.List<Vector3>();
				
			gPointTrans.Add(grindPointTransforms[0].position);
			gPointTrans.Add(grindPointTransforms[1].position);
			gPointTrans.Add(grindPointTransforms[2].position);
			gPointTrans.Add(grindPointTransforms[3].position);
			
			grindIndex = Mathd.ClosestVector3PlaceFromList(splinePointClosestTo,gPointTrans);
			
			Debug.Log("no grind point. fix:"+grindIndex);
			switch(grindIndex){
			case 0:
				result = GrindBoardPoint.noseKick;
				break;
			case 1:
				result = GrindBoardPoint.noseAxle;
				break;
			case 2:
				result = GrindBoardPoint.tailAxle;
				break;
			case 3:
				result = GrindBoardPoint.tailKick;
				break;
			}
			
		}
		
		
		
		return result;
	}
	
	/// <summary>
	/// Forces the normal into the upper half-space, for example (0,-1,0) becomes (0,1,0).
	/// </summary>
	public void SurfaceNormalReason(){
		//when your board is flipped over, the surface normals are reversed (down instead of up)
		
		if(_surfaceNormal.y < 0){
			_surfaceNormal = -_surfaceNormal;
		}
	}
	
	private void GrindSoundsOff(float exitForce){
		_deckSounds.StopGrind(1f);
	}
	
	public void SetOnGround(){
	}
	
	/// <summary>
	/// An angle over 100 degrees between the deck's up and the surface normal means the board has
	/// landed upside down. The player is stacked and grounded, and true tells callers to skip their
	/// usual enter handling.
	/// </summary>
	bool DoStackAngleTest(){
		if(Vector3.Angle(transform.up,surfaceNormal)>100){
			PlayerController.Instance.CurrentState.OnStack();
			PlayerController.Instance.SetOnGround();
			return true;
		}
		return false;
	}
	/// <summary>
	/// Sounds play only while stacked. The relative speed is scaled, so 10 becomes 1.15. A deck hit
	/// is silent when a shoe collider is part of the contact.
	/// </summary>
	void CheckForCollisionSound(ContactPoint contactPoint,float relativeVel){

		relativeVel *= 0.115f;
		if(PlayerController.Instance.IsStacked){
			if(contactPoint.thisCollider.tag == "boardmodel" ||
			   contactPoint.otherCollider.tag == "boardmodel"){
					if(contactPoint.thisCollider.tag=="leftShoe" ||
				   contactPoint.otherCollider.tag=="leftShoe" ||
					contactPoint.thisCollider.tag=="rightShoe" ||
					   contactPoint.otherCollider.tag=="rightShoe"){
					}else{
						DeckSounds.Instance.DoBoardImpactGround(relativeVel);
					}
			}
			if(contactPoint.thisCollider.tag=="wheel" ||
				contactPoint.otherCollider.tag=="wheel"
				){
				DeckSounds.Instance.DoWheelImpactGround(relativeVel);
				DeckSounds.Instance.StopBearingSounds();
			}
		}
	}
	
	/// <summary>
	/// col is null when OnCollisionStay re-enters after touchingEnv was cleared. In that case only
	/// the ground path runs.
	/// </summary>
	void OnCollisionEnter(Collision col){
		
	    touchingEnv = true;
		
		if(col==null){
			if(DoStackAngleTest()){return;}
			PlayerController.Instance.CurrentState.OnGroundCollisionEnter();
			return;
		}
		
		if(col.gameObject.layer == 9){
			if(DoStackAngleTest()){return;}
			PlayerController.Instance.CurrentState.OnGroundCollisionEnter();
		}
		if(col.gameObject.layer == 16){
			// The grind triggers are switched on before the stack test, so they stay on even if
			// the test returns early.
			grindTriggers.SetActive(true);
			
			if(DoStackAngleTest()){return;}
			
			// A new grind contact cancels any pending grind exit.
			grindExitTimerOn = false;grindExitTimer = 0;
			PlayerController.Instance.CurrentState.OnGrindCollisionEnter(col);
		}
		
		foreach(ContactPoint contactPoint in col.contacts){
			CheckForCollisionSound(contactPoint,col.relativeVelocity.magnitude);
		}
		
	}
	/// <summary>
	/// The ground normal comes from a linecast from 0.5 above the board to 1 below it, not from the
	/// contact points.
	/// </summary>
	void OnCollisionStay(Collision col){
		if(col.gameObject.layer == 9){
			if(Physics.Linecast(transform.position + Vector3.up * 0.5f,transform.position + Vector3.down, out hit,layerMask)){
				surfaceNormal = hit.normal;
			}
			
		}else if(col.gameObject.layer == 16){
			DeckSounds.Instance.SetGrindingVolFromBoardSpeed();
			
		}
		
		// touchingEnv is cleared on any exit, even while another collider is still touching. This
		// replays the enter logic for contacts that are still present.
		if(!touchingEnv){
			OnCollisionEnter(null);
		}
	}
	void OnCollisionExit(Collision col){
		touchingEnv = false;
		
		if(col.gameObject.layer == 9){
			PlayerController.Instance.CurrentState.OnGroundCollisionExit();
		}
		if(col.gameObject.layer == 16){
			// The grind does not end here. Update ends it if no grind contact returns within 0.15
			// s.
			grindExitTimerOn = true;grindExitTimer = 0;
		}
	}
	
	void Update(){
		if(grindExitTimerOn){
			grindExitTimer += Time.deltaTime;
		}
		
		if(grindExitTimerOn && grindExitTimer >= .15f){
			PlayerController.Instance.CurrentState.OnGrindCollisionExit();
			grindTriggers.SetActive(false);
			GrindSoundsOff(1.0f);
			grindExitTimerOn = false;grindExitTimer = 0;
		}
	}
	
	/// <summary>
	/// Projects horizontal velocity onto the target's up direction. For example, speed 5 and a dot
	/// product of 0.6 give velocity 3 along target.up.
	/// </summary>
	void AignVelToGrindObject(Transform target){
		Vector2 boardVel = new Vector2(rigidbody.velocity.x,rigidbody.velocity.z);
		
		
		Vector2 grindObjectDirection = new Vector2(target.up.x,target.up.z);
		
		float dot =
			Vector2.Dot(boardVel.normalized,grindObjectDirection.normalized);
		
		float boardSpeed = boardVel.magnitude;
		
		float desiredSpeed = boardSpeed * dot;
		
		Vector3 targetVel = desiredSpeed * target.up;
		
		rigidbody.velocity = targetVel;
	}
	
	void Awake(){
		// Set through the property so that the normalizing setter runs.
		surfaceNormal = Vector3.up;
		_deckSounds = GetComponentInChildren<DeckSounds>();
	}

}
