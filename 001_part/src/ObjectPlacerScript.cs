/*
 * Scatters copies of a prefab once, in Awake, over the rectangle given by this object's scale,
 * then deactivates itself. Grid points step by spacing across x and then z and get random jitter,
 * and each point that falls inside the rectangle casts down onto the Ground layer. All copies are
 * parented under one shared GrassManager object.
 */
using UnityEngine;

public class ObjectPlacerScript : MonoBehaviour {

    public float            groundClearance;
    public float            spacing;
    public GameObject        @object;

    public bool                alignWithHitNormal;
    public Vector3            positionJitter;
    public Vector3            scaleJitter;

    public bool                drop = true;

    public static GameObject    GrassManager;

    public virtual void Awake (){

        if(GrassManager == null)
            GrassManager = new GameObject("GrassManager");

        Vector3    halfScale = transform.localScale/2;
        Vector3    point = -halfScale;
        
        int i = 0;
        
        // The 1000-pass cap also ends the walk when spacing is zero or negative.
        while(i++ < 1000){
            
            Ray    ray = new Ray();
            ray.origin = transform.position;
            
            Vector3    temp = Random.insideUnitSphere;
            temp = new Vector3(positionJitter.x * temp.x, positionJitter.y*temp.y, positionJitter.z*temp.z);
                
            temp.x += point.x;
            temp.z += point.z;

            // The bounds are strict, so with no jitter the edge points are skipped: a scale of 10
            // and a spacing of 2 place columns at -3, -1, 1 and 3 only.
            if( temp.z > -halfScale.z && temp.z < halfScale.z &&
                temp.x > -halfScale.x && temp.x < halfScale.x){
            
                ray.origin += transform.right*temp.x;
                ray.origin += transform.forward*temp.z;
                ray.direction = -transform.up;
                
                RaycastHit    hit = new RaycastHit();
                int layerMask = 0;
                layerMask |= 1 << 11; // Ground layer
                bool castResult = Physics.Raycast(ray, out hit, Mathf.Infinity, layerMask);
                
                // Without drop, the cast result is ignored and the copy sits at the grid point on
                // this object's own plane.
                if(!drop)
                {
                    castResult = true;
                    hit.point = ray.origin;
                }
                
                if(castResult){

                    GameObject    copy = (GameObject)Instantiate(@object);
                    copy.transform.parent = GrassManager.transform;
                    copy.transform.position = hit.point + transform.up*groundClearance;


                    temp = Random.insideUnitSphere;
                    // Scale jitter is added to the prefab's own scale, with each axis changed by
                    // up to its scaleJitter value in either direction.
                    copy.transform.localScale = copy.transform.localScale + new Vector3(scaleJitter.x * temp.x, scaleJitter.y*temp.y, scaleJitter.z*temp.z);

                }

            }

            point.x += spacing;

            if(point.x > halfScale.x){
                point.x = -halfScale.x;
                point.z += spacing;
            }

            if(point.z > halfScale.z ) {

                break;

            }

        }
        
        gameObject.SetActive(false);

    }
	
	public virtual void Update ()
	{
	}
}
