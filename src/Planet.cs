/*
 * Pulls each other active Rigidbody2D in the scene toward this planet every physics step, with an
 * inverse-square force whose strength comes from the planet's x scale.
 */
using UnityEngine;

public class Planet : MonoBehaviour {
    GameObject player;
    public float mass;
    public float closestPlanetDist = 1000f;

    // Use this for initialization
    void Start () {
        // A scale of 2 gives a mass of 100; ProjectilePath reads this value for its prediction.
        mass = transform.localScale.x * 50;
        player = GameObject.Find("Player");
	}
	
	void FixedUpdate () {
        Rigidbody2D[] rigids = FindObjectsOfType<Rigidbody2D>();
        for(int i  = 0; i < rigids.Length; i++)
        {
            if (rigids[i].gameObject != gameObject)
            {
                Vector2 vect = new Vector2(transform.position.x - rigids[i].transform.position.x, transform.position.y - rigids[i].transform.position.y);
                rigids[i].AddForce(vect.normalized * mass / (vect.sqrMagnitude));
            }
        }
	}
}
