/*
 * Flies a character controller with the horizontal and vertical axes and keeps its height between
 * the level's fall height and ceiling.
 */
using System;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class FlycamControllerScript : MonoBehaviour
{
    private CharacterController controller;
    private float floor;
    private float ceiling;
    public FlycamControllerScript()
    {
    }

    public virtual void Awake()
    {
        controller = ((CharacterController) (GetComponent(typeof(CharacterController))));
    }

    public virtual void Start()
    {
        floor = LevelManagerScript.GetFallHeight();
        ceiling = LevelManagerScript.GetCeiling();
    }

    public virtual void Update()
    {
        Vector3 directionVector = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));
        if (directionVector != Vector3.zero)
        {
            float amount = directionVector.magnitude;
            directionVector = directionVector / amount;
            amount = Mathf.Min(1, amount);
            // Squaring the capped length gives finer control near the centre: half deflection
            // moves at a quarter of full speed.
            amount *= amount;
            directionVector = directionVector * amount;
        }

        // Movement is 0.2 units per frame at full input, not scaled by frame time.
        controller.Move(((transform.rotation * directionVector) * 0.2f));
        if (transform.position.y < floor)
        {
            // Moves back up by exactly the overshoot, so a position below floor ends at floor; the
            // ceiling check below does the same downward.
            controller.Move((Vector3.up * (floor - transform.position.y)));
        }

        if (transform.position.y > ceiling)
        {
            controller.Move((Vector3.up * (ceiling - transform.position.y)));
        }
    }

    public virtual void Main()
    {
    }
}
