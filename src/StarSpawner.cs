/*
 * Fills the sky at start with 5000 stars from the StarParticleObject resource, each placed
 * randomly in a square of half-width starRange around the main camera; StarParticle then moves
 * them as the camera travels.
 */
using UnityEngine;

public class StarSpawner : MonoBehaviour {
    Camera mainCam;
    public float starRange = 1000f;
    public float zRange = 100f;

    // Use this for initialization
    void Start () {
        mainCam = Camera.main;
        for (int i = 0; i < 5000; i++)
        {
            SpawnStar();
        }
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    void SpawnStar()
    {
        Object prefab = Resources.Load("StarParticleObject");
        Instantiate(prefab, mainCam.transform.position + new Vector3(Random.Range(-starRange, starRange), Random.Range(-starRange, starRange), Random.Range(zRange, -120)), Quaternion.identity);
    }
}
