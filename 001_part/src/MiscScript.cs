using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class MiscScript : MonoBehaviour
{
    public bool endGame;

    public bool musicOff;

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
    }

    /// <summary>
    /// Only objects tagged Player set this off. Music fades out over 3 s before any credits load.
    /// </summary>
    public virtual void OnTriggerEnter(Collider collider)
    {
        if (collider.tag == "Player")
        {
            if (musicOff)
            {
                GameManagerScript.gameMusic.panVolume(0, 3);
            }
            if (endGame)
            {
                Application.LoadLevel("credits");
            }
        }
    }
}
