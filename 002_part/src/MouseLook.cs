/*
 * Turns mouse movement into rotation each frame, with axes choosing combined yaw and pitch, yaw
 * only or pitch only. Start freezes any attached Rigidbody's rotation so physics does not turn the
 * object against the mouse.
 */
using UnityEngine;

[AddComponentMenu("Camera-Control/Mouse Look")]
public class MouseLook : MonoBehaviour {
	
	public RotationAxes axes = RotationAxes.MouseXAndY;
	private float rotationY = 0F;
	
	public float sensitivityX = 15F;
	public float sensitivityY = 15F;
	
	public float minimumX = -360F;
	public float maximumX = 360F;
	
	public float minimumY = -60F;
	public float maximumY = 60F;

	public float sensitivityModifier = 1.0f;
	
	void Update ()
	{
		if (axes == RotationAxes.MouseXAndY)
		{
			float rotationX = transform.localEulerAngles.y + Input.GetAxis("Mouse X") * sensitivityX * sensitivityModifier;
			
			rotationY += Input.GetAxis("Mouse Y") * sensitivityY * sensitivityModifier;
			rotationY = Mathf.Clamp (rotationY, minimumY, maximumY);
			
			transform.localEulerAngles = new Vector3(-rotationY, rotationX, 0);
		}
		else if (axes == RotationAxes.MouseX)
		{
			// Rotate adds the yaw step to the current orientation and leaves pitch alone.
			transform.Rotate(0, Input.GetAxis("Mouse X") * sensitivityX * sensitivityModifier, 0);
		}
		else
		{
			rotationY += Input.GetAxis("Mouse Y") * sensitivityY * sensitivityModifier;
			rotationY = Mathf.Clamp (rotationY, minimumY, maximumY);
			
			transform.localEulerAngles = new Vector3(-rotationY, transform.localEulerAngles.y, 0);
		}
	}
	
	/// <summary>
	/// Zeroing the pitch accumulator makes the next update in a pitch mode snap the view level
	/// instead of keeping the old tilt.
	/// </summary>
	private void reset () {
		rotationY = 0F;
	}
	
	void Start ()
	{
		// Make the rigid body not change rotation
   		if (rigidbody)
			rigidbody.freezeRotation = true;
	}
	
	public enum RotationAxes { MouseXAndY = 0, MouseX = 1, MouseY = 2 }
}
