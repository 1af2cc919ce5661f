/*
 * Pans the background a little with device tilt every frame, for parallax. When the background
 * passes a box of ±stepX by ±stepY, it is eased back toward the edge of that box. Its z is pinned
 * to the depth it had at start.
 */
using UnityEngine;

public class BackgroundAccelerometer : MonoBehaviour
{
    float z;
    public float stepX = 0.5f;
    public float stepY = 0.5f;
    public float speed = 30f;

    void Start()
    {
        z = transform.position.z;
    }

    void LateUpdate()
    {
        var acceleration = Input.acceleration;
        // Normalizing keeps only the direction of the tilt, so each frame moves at most 1/speed
        // units on each axis; with speed 30 that is about 0.033.
        acceleration.Normalize();
        transform.Translate(acceleration.x / speed, acceleration.y / speed, 0);

        // This is not a hard clamp: Lerp by Time.deltaTime moves the position a small part of the
        // way back each frame, while the tilt keeps pushing, so the background settles just
        // outside the bound.
        if (transform.position.y <= -stepY)
        {
            transform.position = new Vector3(transform.position.x, 
                Mathf.Lerp(transform.position.y, -stepY, Time.deltaTime), z);
        }
        if (transform.position.y >= stepY)
        {
            transform.position = new Vector3(transform.position.x,
                Mathf.Lerp(transform.position.y, stepY, Time.deltaTime), z);
        }
        if (transform.position.x <= -stepX)
        {
            transform.position = new Vector3(
                Mathf.Lerp(transform.position.x, -stepX, Time.deltaTime), transform.position.y, z);     
        }
        if (transform.position.x >= stepX)
        {
            transform.position = new Vector3(
                Mathf.Lerp(transform.position.x, stepX, Time.deltaTime), transform.position.y, z);
        }       
    }
}
