using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A button shown over an object on the raft; a click sends OnClicked3DText to its owner.
/// </summary>
public class MyButton3D : MonoBehaviour
{
    public Button button;
    public Text ButtonText;

    GameObject owner;

    void Awake()
    {
        button.onClick.AddListener(OnClick);
    }

    void OnClick()
    {
        if (owner != null)
        {
            owner.SendMessage("OnClicked3DText");
        }
    }

    public void SetButton3DPos(Vector3 pos)
    {
        transform.position = pos;
    }

    public void SetOwner(GameObject go)
    {
        owner = go;
    }

    public void SetButton3DText(string s)
    {
        ButtonText.text = s;
    }
}
