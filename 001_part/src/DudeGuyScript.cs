/*
 * Drives a target that turns to face the main camera while alive. Once hit by an object tagged
 * bullet, it plays a sound, calls LevelManagerScript's defeat and refund methods, then shrinks and
 * spins away. Start captures the starting up axis and rotation, which reset later restores.
 */
using System;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class DudeGuyScript : MonoBehaviour
{
    /// <summary>
    /// 1 means live and hittable; 0 means dying, which stops the camera facing and starts the
    /// shrink.
    /// </summary>
    public int state;
    private Vector3 up;
    private int deathDir;
    private Vector3 eulers;
    public DudeGuyScript()
    {
        state = 1;
    }

    public virtual void reset()
    {
        state = 1;
        transform.localEulerAngles = eulers;
        transform.localScale = new Vector3(1, 1, 1);
        transform.collider.enabled = true;
        deathDir = 1;
    }

    public virtual void Start()
    {
        up = transform.up;
        eulers = transform.localEulerAngles;
        reset();
    }

    public virtual void Update()
    {
        if (state == 0)
        {
            if (transform.localScale.x > 0)
            {
                // Scale drops by 2 per second, so a dying target vanishes in about half a second.
                // The sideways look offset grows as the scale falls, so the spin speeds up, and
                // deathDir picks its direction.
                transform.localScale = transform.localScale - new Vector3(1, 1, 1) * UnityEngine.Time.deltaTime * 2;
                transform.LookAt((transform.position + transform.forward) - (((deathDir
                    * UnityEngine.Time.deltaTime) * 80) * transform.right * 0.5f * (1 - transform.localScale.x)),
                    transform.up);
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

        if (state != 0)
        {
            Vector3 toCamera = UnityEngine.Camera.main.transform.position - transform.position;
            // OrthoNormalize normalises up and bends toCamera to be perpendicular to it, so the
            // target faces the camera while staying upright around its starting up axis.
            Vector3.OrthoNormalize(ref up, ref toCamera);
            transform.LookAt(transform.position + toCamera, transform.up);
        }
    }

    public virtual void OnCollisionEnter(Collision collision)
    {
        if (collision.collider.tag == "bullet" && state == 1)
        {
            state = 0;
            if (!GameManagerScript.classAudio.mute)
            {
                audio.Play();
            }

            LevelManagerScript.defeatAt(transform.position + Vector3.up);
            transform.collider.enabled = false;
            deathDir = transform.InverseTransformDirection(Vector3.Cross(
                collision.collider.transform.forward,
                collision.collider.transform.position - transform.position)).y <= 0
                ? -1
                : 1;
            LevelManagerScript.attemptRefund(collision.collider.gameObject);
        }
    }

    public virtual void Main()
    {
    }
}
