using UnityEngine;

/// <summary>
/// Marker that follows its target's x. It removes itself once its target is gone.
/// </summary>
public class Warning : MonoBehaviour
{
    public RectTransform target;

    public void SetTarget(RectTransform targ)
    {
        target = targ;
    }

    public void Update()
    {
        if (target == null)
        {
            Destroy(gameObject);
            return;
        }
        Vector3 pos = GetComponent<RectTransform>().anchoredPosition;
        pos.x = target.anchoredPosition.x;
        GetComponent<RectTransform>().anchoredPosition = pos;
    }
}
