using UnityEngine;
using UnityEngine.UI;

namespace SC1
{
    /// <summary>
    /// The status line under the table; the game writes its messages into msgTxt.
    /// </summary>
    public class InstructionPanel_SC : MonoBehaviour
    {
        public Text msgTxt;
    }
}
