/*
 * Holds an object that Movement shows while the player is inside this trigger and hides again on
 * exit.
 */
using UnityEngine;

public class InstructionDialog : MonoBehaviour
{
    public GameObject instruction;
}
