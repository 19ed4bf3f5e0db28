/*
 * Turns a figure toward the player after the player has been in view for shyTo seconds, then
 * shrinks it away. Seen time adds up only while a raycast reaches the player, and after that the
 * timer runs on whether the player is seen or not.
 */
using UnityEngine;

public class NinjaDudeScript : MonoBehaviour {

    public static Transform   playerHead;
    
    public float    shyTo = 0.1f;
    public float    stareTo = 2.0f;
    float            timer;
    
    Vector3       originalLookDir;
    Vector3       targetDir;

    public virtual void reset ()
    {
        timer = 0;
        transform.LookAt(transform.position + originalLookDir);
        transform.localScale = new Vector3(1,1,1);
    }
    
    public virtual void Start (){

        if(playerHead == null)
            playerHead = GameObject.Find("Head").transform;

        originalLookDir = transform.forward.normalized;

        reset();

    }   

	public virtual void Update ()
	{
        
        if(timer < shyTo){

            RaycastHit    hit = new RaycastHit();
            Vector3        direction = playerHead.position - transform.position;
            int layerMask = 0;
            layerMask |= 1 << 9; // Player layer
            layerMask |= 1 << 10; // Ninja layer
            layerMask = ~layerMask;

            if( Physics.Raycast(transform.position, direction, out hit, Mathf.Infinity, layerMask) &&
                hit.collider.transform.root.tag == "Player"){
                timer += Time.deltaTime;
                if(timer >= shyTo)
                    targetDir = direction.normalized;
            }
            
        }else{

            timer += Time.deltaTime;

            if(timer > stareTo){

                // Scale falls to zero a third of a second after stareTo: with stareTo 2, a timer
                // of 2.2 gives a scale of 0.4.
                transform.localScale = Vector3.one*(1-Mathf.Clamp01((timer - stareTo)*3));

            }else{
                
                
                // Blends from the original facing to the captured direction: with shyTo 0.1 and
                // stareTo 2, a timer of 1.05 is halfway.
                transform.LookAt(transform.position + Vector3.Lerp(originalLookDir, targetDir, (timer - shyTo)/(stareTo - shyTo)));

            }

        }

	}
}
