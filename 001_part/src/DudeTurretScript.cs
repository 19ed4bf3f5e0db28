/*
 * Runs a turret that, while alive and with a clear ray to the player's head, aims at it and fires
 * bullets from LevelManagerScript.spawnBullet at a set interval. A bullet hit, or a direct call to
 * kill, starts a dying state in which it shrinks, tips toward the side it was hit from and dims
 * its light. A friendly turret calls restartAfterFailure once it has fully shrunk. The player
 * references are static, found once and shared by all turrets.
 */
using System;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class DudeTurretScript : MonoBehaviour
{
    /// <summary>
    /// Scales the 0.4 second base interval; for example 0.5 allows a shot every 0.2 seconds.
    /// </summary>
    public float intervalMultiplier;
    public float speedMultiplier;
    public float bulletScale;
    public bool homing;
    /// <summary>
    /// Shots are held back while the ray to the player is this long or shorter.
    /// </summary>
    public float proximityDistance;
    public bool friendly;
    private DudeTurretScript self;
    private int state;
    private float interval;
    private float lastShot;
    [NonSerialized]
    public static Transform playerHead;
    [NonSerialized]
    public static CharacterMotor playerMotor;
    private Vector3 swallowDir;
    private Vector3 deathForward;
    private Vector3 eulers;
    private DroneScript attachedDrone;
    public float randomDeviation;
    public AudioClip[] hurtSounds;
    public DudeTurretScript()
    {
        intervalMultiplier = 1;
        speedMultiplier = 1;
        bulletScale = 1;
        state = 1;
        interval = 0.4f;
    }

    static DudeTurretScript()
    {
    }

    public virtual void reset()
    {
        // Puts the last shot far in the past so the first shot is allowed as soon as the player is
        // seen.
        lastShot = -999;
        if (transform.light)
        {transform.light.range = 10;}

        state = 1;
        transform.localScale = new Vector3(1, 1, 1);
        transform.localEulerAngles = eulers;
        transform.collider.enabled = true;
        if (transform.parent != null)
        {attachedDrone = transform.parent.GetComponent("DroneScript") as DroneScript;}
    }

    public virtual void Start()
    {
        if (playerHead == null)
        {
            playerHead = GameObject.Find("Head").transform;
            playerMotor = GameObject.Find("Player").GetComponent("CharacterMotor") as CharacterMotor;
        }

        self = transform.gameObject.GetComponent("DudeTurretScript") as DudeTurretScript;
        eulers = transform.localEulerAngles;
        reset();
    }

    public virtual void Update()
    {
        if (state == 0)
        {
            if (transform.localScale.x > 0)
            {
                // Scale falls by 3 per second, so the shrink lasts about a third of a second, and
                // the facing moves from deathForward to swallowDir as it goes.
                transform.localScale = transform.localScale - new Vector3(1, 1, 1) * UnityEngine.Time.deltaTime * 3;
                transform.LookAt(transform.position + Vector3.Lerp(deathForward, swallowDir, 1
                    - transform.localScale.x));
                if (transform.light)
                {transform.light.range = 10 * transform.localScale.x;}
            }
            else
            {
                transform.localScale = new Vector3(0, 0, 0);
            }
        }

        if (LevelManagerScript.gameState != GameState.gsPlaying)
        {
            return;
        }

        if (state == 0)
        {
            if (friendly)
            {
                if (transform.localScale.x <= 0)
                {
                    LevelManagerScript.restartAfterFailure(CauseOfDeath.codFF);
                }
            }
        }
        else
        {
            RaycastHit rayInfo = new RaycastHit();
            Vector3 p = playerHead.position - transform.position;
            // The inverted mask makes the ray ignore layers 8, 9, 10 and 15 when checking for a
            // clear view of the player.
            int mask = ((32768 | 1024) | 512) | 256;
            bool raycastRet = Physics.Raycast(transform.position, p, out rayInfo, float.PositiveInfinity, ~mask);
            if (raycastRet && rayInfo.collider.transform.root.tag == "Player")
            {
                transform.LookAt(playerHead.position);
                if (((UnityEngine.Time.time - lastShot) > (interval * intervalMultiplier)) && proximityDistance < rayInfo.distance)
                {
                    lastShot = UnityEngine.Time.time;
                    Bullet newBullet = null;
                    // The spread is a random point in a circle of radius randomDeviation, added to
                    // the world x and y of the aim direction. The result is then normalised to 30
                    // times speedMultiplier, so with speedMultiplier 2 the bullet moves at 60.
                    Vector3 dev = ((Vector3) (UnityEngine.Random.insideUnitCircle * randomDeviation));
                    Vector3 velocity = transform.forward + new Vector3(dev.x, dev.y, 0);
                    velocity = ((velocity.normalized) * 30) * speedMultiplier;
                    // The spawn offset grows with bulletScale; at scale 1 the bullet appears 1.382
                    // units ahead.
                    newBullet = LevelManagerScript.spawnBullet(transform.position + (transform.forward * (1.1f
                        + (bulletScale * 0.282f))), transform.rotation);
                    newBullet.renderer.material.color = new Color(0.53f, 0, 0.54f, 1);
                    newBullet.homing = homing;
                    newBullet.transform.localScale = newBullet.transform.localScale * bulletScale;
                    newBullet.speed = 30 * speedMultiplier;
                    newBullet.rigidbody.velocity = velocity;
                    newBullet.transform.LookAt(newBullet.transform.position + velocity);
                    // Only hostile, non-homing bullets record this turret as their owner.
                    if (!friendly && !homing)
                    {newBullet.owner = self;}
                }
            }
        }
    }

    public virtual void kill(Vector3 pos)
    {
        if (state == 1)
        {
            state = 0;
            transform.collider.enabled = false;
            if (attachedDrone != null)
            {attachedDrone.destroy();}

            deathForward = transform.forward;
            Vector3 swallowDirDiff = pos - transform.position;
            swallowDirDiff = Vector3.Cross(deathForward, swallowDirDiff);
            // Crossing twice leaves the part of the hit offset that is perpendicular to the
            // facing, normalised and scaled to 5, so the dying turret tips toward the side it was
            // hit from.
            swallowDir = (Vector3.Normalize(Vector3.Cross(swallowDirDiff, deathForward))) * 5;
            // Random.Range with int bounds excludes the upper bound, so this picks any clip index;
            // hurtSounds must not be empty.
            audio.clip = hurtSounds[(int) Mathf.Floor(UnityEngine.Random.Range(0, hurtSounds.Length))];
            audio.pitch = 1.2f;
            if (!GameManagerScript.classAudio.mute)
            {audio.Play();}

            LevelManagerScript.defeatAt(transform.position + Vector3.up);
        }
    }

    public virtual void OnCollisionEnter(Collision collision)
    {
        if (collision.collider.tag == "bullet" && state == 1)
        {
            LevelManagerScript.attemptRefund(collision.collider.gameObject);
            kill(collision.collider.transform.position);
        }
    }

    public virtual void Main()
    {
    }
}
