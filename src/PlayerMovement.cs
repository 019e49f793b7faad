/*
 * Flies the player's rigidbody from input: throttle thrusts along its up axis and drives the
 * exhaust particles, Horizontal applies torque, Dampen ramps linear drag, and the Timewarp button
 * steps a mode that sets Time.timeScale.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour {
    Rigidbody2D rigid;
    public float rocketForce = 200f;
    public float rotForce = 1f;
    public ParticleSystem rocketFire;
    public int TimewarpMode = 1;

    // Use this for initialization
    void Start () {
        rigid = GetComponent<Rigidbody2D>();
	}
	
	// Update is called once per frame
	void Update () {
        rigid.AddForce(transform.up * rocketForce * Input.GetAxis("Throttle") * Time.deltaTime);
        rocketFire.emissionRate = Input.GetAxis("Throttle") * 100;
        rocketFire.startSize = Input.GetAxis("Throttle") * 0.2f;

        if (Input.GetButtonDown("Timewarp"))
        {
            // Holding the period key while pressing Timewarp speeds up; any other press slows
            // down.
            if(Input.GetKey("."))
            {
                TimewarpMode++;
            }
            else
            {
                TimewarpMode--;
            }
        }


        // Modes 0 to 4 give time scales 0, 1, 2, 4 and 8; stepping past either end snaps back to 0
        // or 4.
        switch (TimewarpMode)
        {
            case -1:
                Time.timeScale = 0;
                TimewarpMode = 0;
                break;
            case 0:
                Time.timeScale = 0;
                break;
            case 1:
                Time.timeScale = 1;
                break;
            case 2:
                Time.timeScale = 2;
                break;
            case 3:
                Time.timeScale = 4;
                break;
            case 4:
                Time.timeScale = 8;
                break;
            default:
                TimewarpMode = 4;
                break;
        }


        if (Input.GetButton("Horizontal"))
        {
            rigid.AddTorque(Input.GetAxis("Horizontal") * -rotForce * Time.deltaTime * 100);
        }

        if(Input.GetButton("Dampen"))
        {
            // Drag grows by 2 per second until it reaches or slightly passes 5, and drops to 0 as
            // soon as Dampen is released.
            if(rigid.drag < 5)
            {
                rigid.drag += Time.deltaTime * 2;
            }
        }
        else
        {
            rigid.drag = 0;
        }
	}
}
