/*
 * A boost that drifts diagonally down from the side it spawns on toward the other. Touching the
 * ship adds 1 to the speed bonus for a quarter second, counts quest 9 and plays its sound. Each
 * active copy makes its own warning marker, which follows its x and removes itself once this copy
 * is gone.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class spooder : Encounter
{
    public bool right;
    private bool boosting;
    private float timer;

    public GameObject warning;
    public override void Awake()
    {
        Setup();
        // The prefab's warning is cloned under the canvas, and the clone's target is set to this
        // copy.
        GameObject warning_clone = Instantiate(warning, GameObject.Find("Canvas").transform);
        warning_clone.transform.SetSiblingIndex(2);
        warning_clone.GetComponent<Warning>().SetTarget(GetComponent<RectTransform>());
    }

    public void Start()
    {
        if (GetComponent<RectTransform>().anchoredPosition.x < 0)
        {
            right = true;
        }
    }

    public override void Update()
    {
        if(g.GetPaused())
        {
            return;
        }
        if(boosting)
        {
            timer += Time.deltaTime;
            // The matching -1 comes only here, once per boost, then the boost ends.
            if(timer >= 0.25)
            {
                g.ChangeSpeedAdd(-1f);
                boosting = false;
                timer = 0;
            }
        }
        Vector3 pos = GetComponent<RectTransform>().anchoredPosition;
        float speed = Time.deltaTime * g.GetSpeed() * GameObject.Find("Canvas").GetComponent<RectTransform>().rect.height / 10;
        pos.y -= speed;
        if(right)
        {
            pos.x += Time.deltaTime * 8 * GameObject.Find("Canvas").GetComponent<RectTransform>().rect.width / 10;
        } else
        {
            pos.x -= Time.deltaTime * 8 * GameObject.Find("Canvas").GetComponent<RectTransform>().rect.width / 10;
        }
        GetComponent<RectTransform>().anchoredPosition = pos;
        // A copy still boosting is kept off-screen until its -1 has been applied.
        if (Camera.main.WorldToScreenPoint(transform.position).y < -1.1f * Screen.height && !boosting)
        {
            Delete();
        }
    }

    public void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.collider.name == "Ship")
        {
            // A second touch while boosting adds nothing, so the one -1 undoes the +1.
            if (!boosting)
            {
                g.ChangeSpeedAdd(1f);
            }
            boosting = true;
            g.gameObject.GetComponent<QuestManager>().QuestProgress(9, 1);
            GetComponent<AudioSource>().Play();
        }
    }
}
