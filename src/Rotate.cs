using UnityEngine;

[System.Serializable]
public class Rotate : MonoBehaviour {

	Transform thisTransform;
	public virtual void Awake() {
		thisTransform = this.transform;
	}
	// Update is called once per frame
	public virtual void Update () {
		// 120 degrees per second around local Z, independent of frame rate, so one full turn takes
		// 3 s.
		thisTransform.Rotate(0f, 0f, 120*Time.deltaTime);
	}

}
