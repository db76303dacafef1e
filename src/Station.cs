using UnityEngine;

/// <summary>
/// A placed station's 3D button, made like Chest's: shown only when asked and not hidden by
/// forceButtonHide; a click comes back as OnClicked3DText.
/// </summary>
public class Station : MonoBehaviour
{
    [HideInInspector]
    public MyButton3D but;
    [HideInInspector]
    public bool bNoButton;

    protected ItemType handItem = ItemType.None;
    protected float timeLeft;

    /// <summary>
    /// Counts timeLeft down by this frame; true once it has run out.
    /// </summary>
    protected bool countDown()
    {
        timeLeft -= Time.deltaTime;
        return timeLeft <= 0f;
    }

    public void onPlayerItemInHand(ItemType t)
    {
        handItem = t;
    }

    protected void showButton(bool show, string s)
    {
        if (!show || bNoButton)
        {
            destroyButton();
            return;
        }
        if (but == null)
        {
            but = UIGamePlayMain.Singleton.createButton3D();
        }
        but.SetButton3DPos(transform.position + Vector3.up * 0.4f);
        but.SetOwner(gameObject);
        but.SetButton3DText(s);
    }

    public void destroyButton()
    {
        if (but == null)
        {
            return;
        }
        GameObject.Destroy(but.gameObject);
        but = null;
    }

    void OnDestroy()
    {
        destroyButton();
    }
}
