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
    /// Only objects tagged Player set this off. musicOff starts a 3 s music fade; endGame loads the
    /// credits at once.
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
