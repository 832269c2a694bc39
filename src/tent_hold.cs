/*
 * Moves an encounter down the canvas each unpaused frame and deletes it once it is off-screen. The
 * first Tap plays a sound chosen by whether double_coin is active, pays gold, swaps to sheet[1]
 * and advances quest 6.
 */
using UnityEngine;
using UnityEngine.UI;

public class tent_hold : Encounter
{
    private bool looted;
    public AudioSource single;
    public AudioSource single_double;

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
        // The per-second rate is GetSpeed times a tenth of the canvas height. For example, speed
        // 10 on a 1920 canvas at 0.02 s moves 38.4 units this frame.
        float speed = Time.deltaTime * g.GetSpeed() * GameObject.Find("Canvas").GetComponent<RectTransform>().rect.height / 10;
        pos.y -= speed;
        GetComponent<RectTransform>().anchoredPosition = pos;
        if (Camera.main.WorldToScreenPoint(transform.position).y < -1.1f * Screen.height || 
            Mathf.Abs(Camera.main.WorldToScreenPoint(transform.position).x) > 2 * Screen.width)
        {
            Delete();
        }
    }

    public override void Tap()
    {
        if(!looted)
        {
            if(g.active_powerups.Contains(Powerup.powerup_type.double_coin))
            {
                single_double.Play();
            } else
            {
                single.Play();
            }
            // Tier 0 pays 10 and tier 3 pays 16.
            g.AddGold(b.tier * 2 + 10);
            looted = true;
            s.sprite = sheet[1];
            g.gameObject.GetComponent<QuestManager>().QuestProgress(6, 1);
        }
    }
}
