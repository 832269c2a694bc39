/*
 * Counts down one active powerup's duration and redraws that powerup's HUD icon as time drains.
 * While the game is paused, both the animator (if any) and the countdown stop. At zero it tells
 * the GameManager to remove the power and destroys itself. ResetTimer restarts the full duration.
 */
using UnityEngine;
using UnityEngine.UI;

public class Power : MonoBehaviour
{
    public float max_timer = 8f, timer;
    public GameObject Canvas;
    public GameManager g;
    public Sprite[] sheet;
    public Powerup.powerup_type p;

    public void Start()
    {
        Canvas = GameObject.Find("Canvas");
        g = GameObject.Find("GameManager").GetComponent<GameManager>();
        timer = max_timer;
    }

    public void Update()
    {
        if (GetComponent<Animator>())
        {
            if (g.GetPaused())
            {
                GetComponent<Animator>().speed = 0;
            }
            else
            {
                GetComponent<Animator>().speed = 1;
            }
        }
        if (g.GetPaused())
        {
            return;
        }
        timer -= Time.deltaTime;
        // Maps remaining time to one of eight frames. For example, 3 of 8 seconds left gives index
        // 3 and frame sheet[4]. A slightly negative timer truncates to 0, which shows the last
        // frame.
        int index = (int)((timer / max_timer) * 8);
        g.powerup_icons[(int)p].GetComponent<Image>().sprite = sheet[7 - index];
        if (timer <= 0)
        {
            g.RemovePower(p);
            Destroy(gameObject);
        }
    }

    public void ResetTimer()
    {
        timer = max_timer;
    }
}
