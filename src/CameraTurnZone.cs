/*
 * Empty marker whose trigger rotation Movement passes to CameraFollow.LerpTo on entry.
 */
using UnityEngine;

public class CameraTurnZone : MonoBehaviour
{
	
}
