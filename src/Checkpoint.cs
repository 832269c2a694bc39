/*
 * Moves a checkpoint marker down the canvas at the same speed-scaled rate as the other encounters,
 * skipping paused frames, and destroys its GameObject once it sits more than 1.1 screen heights
 * below the bottom.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Checkpoint : Encounter
{
    public override void Awake()
    {
        Setup();
    }
    public override void Update()
    {
        if (g.GetPaused())
            return;
        Vector3 loc = GetComponent<RectTransform>().anchoredPosition;
        float y = Time.deltaTime * g.GetSpeed() * GameObject.Find("Canvas").GetComponent<RectTransform>().rect.height / 10;
        loc.y -= y;
        GetComponent<RectTransform>().anchoredPosition = loc;
        if (Camera.main.WorldToScreenPoint(transform.position).y < -1.1f * Screen.height)
        {
            Destroy(gameObject);
        }
    }
}
