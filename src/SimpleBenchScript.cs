using UnityEngine;



/// <summary>
/// Furniture component with no behaviour yet.
/// </summary>
public class SimpleBenchScript : MonoBehaviour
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
