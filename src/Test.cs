/*
 * Each frame, if the screen is narrower than the 10.8 by 19.2 design aspect, resizes this object's
 * camera so the design width fits.
 */
using UnityEngine;

public class Test : MonoBehaviour {

    float devHeight = 19.2f;
    float devWidth = 10.8f;

	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        InitCamera();
    }

    private void InitCamera()
    {
        var designAspect = devWidth / devHeight;
        print(designAspect);
        print(Camera.main.aspect);
        if (Camera.main.aspect < designAspect)
        {
            // For aspect 0.5 the size becomes 10.8 × 0.5 / 0.5 = 10.8, which shows 10.8 units
            // across.
            GetComponent<Camera>().orthographicSize = devWidth * 0.5f / Camera.main.aspect;
        }
    }
}
