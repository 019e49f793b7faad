/*
 * Keeps a background star near the main camera. At start it gets a random depth, and whenever it
 * drifts more than starRange from the camera in x and y, it moves to a random spot in a square
 * around the camera.
 */
using UnityEngine;

public class StarParticle : MonoBehaviour {
    Camera mainCam;
    public float starRange = 1000f;
    public float zRange = 100f;

    // Use this for initialization
    void Start () {
        mainCam = Camera.main;
        transform.position = new Vector3(transform.position.x, transform.position.y, Random.Range(zRange, 0));
    }
	
	// Update is called once per frame
	void Update () {
        Vector2 vect = new Vector2(transform.position.x, transform.position.y);

        if ((vect - new Vector2(mainCam.transform.position.x, mainCam.transform.position.y)).magnitude > starRange)
        {
            transform.localScale = new Vector3(0, 0, 0);
            transform.position = new Vector3(mainCam.transform.position.x + Random.Range(-starRange, starRange), mainCam.transform.position.y + Random.Range(-starRange, starRange), Random.Range(zRange, 0));
            // Retries until the spot is at least 100 units from the camera centre; retries draw
            // depth from zRange to -120 rather than to 0.
            while ((new Vector2(transform.position.x, transform.position.y) - new Vector2(mainCam.transform.position.x, mainCam.transform.position.y)).magnitude < 100)
            {
                transform.position = new Vector3(mainCam.transform.position.x + Random.Range(-starRange, starRange), mainCam.transform.position.y + Random.Range(-starRange, starRange), Random.Range(zRange, -120));
            }
            transform.localScale = new Vector3(0.25f, 0.25f, 0.25f);
        }
    }
}
