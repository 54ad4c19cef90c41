/*
 * Shows frames per second on the attached Text, averaging per-frame rates over each updateInterval
 * and then starting a fresh window.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class FPSCounter : MonoBehaviour
{
    private Text display; 
    public float updateInterval = 0.5F;

    private float accum;
    private int   frames;
    private float timeleft;

    void Awake()
    {
        display = GetComponent<Text>();
    }

    void Start()
    {
        timeleft = updateInterval;
    }
 
    void Update()
    {
        timeleft -= Time.deltaTime;
        // timeScale divided by deltaTime is the frame's rate scaled by timeScale; at timeScale 1
        // with 0.02 s frames each adds 50, averaging 50.
        accum += Time.timeScale / Time.deltaTime;
        ++frames;
 
        if(timeleft <= 0.0)
        {
            display.text = "FPS: " + ((int) (accum / frames)).ToString();
            timeleft = updateInterval;
            accum = 0;
            frames = 0;
        }
    }
}
