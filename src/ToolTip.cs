/*
 * An encounter that follows a target's vertical position. The first time its anchored y reaches
 * -325 or lower, it holds the run: it clears started, sets paused, adds 1 to start_timer and shows
 * the tutorial overlay on g. It deletes itself once it is well off screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToolTip : Encounter
{
    public bool triggered;
    public RectTransform target;

    public override void Awake()
    {
        Setup();
    }


    public void SetTarget(RectTransform targ)
    {
        target = targ;
    }

    // Update is called once per frame
    public override void Update()
    {

        if (g.GetPaused())
        {
            return;
        }


        Vector3 pos = GetComponent<RectTransform>().anchoredPosition;

        if (target != null)
        {
            pos.y = target.anchoredPosition.y;
        }

        GetComponent<RectTransform>().anchoredPosition = pos;


        if (!triggered)
        {
            if (GetComponent<RectTransform>().anchoredPosition.y <= -325)
            {
                g.started = false;
                g.paused = true;
                g.start_timer++;

                g.tutorial_overlay.SetActive(true);

                // Marks the hold as done so later frames don't add to start_timer again.
                triggered = true;
            }
        }

        if (Camera.main.WorldToScreenPoint(transform.position).y < -1.1f * Screen.height || Mathf.Abs(Camera.main.WorldToScreenPoint(transform.position).x)> 2 * Screen.width)
        {
            Delete();
        }



    }
}
