/*
 * A snowball that scrolls down at the game's speed while drifting sideways in the direction its
 * cannon set in right. Touching the ship cuts speed, stuns for half a second and counts a hit.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Snowball : Encounter
{
    public bool right;

    public override void Awake()
    {
        Setup();
    }

    public override void Update()
    {
        if (g.GetPaused())
        {
            return;
        }
        Vector3 pos = GetComponent<RectTransform>().anchoredPosition;
        float speed = Time.deltaTime * g.GetSpeed() * GameObject.Find("Canvas").GetComponent<RectTransform>().rect.height / 10;
        pos.y -= speed;
        if(right)
        {
            // The sideways step is deltaTime times the full canvas width (10 and /10 cancel), e.g.
            // 1080 × 1/60 = 18 units a frame.
            pos.x += Time.deltaTime * 10 * GameObject.Find("Canvas").GetComponent<RectTransform>().rect.width / 10;
        }
        else
        {
            pos.x -= Time.deltaTime * 10 * GameObject.Find("Canvas").GetComponent<RectTransform>().rect.width / 10;
        }
        GetComponent<RectTransform>().anchoredPosition = pos;
        if (Camera.main.WorldToScreenPoint(transform.position).y < -1.1f * Screen.height)
        {
            Delete();
        }
    }

    public void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.collider.name == "Ship")
        {
            g.SetSpeed(-25);
            g.AddStun(0.5f);
            g.Hit();
        }
    }
}
