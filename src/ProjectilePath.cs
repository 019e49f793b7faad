/*
 * Draws a predicted flight path for the Player as a chain of PredictionPoint line segments. Start
 * spawns circleAmount points and fades their colours; each physics step re-simulates the path from
 * the player's current position and velocity, adding every Planet's pull, and hides the path from
 * the first point inside a planet.
 */
using UnityEngine;

public class ProjectilePath : MonoBehaviour {
    Rigidbody2D rigid;
    GameObject[] circles;
    public float circleAmount = 500f;

    // Use this for initialization
    void Start () {
        rigid = GameObject.Find("Player").GetComponent<Rigidbody2D>();

        int i;
        for (i = 0; i < circleAmount; i++)
        {
            SpawnCircle();
        }

        circles = GameObject.FindGameObjectsWithTag("PredictionPoint");

        // Alpha drops by 1/circleAmount per segment: with 500, segment 1 runs from 1.0 to 0.998
        // and segment 2 from 0.998 to 0.996. Point 0 draws no segment, so it is skipped.
        float alpha = 1.0f;
        for (int j = 1; j < circles.Length; j++)
        {
            circles[j].GetComponent<LineRenderer>().startColor = new Color(0f, 1.0f, 1.0f, alpha);
            circles[j].GetComponent<LineRenderer>().endColor = new Color(0f, 1.0f, 1.0f, alpha - 1.0f/circleAmount);
            alpha -= (1.0f / circleAmount);
        }
    }

    void SpawnCircle()
    {
        Object prefab = Resources.Load("PredictionPoint");
        Instantiate(prefab, rigid.transform.position, Quaternion.identity);
    }

    void FixedUpdate () {
        Vector2 curPos;
        Vector2 curVelocity = new Vector2(0f, 0f);

        for (int j= 0; j < circles.Length; j++)
        {
            // Points are shrunk to zero so only their segments show; widths reset each step so
            // hidden segments reappear once the path clears.
            circles[j].transform.localScale = new Vector3(0, 0, 0);
            circles[j].GetComponent<LineRenderer>().widthMultiplier = 0.1f;
        }

        for(int i = 0; i < circles.Length; i++)
        {
            if(i == 0)
            {
                curPos = new Vector2(rigid.transform.position.x, rigid.transform.position.y);
                curVelocity = rigid.velocity;
            }
            else
            {
                // Velocity carries over from the previous iteration, so each point is one
                // simulated step further on.
                curPos = new Vector2(circles[i-1].transform.position.x, circles[i-1].transform.position.y);
            }
            GameObject[] planets = GameObject.FindGameObjectsWithTag("Planet");
            for(int j = 0; j < planets.Length; j++)
            {
                Vector2 vect = new Vector2(planets[j].transform.position.x - curPos.x, planets[j].transform.position.y - curPos.y);
                if(i != 0)
                {
                    // A point closer than half a planet's x scale is inside it; this segment and
                    // all later ones get zero width.
                    if(vect.magnitude < planets[j].transform.localScale.x/2)
                    {
                        for(int k = i; k < circles.Length; k++)
                        {
                            circles[k].GetComponent<LineRenderer>().widthMultiplier = 0;
                        }
                    }
                }
                // This is Planet's force divided by 10, and each step moves by a tenth of the
                // velocity.
                curVelocity += vect.normalized * planets[j].GetComponent<Planet>().mass / (vect.sqrMagnitude * 10);
            }
            circles[i].transform.position = curPos + curVelocity/10;

            circles[i].transform.position = new Vector3(circles[i].transform.position.x, circles[i].transform.position.y, -130);

            if(i != 0)
            {
                Vector3[] vect = { circles[i].transform.position, circles[i-1].transform.position };
                
                circles[i].GetComponent<LineRenderer>().SetPositions(vect);
                
            }
        }
	}
}
