using UnityEngine;

public class PIPCamera : MonoBehaviour {
    GameObject player;

    // Use this for initialization
    void Start () {
		player = GameObject.Find("Player");
	}
	
	// Update is called once per frame
	void Update () {
        // Fixed z of -1000 keeps the picture-in-picture camera behind every star and prediction
        // dot.
        transform.position = new Vector3(player.transform.position.x, player.transform.position.y, -1000);
    }
}
