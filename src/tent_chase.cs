/*
 * A tentacle that starts below the screen on one side and climbs until y reaches 250. It then
 * sweeps 25 units a frame toward the other side. Touching the ship cuts speed by 50, stuns for
 * half a second and counts a hit.
 */
using UnityEngine;
using UnityEngine.UI;

public class tent_chase : Encounter
{
    private int stage;
    private bool right;

    public override void Awake()
    {
        Setup();
    }

    public void Start()
    {
        if(GetComponent<RectTransform>().anchoredPosition.x < 0)
        {
            // On the left side it is mirrored and sweeps right.
            Vector3 scale = GetComponent<RectTransform>().localScale;
            scale.x = -1;
            GetComponent<RectTransform>().localScale = scale;
            right = true;
        }
        // Centred anchors make anchoredPosition relative to the canvas centre.
        GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 0.5f);
        GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 0.5f);
        Vector3 pos = GetComponent<RectTransform>().anchoredPosition;
        // 0.7 of the height below centre is under the bottom edge, e.g. -1344 on a 1920-high
        // canvas.
        pos.y = -0.7f * GameObject.Find("Canvas").GetComponent<RectTransform>().rect.height;
        GetComponent<RectTransform>().anchoredPosition = pos;
    }

    public override void Update()
    {
        if (g.GetPaused())
        {
            return;
        }
        Vector3 pos = GetComponent<RectTransform>().anchoredPosition;
        float speed = Time.deltaTime * g.GetSpeed() * GameObject.Find("Canvas").GetComponent<RectTransform>().rect.height / 10;
        if(stage == 0)
        {
            // Taking 60 off each frame's step makes it climb; with the game's speed at zero it
            // rises 60 units a frame.
            speed -= 60;
            if(GetComponent<RectTransform>().anchoredPosition.y >= 250)
            {
                stage = 1;
            }
        } else if(stage == 1)
        {
            if(right)
            {
                pos.x += 25;
            } else
            {
                pos.x -= 25;
            }
        }
        pos.y -= speed;
        GetComponent<RectTransform>().anchoredPosition = pos;
        // Removed with Destroy, past twice the screen height below or twice the width sideways.
        if (Camera.main.WorldToScreenPoint(transform.position).y < -2 * Screen.height ||
            Mathf.Abs(Camera.main.WorldToScreenPoint(transform.position).x) > 2 * Screen.width)
        {
            Destroy(gameObject);
        }
    }

    public void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.collider.name == "Ship")
        {
            g.ChangeSpeed(-50);
            g.AddStun(0.5f);
            g.Hit();
        }
    }
}
