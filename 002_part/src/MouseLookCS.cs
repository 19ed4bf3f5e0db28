/*
 * Rotates the attached object from mouse movement each frame. Yaw is added to the current local
 * yaw, pitch accumulates in rotationY and is clamped, and the axes field selects both, yaw only or
 * pitch only.
 */
using UnityEngine;

[AddComponentMenu("Camera-Control/Mouse Look")]
public class MouseLookCS : MonoBehaviour {

	public RotationAxes axes = RotationAxes.MouseXAndY;
	private float rotationY = 0F;

	public float sensitivityX = 15F;
	public float sensitivityY = 15F;

	public float minimumX = -360F;
	public float maximumX = 360F;

	public float minimumY = -60F;
	public float maximumY = 60F;

	public float sensitivityModifier = 1F;

	void Update ()
	{
		if (axes == RotationAxes.MouseXAndY)
		{
			float rotationX = transform.localEulerAngles.y + Input.GetAxis("Mouse X") * sensitivityX * sensitivityModifier;

			rotationY += Input.GetAxis("Mouse Y") * sensitivityY * sensitivityModifier;
			// With sensitivityY 15 and a mouse Y of 2, pitch grows by 30 per frame until it stops
			// at maximumY 60. It is negated below because a negative X angle tilts the view up.
			rotationY = Mathf.Clamp (rotationY, minimumY, maximumY);
			
			transform.localEulerAngles = new Vector3(-rotationY, rotationX, 0);
		}
		else if (axes == RotationAxes.MouseX)
		{
			transform.Rotate(0, Input.GetAxis("Mouse X") * sensitivityX * sensitivityModifier, 0);
		}
		else
		{
			rotationY += Input.GetAxis("Mouse Y") * sensitivityY * sensitivityModifier;
			rotationY = Mathf.Clamp (rotationY, minimumY, maximumY);
			
			transform.localEulerAngles = new Vector3(-rotationY, transform.localEulerAngles.y, 0);
		}
	}


	void reset () {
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
