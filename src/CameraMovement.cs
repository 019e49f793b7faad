/*
 * Centres the camera on the Player object each frame, shifted ahead by its positive velocity, with
 * a scroll-wheel zoom clamped to z between -500 and -140.
 */
using UnityEngine;

public class CameraMovement : MonoBehaviour
{
    GameObject player;
    Rigidbody2D rigid;
    public float zoomAmount = -200f;

    // Use this for initialization
    void Start()
    {
        player = GameObject.Find("Player");
        rigid = player.GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void Update()
    {
        // The step scales with distance: at z = -200 the factor is 20.
        zoomAmount += Input.GetAxis("Mouse ScrollWheel") * (transform.position.z * -1 / 10);
        zoomAmount = Mathf.Clamp(zoomAmount, -500, -140);
        Vector3 offset = new Vector3(Mathf.Clamp(rigid.velocity.x, 0, 150), Mathf.Clamp(rigid.velocity.y, 0, 150), 0);
        transform.position = new Vector2(player.transform.position.x, player.transform.position.y);
        transform.position += offset / 50;
        transform.position = new Vector3(transform.position.x, transform.position.y, zoomAmount);
    }
}
