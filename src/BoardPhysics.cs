/*
 * Moves the skateboard in one of two modes chosen by usePhysx. Mode 1 lets the Rigidbody drive
 * motion. Mode 0 (isInAir) integrates a stored angular velocity in degrees per second into a
 * buffered rotation every FixedUpdate. It also accumulates flip, spin and invert angle totals that
 * fire trick events and feed trick scoring. Velocity and AngularVelocity hide which mode is
 * active. LateUpdate records a snapshot of the last frame, which is restored when returning to
 * mode 1.
 */
using UnityEngine;

public class BoardPhysics : MonoBehaviour {
	
	public float testForceMult;
	
	public Transform COM;
	public Transform rearTrucks;
	public Transform frontTrucks;
	
	public Vector3 initialTrickAngVel;
	
	public BoardScript boardScript;
	
	private bool _kickflipRotEventFired;
	private bool _shuvitSpinEventFired;
	private bool _shuvit360SpinEventFired;
	
	[SerializeField] private int _usePhysx = 1;
	/// <summary>
	/// True only in the buffered-rotation mode, usePhysx 0.
	/// </summary>
	public bool isInAir{ get{ return usePhysx==0;} }
	
	public int usePhysx{
		get{return _usePhysx;}
		set{
			_usePhysx = value;
		}
	}
	
	/// <summary>
	/// Degrees per second on local axes: x is invert, y is spin, z is flip.
	/// </summary>
	public Vector3 _angularVelocity;
	
	private Vector3 _velocity;
	
	
	
	public float _totalFlipDelta;
	public float __totalSpinDelta;
	public float _totalInvertDelta;
	
	float _totalSpinDelta{get{return __totalSpinDelta;}
		set{
			__totalSpinDelta = value;
		}}
	
	private float _flipFrameDelta;
	private float _spinFrameDelta;
	private float _invertFrameDelta;
	
	
	private Vector3 _lastPosition;
	private Vector3 _lastVel;
	private Vector3 _lastAngVel;
	private Quaternion _lastQuat;
	
	
	
	public Vector3 Velocity{
		get{
			// In mode 0 with doubleMoveRigid, horizontal motion lives in _velocity while the
			// Rigidbody keeps its vertical speed. The reported y is the sum of the two.
			if(usePhysx==1 || !PlayerController.Instance.doubleMoveRigid){
				return rigidbody.velocity;
			}
			return new Vector3(_velocity.x,_velocity.y + rigidbody.velocity.y, _velocity.z);
		}
		set{
			if(usePhysx==1 || !PlayerController.Instance.doubleMoveRigid){
				rigidbody.velocity = value;
			}else{
				// Stores y minus the Rigidbody's y so that the getter returns value again. For
				// example, setting y to 5 while the Rigidbody's y is -1 stores 6.
				_velocity = new Vector3(value.x,value.y - rigidbody.velocity.y, value.z);
			}
		}
	}
	
	
	
	/// <summary>
	/// Always in degrees. Mode 1 converts to and from the Rigidbody's radians.
	/// </summary>
	public Vector3 AngularVelocity{
		get{
			if(usePhysx == 1){
				Vector3 result = new Vector3(rigidbody.angularVelocity.x * Mathf.Rad2Deg,
					rigidbody.angularVelocity.y * Mathf.Rad2Deg,rigidbody.angularVelocity.z * Mathf.Rad2Deg);
				return result;
			}
			return _angularVelocity;
		}
		set{
			if(usePhysx == 1){
				rigidbody.angularVelocity = new Vector3(value.x * Mathf.Deg2Rad,
					value.y*Mathf.Deg2Rad,value.z*Mathf.Deg2Rad);
				_angularVelocity = value;
				
			}else{
				// Re-bases the buffered rotation on the current pose, so the new rates start from
				// here.
				_bufferedRot = transform.rotation;
				_bufferedFlip = 0;
				_angularVelocity = value;
			}
		}
	}
	
	
	
	
	public Vector3 Acceleration{
		get {
			
			// _lastVel is the LateUpdate snapshot, so this is the change in velocity since the end
			// of the previous frame.
			return (Velocity - _lastVel) / Time.deltaTime;
			
		}
	}
	
	
	public void AddForce(Vector3 force){
		rigidbody.AddForce(force);
		
	}
	/// <summary>
	/// Spring toward forceDir minus damping proportional to velIn, both scaled by the frame time.
	/// </summary>
	public void DampForceTowards(Vector3 forceDir,Vector3 velIn,float strength,float damp){
		Vector3 target = forceDir * Time.deltaTime * strength;
		Vector3 resistance = damp * velIn * Time.deltaTime;
		rigidbody.AddForce(target - resistance );
		
		
		
	}
	
