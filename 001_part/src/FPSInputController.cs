/*
 * Reads keyboard, mouse and joystick input each frame and turns it into movement and jump requests
 * on the CharacterMotor, shots on the Gun, and level, menu and settings commands. The trigger
 * depends on LevelManagerScript.gameState: it advances in the ready and finished states and fires
 * during play. Awake gathers the motor and look components, and Start records the spawn pose that
 * reset restores. Collisions with bullets report a failure, and the end trigger reports the level
 * exit.
 */
using System;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
[RequireComponent(typeof(CharacterMotor))]
[AddComponentMenu("Character/FPS Input Controller")]
public class FPSInputController : MonoBehaviour
{
    private CharacterMotor motor;
    private Gun gun;
    private GameObject gunObject;
    private float fallHeight;
    private Vector3 startPosition;
    private float startAngle;
    private Vector3 directionVector;
    private MouseLook mouseLook;
    private MouseLook cameraMouseLook;
    private bool shotTaken;
    private bool takeShot;
    public FPSInputController()
    {
        fallHeight = -100;
    }

    public virtual void Start()
    {
        gunObject = GameObject.Find("Gun");
        gun = gunObject.GetComponent("Gun") as Gun;
        // Replaces the constructor default of -100 with the level's value; dropping below it
        // during play counts as a fall death.
        fallHeight = LevelManagerScript.GetFallHeight();
        startPosition = transform.position;
        startAngle = transform.eulerAngles.y;
        LevelManagerScript.resetLevel();
    }

    public virtual void Awake()
    {
        motor = GetComponent("CharacterMotor") as CharacterMotor;
        mouseLook = (transform.GetComponent("MouseLook") as MouseLook);
        cameraMouseLook = (transform.Find("Main Camera").GetComponent("MouseLook") as MouseLook);
    }

    public virtual void reset()
    {
        transform.position = startPosition;
        Vector3 angles = transform.eulerAngles;
        angles.y = startAngle;
        transform.eulerAngles = angles;
        motor.FixToGround();
        motor.unfreeze();
        gunObject.SetActive(true);
        gun.reset();
        shotTaken = takeShot = false;
    }

