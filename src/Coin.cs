using UnityEngine;

/// <summary>
/// Scrolls with the world and pays 1 gold when the ship touches it. A magnet draws it toward the
/// ship.
/// </summary>
public class Coin : Encounter
{
    public bool magnetized;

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
        // A magnetized coin closes a fifth of its gap to the ship each tenth of a second.
        if (magnetized)
        {
            transform.Translate((GameObject.Find("Ship").transform.position - transform.position) * Time.deltaTime * 2);
        }
        if (Camera.main.WorldToScreenPoint(transform.position).y < -1.1f * Screen.height)
        {
            Delete();
        }
    }
    public void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.collider.name == "Ship")
        {
            g.AddGold(1);
            g.gameObject.GetComponent<QuestManager>().QuestProgress(0, 1); // COIN QUEST PROGRESS
            Delete();
        }
    }
}
