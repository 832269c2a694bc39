/*
 * A falling tent that, on reaching the canvas bottom edge, also slides sideways ever faster.
 * Hitting the collider named Ship lowers g's speed by 50, adds 0.5 stun and calls g.Hit().
 */
using UnityEngine;
using UnityEngine.UI;

public class tent_smash : Encounter
{
    private bool moving;
    private bool right = true;
    private float speed = 100;

    public override void Awake()
    {
        Setup();
        s.sprite = sheet[0];
    }

    public override void Update()
    {
        if (g.GetPaused())
        {
            return;
        }
        Vector3 pos = GetComponent<RectTransform>().anchoredPosition;
        float speed = Time.deltaTime * g.GetSpeed() * GameObject.Find("Canvas").GetComponent<RectTransform>().rect.height / 10;
        // Direction is fixed once, at y = minus half the canvas height. A tent left of centre gets
        // right = false, which moves +x, so either side slides toward the centre.
        if(pos.y <= -(GameObject.Find("Canvas").GetComponent<RectTransform>().rect.height / 2) && !moving)
        {
            if (GetComponent<RectTransform>().anchoredPosition.x < 0)
            {
                right = false;
            }
            moving = true;
        }
        if(moving)
        {
            if(!right)
            {
                pos.x += Time.deltaTime * this.speed;
            }
            else
            {
                pos.x -= Time.deltaTime * this.speed;
            }
            // The slide speed grows per frame, not per second: after 50 frames it is 100 + 1000 =
            // 1100 units per second.
            this.speed += 20;
        }
        pos.y -= speed;
        GetComponent<RectTransform>().anchoredPosition = pos;
        if (Camera.main.WorldToScreenPoint(transform.position).y < -1.1f * Screen.height || 
            Mathf.Abs(Camera.main.WorldToScreenPoint(transform.position).x) > 2 * Screen.width)
        {
            Delete();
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
