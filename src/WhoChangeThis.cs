/*
 * Logs each change to this object's Camera near clip plane, checked once per frame.
 */
using UnityEngine;

public class WhoChangeThis : MonoBehaviour
{
    
    float val;
    
    void Awake(){
        val=this.gameObject.GetComponent<Camera>().nearClipPlane;
    }
    
    void Update() {
        if(val!=this.gameObject.GetComponent<Camera>().nearClipPlane){
            Debug.LogFormat("Change from {0} to {1}",val,this.gameObject.GetComponent<Camera>().nearClipPlane);
            // Storing the new value makes each change log only once.
            val=this.gameObject.GetComponent<Camera>().nearClipPlane;
        }
    }
}
