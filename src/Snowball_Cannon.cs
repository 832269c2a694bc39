/*
 * A cannon that scrolls down with the world and fires a snowball roughly every 0.55 seconds. A
 * cannon left of centre shoots right; one on the right is mirrored and shoots left.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Snowball_Cannon : Encounter
{
    public GameObject snowball;
    private float timer;
    public bool right;

    public override void Awake()
    {
        Setup();
    }

    public void Start()
    {
        // Start runs after the spawner has placed the copy, so the side is read from its final
        // position.
        if(GetComponent<RectTransform>().anchoredPosition.x < 0)
        {
            right = true;
        } else
        {
            transform.localScale = new Vector3(-1, 1, 1);
        }
    }

    public override void Update()
    {
        if (g.GetPaused())
        {
            return;
        }
        timer += Time.deltaTime;
        // The timer restarts at zero rather than keeping the overshoot, so each gap is at least
        // 0.55 s.
        if(timer > 0.55f)
        {
            GameObject snowball_clone = Instantiate(snowball, g.GetCanvas());
            snowball_clone.GetComponent<RectTransform>().anchoredPosition = GetComponent<RectTransform>().anchoredPosition;
            snowball_clone.GetComponent<Snowball>().right = right;
            // Sibling index 2 places the snowball near the front of the canvas's children, behind
            // later UI.
            snowball_clone.transform.SetSiblingIndex(2);
            timer = 0;
        }
        Vector3 pos = GetComponent<RectTransform>().anchoredPosition;
        float speed = Time.deltaTime * g.GetSpeed() * GameObject.Find("Canvas").GetComponent<RectTransform>().rect.height / 10;
        pos.y -= speed;
        GetComponent<RectTransform>().anchoredPosition = pos;
        if (Camera.main.WorldToScreenPoint(transform.position).y < -1.1f * Screen.height)
        {
            Delete();
        }
    }
}
