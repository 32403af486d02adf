/*
 * Empty marker; entering its trigger makes Movement save respawn state through RespawnManager.
 */
using UnityEngine;

public class Checkpoint : MonoBehaviour
{
    
}
