/*
 * Declares an empty component that has only a default constructor and adds no behaviour.
 */
using UnityEngine;

public class OuyaGameObject : MonoBehaviour {
    public OuyaGameObject() : base() {
    }
}