	public void DampTorqueTowards(Quaternion fromRot,Quaternion toRot,float strength,float dampAmount){
		
		Vector3 axis; float angle;
		Quaternion bodyRotationDelta = toRot * Quaternion.Inverse(fromRot);
		bodyRotationDelta.ToAngleAxis(out angle,out axis);
		
		// A non-finite axis or angle from ToAngleAxis would put NaN into the torque, so the call
		// is skipped.
		if(Mathd.IsInfinityOrNaN(axis.x) ||
			Mathd.IsInfinityOrNaN(axis.y) ||
			Mathd.IsInfinityOrNaN(axis.z) ||
			Mathd.IsInfinityOrNaN(angle)){
			return;
		}
		
		
		angle = Mathd.AngleBetween(0,angle);
		Vector3 force = axis * angle * Time.deltaTime * strength * testForceMult;
		// Damping uses the Rigidbody's angular velocity in radians, not the degree-based
		// AngularVelocity.
		Vector3 resistance = dampAmount * rigidbody.angularVelocity * Time.deltaTime * testForceMult;
		Vector3 summedForces = force - resistance;
		rigidbody.AddTorque(summedForces);
		
		if(usePhysx != 1){
			Debug.LogError("not using physx");
		}
			
	}
	
	Vector3 _cachedGroundSpeed;
	public void RememberGroundSpeed(){
		_cachedGroundSpeed = Velocity;
	}
	/// <summary>
	/// Restores horizontal speed only and keeps the current vertical speed.
	/// </summary>
	public void ResetToCachedGroundSpeed(){
		Velocity = new Vector3(
			_cachedGroundSpeed.x,
			Velocity.y,
			_cachedGroundSpeed.z);
	}
	
	public void ResetAngularDeltaCounters(){
		_totalFlipDelta = 0;
		_totalSpinDelta = 0;
		_totalInvertDelta = 0;
		
		_kickflipRotEventFired = false;
		_shuvitSpinEventFired = false;
		_shuvit360SpinEventFired = false;
	}
	public void LogAngularDeltaCounters(){
		Debug.Log("flip:"+_totalFlipDelta+"  spin:"+_totalSpinDelta+"  invert:"+_totalInvertDelta);
	}
	/// <summary>
	/// Spin allows 100 degrees while flip and invert allow 90.
	/// </summary>
	public bool AnyAngularDeltaPastRightAngle(){
		return Mathf.Abs(_totalFlipDelta) > 90 ||
				Mathf.Abs(_totalSpinDelta) > 100||
				Mathf.Abs(_totalInvertDelta) > 90;
	}
	
	
	
	public void LogSpin(){
		// Combines spin and invert into one magnitude that takes the sign of spin.
		float spin = Mathf.Sign(_totalSpinDelta) * Mathf.Sqrt(_totalSpinDelta*_totalSpinDelta + _totalInvertDelta*_totalInvertDelta);
		
		
		Debug.Log("_totalSpinDelta:"+_totalSpinDelta+"  spin:"+spin);
	}
	
	public void GetAngularDeltaCounterValues(out float flip, out float spin, out float invert){
		flip = _totalFlipDelta + extraFlip;
		invert = _totalInvertDelta;
		
		if(_totalSpinDelta!=0 || _totalInvertDelta!=0){
			spin = _totalSpinDelta;
		}else{
			spin = 0;
		}
		
	}
	
