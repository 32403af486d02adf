/*
 * Only holds a scene name set in the inspector; it has no behaviour.
 */
using UnityEngine;

public class SwitchScene : MonoBehaviour
{
    public string sceneName;
}
