using UnityEngine;

/// <summary>
/// Empty MonoBehaviour with no logic of its own.
/// </summary>
public class FlowerManager : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