	public Vector2 SpinAndInvertDeltaCounterValues{
		get{
			return new Vector2(_totalSpinDelta,_totalInvertDelta);
		}
	}
	
	
	/// <summary>
	/// Adds flip implied by combined spin and invert rotation. The span is 2·atan(invert/spin) from
	/// the last frame's deltas, and it is 180 when the spin delta is 0. The weight
	/// (sin(hypot−90°)+1)/2 is 0 at hypot 0, 0.5 at 90 and 1 at 180.
	/// </summary>
	float extraFlip{
		get{
			float hypot = Mathf.Sqrt(_totalInvertDelta*_totalInvertDelta + _totalSpinDelta*_totalSpinDelta);
			
			float span;
			
			if(_invertFrameDelta != 0){
				span = Mathf.Abs(2 * Mathf.Atan(1/(_spinFrameDelta/_invertFrameDelta)) * Mathf.Rad2Deg);
			}else{
				span = 0;
			}
			
			float sign = 0;
			// Below 20 degrees of spin, the sign follows the flip direction instead.
			if(Mathf.Abs(_totalSpinDelta)<20){
				sign = Mathf.Sign(_totalFlipDelta);
			}else{
				sign = Mathf.Sign(_totalSpinDelta);
			}
			
			
			
			float result = 
				sign * span
				* (Mathf.Sin((hypot - 90)*Mathf.Deg2Rad)+1)/2;
			
			
			return result;
		}
	}
	
	
	public void ApplyBodyRot(float thisDelta,Vector3 axis){
		
		
		Quaternion deltaQuat = Quaternion.AngleAxis(thisDelta,axis);
		if(usePhysx == 1){
			transform.rotation = deltaQuat * transform.rotation;
			boardScript.jumpSystem.arrowTargetLandingForward.rotation = 
				deltaQuat * boardScript.jumpSystem.arrowTargetLandingForward.rotation;
		}else{
			_bufferedRot = deltaQuat * _bufferedRot;
			
		}
		// Counts the explicit delta plus this frame's own spin rate.
		_totalSpinDelta += thisDelta + (AngularVelocity.y)*Time.deltaTime;
	}
	
	public void AddToSpinDelta(float value){
		_totalSpinDelta += value;
	}
	
	
	public void ApplyKickingInvert(float delta){
		_totalInvertDelta += delta;
	}
	
	public void ApplyCatchingInvert(){
		// This frame's rotation about the board's local x axis, in degrees.
		float thisDelta = transform.InverseTransformDirection(rigidbody.angularVelocity * Mathf.Rad2Deg*Time.deltaTime).x;
		_totalInvertDelta += thisDelta;
	}
	
	
	
	
	public void SetOnGround(){
		
		if(usePhysx == 0){
			SwitchToPhysx();
		}
	}
	
	private void SwitchToPhysx(){
		// Set first so that the Velocity and AngularVelocity setters below write to the Rigidbody.
		usePhysx = 1;
		
		ResetAngularDeltaCounters();
		
		// Restores the pose and velocity recorded in the last LateUpdate.
		rigidbody.MovePosition(_lastPosition);
		rigidbody.MoveRotation(_lastQuat);
		AngularVelocity = new Vector3(0,0,0);
		Velocity = _lastVel;
	}
	
	
	public void SetInAir(){
		//keep only the local upward component of the angular velocity
		
		Vector3 localAng = transform.InverseTransformDirection(rigidbody.angularVelocity);
		localAng = new Vector3(0,localAng.y,0);
		rigidbody.angularVelocity = transform.TransformDirection(localAng);
	}
	
	/// <summary>
	/// Runs only from mode 1. It moves the Rigidbody's angular velocity into local degrees in
	/// _angularVelocity and zeroes it on the body. Under doubleMoveRigid, it also hands the linear
	/// velocity to _velocity.
	/// </summary>
	public void SwitchToFenretecPhysics(){
		if(usePhysx == 1){
			if(PlayerController.Instance.doubleMoveRigid){
				_velocity = rigidbody.velocity;
			}
			
			if(PlayerController.Instance.doubleMoveRigid){
				rigidbody.velocity = new Vector3(0,0,0);
			}
			Vector3 localAng = transform.InverseTransformDirection(rigidbody.angularVelocity);
			_angularVelocity = new Vector3(localAng.x*Mathf.Rad2Deg,
					localAng.y*Mathf.Rad2Deg,localAng.z*Mathf.Rad2Deg);
			rigidbody.angularVelocity = Vector3.zero;
			
			_bufferedRot = transform.rotation;
			_bufferedFlip = 0;
			usePhysx = 0;
		}
	}
	
