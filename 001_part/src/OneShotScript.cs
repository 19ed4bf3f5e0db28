/*
 * Fires a single homing bullet from a hidden emitter once the player has been in view long enough.
 * When triggeredOnly is set, the emitter stays idle until trigger is called, and reset rearms it.
 */
using UnityEngine;

public class OneShotScript : MonoBehaviour{

    public float        speedMultiplier = 1.0f;
    public float        bulletScale = 1.0f;
    public bool         triggeredOnly;

    bool                triggered;
    bool                fired;
    public float        timeout;
    float               timer;

    public static Transform   playerHead;
    
    public virtual void reset ()
    {
        timer = 0;
        triggered = !triggeredOnly;
        fired = false;
    }
    
    public virtual void Start (){
        
        // The emitter itself is not drawn, so only the spawned bullet is visible.
        renderer.enabled = false;

        if(playerHead == null)
            playerHead = GameObject.Find("Head").transform;

        reset();

    }
    
    public virtual void Update ()
    {
        if( LevelManagerScript.gameState != GameState.gsPlaying ) return;
        
        if(triggered && !fired){
            
            RaycastHit    hit = new RaycastHit();
            Vector3        direction = playerHead.position - transform.position;
            int layerMask = 0;
            layerMask |= 1 << 9; // Player layer
            layerMask |= 1 << 10; // Ninja layer
            layerMask = ~layerMask;
            
            if( Physics.Raycast(transform.position, direction, out hit, Mathf.Infinity, layerMask) &&
                hit.collider.transform.root.tag == "Player"){
                // Seen time adds up across separate sightings and is not cleared when the player
                // breaks line of sight.
                timer += Time.deltaTime;
                if(timer > timeout){
                    // fired is set before spawning, so this block runs at most once until reset.
                    fired = true;
                    Bullet    bullet = null;
                    Vector3    firingDirection = transform.forward;
                    // firingDirection carries speedMultiplier, so the start speed matches the
                    // bullet's speed.
                    firingDirection = firingDirection.normalized*30*speedMultiplier;
                    
                    bullet = LevelManagerScript.spawnBullet(transform.position, transform.rotation);
                    bullet.renderer.material.color = new Color(0.53f,0,0.54f,1);
                    bullet.homing = true;
                    
                    bullet.transform.localScale = bullet.transform.localScale * bulletScale;

                    // With a speedMultiplier of 1.5, both the speed and the length of the start
                    // velocity come to 45.
                    bullet.speed = 30*speedMultiplier;
                    bullet.rigidbody.velocity = firingDirection;
                    
                    bullet.transform.LookAt(bullet.transform.position + firingDirection);
                }
            }
            
        }
        
    }
    
    public virtual void trigger ()
    {
        // Once the shot is gone, triggering has no effect until reset.
        if(!fired) triggered = true;
    }


    }
