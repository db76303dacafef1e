using UnityEngine;



/// <summary>
/// Furniture component with no behaviour yet.
/// </summary>
public class TableScript : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
