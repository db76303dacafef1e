/*
 * Component with empty Start and Update hooks, so it adds no per-frame behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewItemsQueue : MonoBehaviour {
    void Start() {
    }

    void Update() {
    }
}