    public virtual void Update()
    {
        if ((Input.GetKey("-") || Input.GetKey(KeyCode.KeypadMinus)))
        {
            // Holding the key changes sensitivity by 4 per second, and both look components are
            // told so they pick up the new value.
            GameManagerScript.setMouseSensitivity(GameManagerScript.getMouseSensitivity() - (4 * UnityEngine.Time.deltaTime));
            mouseLook.sensitivityChanged();
            cameraMouseLook.sensitivityChanged();
        }

        if ((Input.GetKey("=") || Input.GetKey(KeyCode.KeypadPlus)))
        {
            GameManagerScript.setMouseSensitivity(GameManagerScript.getMouseSensitivity() + (4 * UnityEngine.Time.deltaTime));
            mouseLook.sensitivityChanged();
            cameraMouseLook.sensitivityChanged();
        }

        if (Input.GetKeyUp("i"))
        {
            GameManagerScript.invertMousePotential();
            cameraMouseLook.potentialChanged();
            gun.mousePotentialChanged();
        }

        if (Input.GetButtonUp("Trigger"))
        {Screen.lockCursor = true;}

        if (Input.GetButtonUp("Back"))
        {
            if (LevelManagerScript.gameState == GameState.gsPlaying)
            {
                // During play the menu opens only when the gun returns true for the back press.
                if (gun.backButtonPressed())
                {LevelManagerScript.toMainMenu();}
            }
            else
            {
                LevelManagerScript.toMainMenu();
            }
        }

        if (Input.GetButtonUp("Restart"))
        {LevelManagerScript.resetLevel();}

        // Shift with Forward, or Backward alone, goes to the previous level. In the city world,
        // plain Forward advances only once that world's completion count is above cityUnlocksAt.
        if (((Input.GetKey(KeyCode.LeftShift) && Input.GetButtonUp("Forward")) || Input.GetButtonUp("Backward")))
        {
            GameManagerScript.gotoPrevLevel();
        }
        else if (Input.GetButtonUp("Forward"))
        {
            if (GameManagerScript.currentWorld == "city")
            {
                if (GameManagerScript.getWorldCompletionCount("city") > GameManagerScript.cityUnlocksAt)
                {GameManagerScript.gotoNextLevel();}
            }
            else
            {
                GameManagerScript.gotoNextLevel();
            }
        }

        // Movement input is cleared each frame, so the player moves only while the state is
        // playing.
        directionVector.x = (directionVector.z = 0);
        gun.parentVelocity = motor.GetVelocity();
        if ((gun.parentVelocity.magnitude < 0.01f || !motor.IsGrounded()))
        {
            gun.walkTimer = 0;
        }
        else
        {
            // The walk timer runs faster with speed, capped at 10 units per second, and restarts
            // when standing still or airborne.
            gun.walkTimer = gun.walkTimer
            + (UnityEngine.Time.deltaTime * Mathf.Clamp(gun.parentVelocity.magnitude, 0, 10));
        }

        if (LevelManagerScript.gameState == GameState.gsReady)
        {
            if (Input.GetButtonUp("Look"))
            {LevelManagerScript.lookButtonPressed();}

            if ((Input.GetButtonDown("Trigger") || takeShot))
            {LevelManagerScript.playerForwardButton();}
        }
        else if (LevelManagerScript.gameState == GameState.gsPlaying)
        {
            directionVector.x = Input.GetAxis("Horizontal");
            directionVector.z = Input.GetAxis("Vertical");
            directionVector.x = directionVector.x + (Input.GetAxis("JoystickMoveX") * 2);
            directionVector.z = directionVector.z + (Input.GetAxis("JoystickMoveY") * 2);
            if (transform.position.y < fallHeight)
            {
                GameManagerScript.playKilledByDropSound();
                LevelManagerScript.restartAfterFailure(CauseOfDeath.codFall);
            }

            if ((Input.GetButtonDown("Trigger") || takeShot))
            {gun.pullTrigger();}
        }
        else if (LevelManagerScript.gameState == GameState.gsFinished)
        {
            if ((Input.GetButtonDown("Trigger") || takeShot))
            {LevelManagerScript.playerForwardButton();}
        }

        // Caps the input length at 1 while keeping its direction. Keyboard plus joystick can reach
        // 3 on an axis, and a diagonal of (1, 0, 1) with length 1.41 is scaled down to 1.
        if (directionVector != Vector3.zero)
        {
            float amount = directionVector.magnitude;
            directionVector = directionVector / amount;
            amount = Mathf.Min(1, amount);
            directionVector = directionVector * amount;
        }

        // Rotating by the player's rotation turns the local input into a world direction.
        motor.inputMoveDirection = (transform.rotation * directionVector);
        motor.inputJump = Input.GetButton("Jump")
        || Mathf.Abs(Input.GetAxis("JoystickTriggerL")) > 0.2f;
        // The takeShot value set below is read by the state checks on the next frame, then cleared
        // here, so an analogue trigger press acts once, one frame later.
        takeShot = false;
        // The right trigger fires once when it passes 0.2 and is re-armed only after it drops back
        // below 0.2.
        if (!shotTaken&&Mathf.Abs(Input.GetAxis("JoystickTriggerR")) > 0.2f)
        {
            takeShot = shotTaken = true;
        }

        if (Mathf.Abs(Input.GetAxis("JoystickTriggerR")) < 0.2f)
        {
            shotTaken = false;
            takeShot = false;
        }
    }

    public virtual void OnCollisionEnter(Collision collision)
    {
        if (LevelManagerScript.gameState != GameState.gsPlaying)
        {
            return;
        }

        if (collision.collider.tag == "bullet")
        {
            LevelManagerScript.hitMarkerAt(collision.contacts[0].point);
            // A successful refund for the bullet that hit the player earns an achievement before
            // the level restarts.
            bool result = LevelManagerScript.attemptRefund(collision.collider.gameObject);
            if (result)
            {GameManagerScript.awardAchievement("ACH_HARAKIRI");}

            LevelManagerScript.restartAfterFailure(CauseOfDeath.codBullet);
        }
    }

    public virtual void OnTriggerEnter(Collider collider)
    {
        if (collider.tag == "end")
        {
            // The gun is hidden before the exit is reported; reset shows it again.
            gunObject.SetActive(false);
            LevelManagerScript.exitReached();
        }
    }

    public virtual void Main()
    {
    }
}
