using UnityEngine;

/// <summary>
/// Has no state or logic; Start and Update are empty.
/// </summary>
public class BestScoreHandler : MonoBehaviour {

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        
	}
}
