/*
 * Runs a creature that turns to face the player's head whenever a raycast reaches it, and records
 * that in canSeePlayer. Calling step with a position starts a dying state. Its collider becomes a
 * trigger, it plays a random hurt sound and reports the defeat, then it shrinks while tipping
 * toward that position. The player references are static, found once and shared by all instances.
 */
using System;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class ForestDudeScript : MonoBehaviour
{
    private int state;
    [NonSerialized]
    public static Transform playerHead;
    [NonSerialized]
    public static CharacterMotor playerMotor;
    private Vector3 swallowDir;
    private Vector3 deathForward;
    private Vector3 eulers;
    private bool canSeePlayer;
    public AudioClip[] hurtSounds;
    public ForestDudeScript()
    {
        state = 1;
    }

    static ForestDudeScript()
    {
    }

    public virtual void reset()
    {
        if (transform.light)
        {transform.light.range = 10;}

        state = 1;
        canSeePlayer = false;
        transform.localScale = new Vector3(1, 1, 1);
        transform.localEulerAngles = eulers;
        // Restores the solid collider that step turns into a trigger.
        transform.collider.isTrigger = false;
    }

    public virtual void Start()
    {
        if (playerHead == null)
        {
            playerHead = GameObject.Find("Head").transform;
            playerMotor = GameObject.Find("Player").GetComponent("CharacterMotor") as CharacterMotor;
        }

        eulers = transform.localEulerAngles;
        reset();
    }

    public virtual void Update()
    {
        // The shrink here also pauses when the game is not playing.
        if (LevelManagerScript.gameState != GameState.gsPlaying)
        {
            return;
        }

        if (state == 0)
        {
            if (transform.localScale.x > 0)
            {
                // Scale falls by 3 per second, ending after about a third of a second, while the
                // facing blends from deathForward to swallowDir.
                transform.localScale = transform.localScale - new Vector3(1, 1, 1) * UnityEngine.Time.deltaTime * 3;
                transform.LookAt(transform.position + Vector3.Lerp(deathForward, swallowDir, 1
                    - transform.localScale.x));
            }
            else
            {
                transform.localScale = new Vector3(0, 0, 0);
            }
        }
        else
        {
            RaycastHit rayInfo = new RaycastHit();
            Vector3 p = playerHead.position - transform.position;
            // Layer 8 (bit 256) is not masked here, unlike the turret's ray.
            int mask = (32768 | 1024) | 512;
            bool raycastRet = Physics.Raycast(transform.position, p, out rayInfo, float.PositiveInfinity, ~mask);
            if (raycastRet && rayInfo.collider.transform.root.tag == "Player")
            {
                transform.LookAt(playerHead.position);
                if (!canSeePlayer)
                {canSeePlayer = true;}
            }
            else if (canSeePlayer)
            {canSeePlayer = false;}
        }
    }

    /// <summary>
    /// step does not check state, so a further call restarts the tilt from the current facing and
    /// plays another sound.
    /// </summary>
    public virtual void step(Vector3 pos)
    {
        state = 0;
        transform.collider.isTrigger = true;
        deathForward = transform.forward;
        Vector3 swallowDirDiff = pos - transform.position;
        swallowDirDiff = Vector3.Cross(deathForward, swallowDirDiff);
        // Keeps the part of the offset to pos that is perpendicular to the facing, normalised and
        // scaled to 5, as the direction to tip toward.
        swallowDir = (Vector3.Normalize(Vector3.Cross(swallowDirDiff, deathForward))) * 5;
        // The int overload of Random.Range excludes the upper bound, so any clip may be chosen;
        // hurtSounds must not be empty.
        audio.clip = hurtSounds[(int) Mathf.Floor(UnityEngine.Random.Range(0, hurtSounds.Length))];
        if (!GameManagerScript.classAudio.mute)
            audio.Play();
        LevelManagerScript.defeatAt(transform.position + Vector3.up);
    }

    public virtual void Main()
    {
    }
}
