using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One "+n" popup: fades out, then deactivates, which frees its slot in UINewItemQueue.
/// </summary>
public class NewQueueItem : MonoBehaviour
{
    public float alpha;
    public Text Name;
    public Text Num;
    public float fadeSeconds = 2f;

    void Update()
    {
        alpha -= Time.deltaTime / fadeSeconds;
        if (alpha <= 0f)
        {
            alpha = 0f;
            gameObject.SetActive(false);
        }
    }
}
