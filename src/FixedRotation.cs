using UnityEngine;

public class FixedRotation : MonoBehaviour {
	
	// Update is called once per frame
	void Update () {
        // Resets the world rotation every frame so the object stays upright whatever its parent
        // does.
        gameObject.transform.rotation = Quaternion.identity;
    }
}
