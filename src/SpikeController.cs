/*
 * Cycles the spikes: they wait pauseTime, rise along local z until world y passes start plus
 * height, then sink back to the start height and reset the timer.
 */
using UnityEngine;

public class SpikeController : MonoBehaviour
{

    public float speed = 2;
    public float height = 3.5f;
    public float pauseTime = 5;
    private float timer;
    private bool spikesOut;
    private float startPosY;

    // Start is called before the first frame update
    void Start()
    {
        timer = 0;
        startPosY = transform.position.y;
        spikesOut = false;
    }

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;
        // With the defaults the spikes wait 5 s, rise 3.5 units at 2 units/s in about 1.75 s, and
        // take about as long to sink.
        if(timer >= pauseTime && transform.position.y <= startPosY + height && spikesOut == false)
        {
            transform.Translate(0, 0, speed * Time.deltaTime);
        }
        else if (timer >= pauseTime && transform.position.y >= startPosY)
        {
            // Setting spikesOut keeps the rising branch off until the spikes are back down.
            spikesOut = true;
            transform.Translate(0, 0, -speed * Time.deltaTime);
        }else if (transform.position.y <= startPosY && spikesOut == true)
        {
            spikesOut = false; 
            timer = 0;
        }
    }
}
