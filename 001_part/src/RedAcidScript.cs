/*
 * Makes an acid blob that swallows the first bullet or player touching it, shrinking into the
 * contact point over a quarter second. State 1 is waiting and state 0 is swallowing, and reset
 * restores the position and scale stored in Start.
 */
using UnityEngine;

public class RedAcidScript : MonoBehaviour{

    int        state = 1;

    float    animTime;

    Vector3    swallowPos;
    Vector3    scale;
    Vector3    position;
    
    public virtual void reset ()
    {
        state = 1;
        transform.localPosition = position;
        transform.localScale = scale;
        transform.collider.enabled = true;
        animTime = 0;
    }
    
    public virtual void Start (){
        
        scale = transform.localScale;
        position = transform.localPosition;
        reset();

    }
    
    public virtual void Update ()
    {
        if( LevelManagerScript.gameState != GameState.gsPlaying ) return;
        
        if(state == 0){
            
            
            if(animTime < 1)
                animTime += Time.deltaTime*4;
            else
                animTime = 1;
            
            transform.localScale = Vector3.Lerp(scale, new Vector3(0,0,0), animTime);
            transform.localPosition = Vector3.Lerp(position, swallowPos, animTime);

        }

    }

    public virtual bool swallow (Vector3    pos){

        // A second call while already swallowing does nothing and returns false.
        if(state == 0)
		    return false;

        state = 0;

        // Converted to the parent's space because the animation moves localPosition.
        if(transform.parent != null)
            swallowPos = transform.parent.InverseTransformPoint(pos);
        else
            swallowPos = pos;

        transform.collider.enabled = false;

        // Bigger blobs sound lower: an average scale of 1 gives pitch 2, 1.5 gives 1.5, and 2 or
        // more gives 1.
        audio.pitch = 3 - Mathf.Clamp((transform.localScale.x+transform.localScale.y+transform.localScale.z)/3,1.0f,2.0f);

        if(GameManagerScript.classAudio.mute == false)
            audio.Play();

		return true;

    }
    
    public virtual void OnCollisionEnter (Collision collision){
        // A bullet is swallowed and offered for refund, while the player is swallowed and the
        // level restarts as a death by acid.
        if(    collision.collider.tag == "bullet" &&
            state == 1){
            swallow(collision.collider.transform.position);
            LevelManagerScript.attemptRefund(collision.collider.gameObject);
        }else if(    collision.collider.tag == "Player" &&
            state == 1){            
            swallow(collision.collider.transform.position);
            LevelManagerScript.restartAfterFailure(CauseOfDeath.codAcid);
        }
    
    }




}
