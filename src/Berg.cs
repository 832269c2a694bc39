/*
 * Runs an iceberg that scrolls down the canvas and reacts when the ship runs into it. Awake spawns
 * a warning aimed at this iceberg's RectTransform, Start sets its anchored y to 400, and Update
 * moves it each unpaused frame and deletes it once it is well below the screen. A slow ship is
 * bounced back, while a fast one breaks the iceberg, which swaps sprites, hides its image after
 * 0.5 s and keeps scrolling until deletion.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Berg : Encounter
{
    private float timer;
    private bool ending;
    public AudioSource smash;
    public AudioSource hit;
    public GameObject warning;
    public override void Awake()
    {
        Setup();
        GameObject w = Instantiate(warning, GameObject.Find("Canvas").transform);
        w.transform.SetSiblingIndex(2);
        w.GetComponent<Warning>().SetTarget(GetComponent<RectTransform>());
        s.sprite = sheet[0];
    }
    public void Start()
    {
        Vector3 loc = GetComponent<RectTransform>().anchoredPosition;
        loc.y = 400;
        GetComponent<RectTransform>().anchoredPosition = loc;
    }
    public override void Update()
    {
        if (g.GetPaused())
            return;
        if (ending)
        {
            timer += Time.deltaTime;
            if (timer >= .25f)
            {
                s.sprite = sheet[2];
            }
            if (timer >= .5f)
            {
                GetComponent<Image>().enabled = false;
            }
        }
        Vector3 loc = GetComponent<RectTransform>().anchoredPosition;
        // Scroll rate is GetSpeed/10 canvas heights per second: speed 10 on a 1920-high canvas
        // moves 38.4 units in a 0.02 s frame.
        float y = Time.deltaTime * g.GetSpeed() * GameObject.Find("Canvas").GetComponent<RectTransform>().rect.height / 10;
        loc.y -= y;
        GetComponent<RectTransform>().anchoredPosition = loc;
        if (Camera.main.WorldToScreenPoint(transform.position).y < -1.1f * Screen.height)
        {
            Delete();
        }
    }
    public void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.collider.name == "Ship" && !ending)
        {
            // Exactly 20 already breaks the iceberg; below that the speed is negated, so 15
            // becomes -15.
            if (g.GetSpeed() < 20)
            {
                g.SetSpeed(-g.GetSpeed());
                g.AddStun(.5f);
                g.Hit();
                hit.Play();
                g.tip = "Smash icebergs at high speed";
            }
            else
            {
                ending = true;
                smash.Play();
                s.sprite = sheet[1];
                GetComponent<BoxCollider2D>().enabled = false;
                g.gameObject.GetComponent<QuestManager>().QuestProgress(2, 1); // ICEBERG QUEST PROGRESS
            }
        }
    }
}
