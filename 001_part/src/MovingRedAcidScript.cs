/*
 * Runs an acid blob through three states while the level is playing: waiting (0), chasing the
 * player's head (1) and, once its fuel runs out, falling (2). Line of sight found in Update and
 * calls to trigger both feed checkState, which starts the chase.
 */
using UnityEngine;

public class MovingRedAcidScript : MonoBehaviour{

    //Controller
    CharacterController controller;
    Vector3 startPoint;
    public Vector3   velocity;

    //Triggers
    public bool        onTrigger;
    public bool        onSight;
    public float    tankSize = 4;
    float            fuel;
    bool        sighted;
    bool        triggered;



    public static Transform   playerHead;

    int             state;
    Vector3        permaDir;

    public virtual void Start(){

        startPoint = transform.position;
        controller = (CharacterController)GetComponent(typeof(CharacterController));
        if(playerHead == null)
            playerHead = GameObject.Find("Head").transform;


        reset();

    }
    
    public virtual void reset ()
    {
        state       = 0;
        transform.position = startPoint;
        // Pushes the controller down so the blob settles on whatever lies below the start point.
        controller.Move(Vector3.up*-100);
        triggered   = false;
        sighted     = false;
        permaDir    = Vector3.zero;
        fuel        = tankSize;
    }
    
    public virtual void    Update ()
    {

        if ( LevelManagerScript.gameState != GameState.gsPlaying ) return;

        if(state == 0){

            RaycastHit    hit = new RaycastHit();
            int layerMask = 0;
            layerMask |= 1 << 9; // Player layer
            layerMask |= 1 << 10; // Ninja layer

            // Casts past the Player and Ninja layers, and a hit counts only if the first thing
            // struck belongs to a root tagged Player.
            if( Physics.Raycast(transform.position, playerHead.position - transform.position, out hit, Mathf.Infinity, ~layerMask) &&
                hit.collider.transform.root.tag == "Player"){

                sighted = true;
                checkState();

            }

        }
        // Not an else-if, so the blob starts moving in the same frame it switches to state 1.
        if(state == 1){

            // permaDir sums all past steps, so the heading leans toward where the blob has already
            // been going.
            Vector3    dir = (playerHead.position - transform.position + permaDir).normalized;
            
            dir.x *= velocity.x;
            dir.y *= velocity.y;
            dir.z *= velocity.z;

            dir.y -= 9.8f;
            
            controller.Move(dir*Time.deltaTime);
            permaDir += dir*Time.deltaTime;

            fuel -= Time.deltaTime;

            // fuel is seconds of chasing: a tankSize of 4 allows about four seconds of playing
            // time before the blob only falls.
            if(fuel<0){

                state = 2;

            }
 
        }
        if(state == 2){

            controller.Move(Vector3.up*-9.8f*Time.deltaTime);

        }

    }
    
    void checkState ()
    {
        if(state == 2) return;
        
        // With both flags set the blob needs both sight and trigger, with one flag only that
        // condition, and with neither flag it never moves.
        if(onSight && onTrigger){

            if(sighted && triggered){

                state = 1; // moving

            }

        }else if(onSight && sighted){

            state = 1; // moving

        }else if(onTrigger && triggered){

            state = 1; // moving

        }
        
    }

    public virtual void OnTriggerEnter(Collider collider){

        if(collider.tag == "Player") trigger();

    }
    
    public virtual void trigger (){
        
        triggered = true;
        checkState();

    }

    public virtual void OnControllerColliderHit (ControllerColliderHit hit)
    {

        if(hit.normal.y <= 0) return;
        if(hit.moveDirection.y >= 0) return;

        transform.rotation = Quaternion.FromToRotation(Vector3.up, hit.normal);

    }
}
