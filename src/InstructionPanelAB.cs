/*
 * StopAnim disables the Animator, freezing the panel on its current frame.
 */
using UnityEngine;

public class InstructionPanelAB : MonoBehaviour
{
    public void StopAnim()
    {
        GetComponent<Animator>().enabled = false;
    }
}
