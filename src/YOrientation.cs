/*
 * Each frame turns this object about its vertical axis to face the main camera. Zeroing x and z
 * leaves only the height difference, so the look target is the camera lowered to the object's
 * height. Frames with no main camera are skipped.
 */
using UnityEngine;
 
[System.Serializable]
public class YOrientation: MonoBehaviour
{
    private Transform thisTransform;
    private Vector3 relativePos;
    
    public virtual void Start()
    {
 	    thisTransform = transform;
  	}
 
 	public virtual void Update()
 	{
    	if(!Camera.main)
    	{
      		return;
    	}
   
    	relativePos = Camera.main.transform.position - thisTransform.position;
    	relativePos.x = relativePos.z = 0;
    	thisTransform.LookAt(Camera.main.transform.position - relativePos);
  	}
}
