/*
 * Teleports bullets and the player to a linked portal, while the portal turns to face the camera.
 * heated holds the collider that just arrived, so the arrival's own enter event at the far portal
 * is ignored, and OnTriggerStay clears it after that. A player teleport bakes both portals, which
 * stops them teleporting and shrinks them away.
 */
using UnityEngine;

public class PortalScript : MonoBehaviour {

    public PortalScript    linkPortal;
    public AudioClip[]    chewSounds;
    public AudioClip    playerTPSound;

    public Collider        heated;


    float                timer = -1;
    Vector3             localScale;

    public virtual void Start (){
        localScale = transform.localScale;
    }

    public virtual void reset ()
    {
        transform.localScale = localScale;
        timer = -1;
    }

    public virtual void bake ()
    {
        timer = 0.01f;
    }

    public virtual void OnTriggerStay (Collider collider)
    {
        if(heated == collider)
            heated = null;
    }
    
    public virtual void OnTriggerEnter (Collider  collider){
        
        // A timer of -1 means open, and a baked portal ignores entries until reset.
        if(timer>=0)                            return;
        if(heated == collider)                    return;
        if(collider.tag != "bullet" &&
           collider.tag != "Player" ) return;
        
        linkPortal.heated = collider;
        
        collider.transform.position = linkPortal.transform.position;

        if(collider.tag != "Player"){

            audio.clip = chewSounds[(int)Mathf.Floor(Random.Range(0, chewSounds.Length))];

        }else{

            audio.clip = playerTPSound;
            bake();
            linkPortal.bake();

        }
        
        if( GameManagerScript.classAudio.mute == false )
            audio.Play();
        particleEmitter.Emit();
        
    }
    
    public virtual void Update (){

        transform.LookAt(Camera.main.transform.position);

        if(timer > 0){
            timer += Time.deltaTime;
            // Shrinks to nothing half a second after baking: a timer of 0.25 gives half size.
            transform.localScale = localScale * Mathf.Clamp01(1-timer*2);
        }
        
    }
}