	public void SetNewRotation(){
		_bufferedRot = transform.rotation;
		_bufferedFlip = 0;
	}
	
	public void ResetState(){
		// All motion is frozen for one frame. ResetNextFrame unfreezes it through InvokeNextFrame.
		rigidbody.constraints =  
			RigidbodyConstraints.FreezePositionX |
		RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX
			| RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
		
		// Set before the zeroing so that the setters target the Rigidbody.
		usePhysx = 1;
		Velocity = Vector3.zero;
		rigidbody.velocity = Vector3.zero;
		_velocity = Vector3.zero;
		
		AngularVelocity = Vector3.zero;
		_angularVelocity = Vector3.zero;
		rigidbody.angularVelocity = Vector3.zero;
		
		
		
		ResetAngularDeltaCounters();
		
		
		DHTools.Instance.InvokeNextFrame(ResetNextFrame);
	}
	void ResetNextFrame(){
		rigidbody.constraints = RigidbodyConstraints.None;
	}
	
	void FixedUpdate(){
		
		switch(usePhysx){
		case 0:
			
			UpdateTransform();
			
			break;
		case 1:
			break;
		}
	}
	
	Quaternion _bufferedRot;
	
	
	/// <summary>
	/// Snapshot used by SwitchToPhysx and Acceleration.
	/// </summary>
	void LateUpdate(){
		_lastPosition = transform.position;
		_lastAngVel = AngularVelocity;
		_lastQuat = transform.rotation;
		
		_lastVel = Velocity;
	}
	
	public void OnePosMove(){
		rigidbody.MovePosition(transform.position + Velocity * Time.deltaTime);
	}
	
	
	private float _bufferedFlip;
	/// <summary>
	/// Runs each FixedUpdate in mode 0.
	/// </summary>
	void UpdateTransform(){
		//MOVING POSITION PREVENTS SOME COLLISSIONS BUT IS FORCED INTO IT RATHER THAN SLOWED DOWN
		//SO ONLY KEEP DOING THIS IF YOU'RE DOUBLEMOVING.
		if(PlayerController.Instance.doubleMoveRigid){
		transform.position += _velocity * Time.deltaTime;
		}
		
		
		_flipFrameDelta = AngularVelocity.z * Time.deltaTime;
		_spinFrameDelta = AngularVelocity.y * Time.deltaTime;
		_invertFrameDelta = AngularVelocity.x * Time.deltaTime;
		
		_totalFlipDelta += _flipFrameDelta;
		_totalSpinDelta += _spinFrameDelta;
		_totalInvertDelta += _invertFrameDelta;
		
		// Each event fires once, until ResetAngularDeltaCounters clears the flags. Flip fires past
		// 320 degrees and spin fires past 180 and past 360.
		if(Mathf.Abs(_totalFlipDelta)>320 && !_kickflipRotEventFired){
			EventManager.OnKickFlipRot();
			_kickflipRotEventFired = true;
		}
		if(Mathf.Abs(_totalSpinDelta)>180 && !_shuvitSpinEventFired){
			EventManager.OnShuvitSpin();
			_shuvitSpinEventFired = true;
		}
		if(Mathf.Abs(_totalSpinDelta)>360 && !_shuvit360SpinEventFired){
			EventManager.OnShuvit360Spin();
			_shuvit360SpinEventFired = true;
		}
		
		Quaternion deltaQuat = Quaternion.Euler(_invertFrameDelta,_spinFrameDelta,0);
		
		
		
		// Right-multiplying applies invert and spin about the board's own axes.
		_bufferedRot = _bufferedRot * deltaQuat;
		transform.rotation = _bufferedRot;
		
		
		// Flip is kept apart from the buffer. Because the rotation is reset to the buffer each
		// step, the whole accumulated flip is applied again around forward.
		_bufferedFlip += _flipFrameDelta;
		transform.RotateAround(transform.forward,_bufferedFlip*Mathf.Deg2Rad);
	}
	
	
	void Start(){
		// Uses the setter, so the serialized mode decides whether this goes to the Rigidbody.
		AngularVelocity = initialTrickAngVel;
		
		_bufferedRot = transform.rotation;
		_bufferedFlip = 0;
		
		_lastPosition = transform.position;
	}
}
