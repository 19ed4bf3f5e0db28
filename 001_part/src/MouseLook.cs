/*
 * Rotates its transform from mouse and joystick look input: yaw and pitch together, yaw only, or
 * pitch only. Sensitivity and the vertical multiplier are read from GameManagerScript only in
 * Start and in sensitivityChanged and potentialChanged. Those methods must be called again after
 * the settings change.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class MouseLook : MonoBehaviour
{
    public RotationAxes axes = RotationAxes.MouseXAndY;

    public float sensitivityX = 15;

    public float sensitivityY = 15;

    public float minimumX = -360;

    public float maximumX = 360;

    public float minimumY = -60;

    public float maximumY = 60;

    public float sensitivityModifier = 1;

    /// <summary>
    /// Multiplies vertical input; set from mouse potential.
    /// </summary>
    public int invert = 1;

    /// <summary>
    /// Accumulated pitch, clamped to minimumY..maximumY. Yaw is read back from the transform
    /// instead.
    /// </summary>
    private float rotationY;

    private float motionX;

    private float motionY;

    public virtual void Update()
    {
        motionX = Input.GetAxis("Mouse X");
        motionY = Input.GetAxis("Mouse Y");
        // Joystick input is scaled by 50 x deltaTime, so at 50 fps a full tilt counts like one
        // unit of mouse delta.
        motionX += Input.GetAxis("JoystickLookX") * Time.deltaTime * 50;
        motionY += Input.GetAxis("JoystickLookY") * Time.deltaTime * 50;
        if (axes == RotationAxes.MouseXAndY)
        {
            float rotationX = transform.localEulerAngles.y + motionX * sensitivityX * sensitivityModifier;
            rotationY += motionY * sensitivityY * sensitivityModifier * invert;
            rotationY = Mathf.Clamp(rotationY, minimumY, maximumY);
            // Pitch is negated, so positive vertical input looks up.
            transform.localEulerAngles = new Vector3(-rotationY, rotationX, 0);
        }
        else if (axes == RotationAxes.MouseX)
        {
            transform.Rotate(0, motionX * sensitivityX * sensitivityModifier, 0);
        }
        else
        {
            rotationY += motionY * sensitivityY * sensitivityModifier * invert;
            rotationY = Mathf.Clamp(rotationY, minimumY, maximumY);
            transform.localEulerAngles = new Vector3(-rotationY, transform.localEulerAngles.y, 0);
        }
    }

    public virtual void reset()
    {
        rotationY = 0;
    }

    public virtual void Start()
    {
        // Freezing rigidbody rotation stops physics from turning the object against this script.
        if (rigidbody)
        {
            rigidbody.freezeRotation = true;
        }
        sensitivityChanged();
        potentialChanged();
    }

    public virtual void potentialChanged()
    {
        invert = GameManagerScript.getMousePotential();
    }

    public virtual void sensitivityChanged()
    {
        // A sensitivity of 20 gives a modifier of 1; 40 gives 2.
        sensitivityModifier = GameManagerScript.getMouseSensitivity() / 20f;
    }
}
