/*
 * Lets the player spin an object about its vertical axis by dragging on it with touch or the
 * mouse. A drag counts only if it started on this object's collider. Later frames add horizontal
 * drag speed to a capped angular speed. Each frame, using the real-time delta, Update decays that
 * speed, applies it, and snaps the object back to zero yaw when it is slow and near forward.
 */
using UnityEngine;

public class HeroRotate : IgnoreTimeScale
{
	public Camera rotationCam;
	private float _speed = 0;
	private float _maxSpeed = 480;
	private float _speedRatio = 0.5f;
	private float _accelRatio = 0.125f;
	private bool _canRotate = false;
	public bool CanRotate { 
		get{ 
			return _canRotate; 
		}
		private set{
			_canRotate = value;
		}
	}
	private bool _touchWasBegin = false;
	private bool _buttonDown = false;
	
	/// <summary>
	/// Clears momentum and any held mouse button, then sets the yaw directly in degrees.
	/// </summary>
	public void StopRotate(float angle=0) {
		_speed = 0;
		_buttonDown = false;
		transform.localRotation = Quaternion.Euler(0,angle,0);
	}
	
	public void SetAvailable(bool isAvailable) {
		// Hiding the first child and disabling the collider means VerifyTouch raycasts can no
		// longer hit this object.
		transform.GetChild(0).gameObject.SetActive(isAvailable);
		transform.GetComponent<CapsuleCollider>().enabled = isAvailable;
	}
	
	#region Unity funcs
	// Update is called once per frame
	void Update () {
		UpdateRealTimeDelta();
		Vector3 touchPosition = Vector3.zero, deltaPosition = Vector3.zero;
		bool hasTouch = false;
		if (Input.touchCount > 0) { // mobile touch
	    	var touch = Input.touches[0];	
			touchPosition = touch.position;
			deltaPosition = touch.deltaPosition;
			hasTouch = true;
	    } else { // PC mouse
			if(Input.GetButtonDown("Fire1")) {
				_buttonDown = true;
			}
			if(Input.GetButtonUp("Fire1")) {
				_buttonDown = false;
			}
			if(_buttonDown) {
				touchPosition = Input.mousePosition;
				deltaPosition = new Vector3(Input.GetAxis("Mouse X"), 0, Input.GetAxis("Mouse Y"));
				// Mouse axis readings are scaled by 10 before being used as the drag delta.
				deltaPosition *= 10f;
				hasTouch = true;
			}
		}
		if(hasTouch) {
			// The raycast check runs only on the first frame of a touch, and CanRotate then holds
			// until release.
			if(!_touchWasBegin) {	
			 	if(VerifyTouch(touchPosition)) {
					CanRotate = true;	
				}
			} else if(CanRotate) {
				RotateObject(deltaPosition);
			}
			_touchWasBegin = true;
		} else {
			CanRotate = false;
			_touchWasBegin = false;	
		}
		// Below 5 deg/s the speed stops. Otherwise it is multiplied by 0.125 per real second, so
		// 400 drops to 50 after one second.
		if(Mathf.Abs(_speed) < 5) {
			_speed = 0;
		} else {
			_speed *= Mathf.Pow(_accelRatio, realTimeDelta);	
		}
		var angle = _speed * realTimeDelta;
		
		// Within 4 degrees of zero yaw and under 15 deg/s, rotating by minus the current yaw lands
		// exactly on zero.
		if(
			Mathf.Abs(transform.localRotation.eulerAngles.y) < 4 || Mathf.Abs(transform.localRotation.eulerAngles.y) > 356) {
			if(Mathf.Abs(_speed) < 15) {
				angle = -transform.localRotation.eulerAngles.y;
				_speed = 0;
			}
		}
		if(float.IsNaN(angle)) {
			Log.i("rotate angle " + angle);
		}
		transform.Rotate(new Vector3(0,angle,0));
	}
	#endregion
	
	#region Private funcs

	private bool VerifyTouch(Vector3 position) {
		Camera cam = (rotationCam != null) ? rotationCam : Camera.main;
		Ray ray = cam.ScreenPointToRay(position);
		RaycastHit hitInfo;
		if(Physics.Raycast(ray, out hitInfo)) {
			if(hitInfo.collider.gameObject == gameObject) {
				return true;
			}
		}
		return false;
	}
	
	private void RotateObject(Vector3 deltaPosition) {
		// A drag of -2 px over 0.02 s adds 50 deg/s (2 / 0.02 × 0.5), and the result is clamped to
		// ±480.
		_speed += -deltaPosition.x / realTimeDelta * _speedRatio;
		if(Mathf.Abs(_speed) > _maxSpeed) {
			_speed = Mathf.Sign(_speed) * _maxSpeed;
		}
	}

	#endregion

}
