/*
 * Claim form taking a typed or scanned ticket ID: Claim disables the button and sends the field
 * text to UIManager.ClaimTicket, while Update buffers keystrokes and copies them into the field
 * once Enter arrives.
 */
using UnityEngine;
using UnityEngine.UI;

public class ClaimPopUp : MonoBehaviour {

    public InputField ticketID;
    public Button claimBtn;

    string currentCode;
    float lastReceivedInput;
    public float timeDelay = 0.1f;

    public void Claim()
    {
        claimBtn.interactable = false;
        var ticketId = ticketID.text;
        if (ticketId != string.Empty || ticketId != null)
        {
            UIManager.Instance.ClaimTicket(ticketId);
        }
    }

    void Start()
    {
        currentCode = string.Empty;
    }

    void Update()
    {
        // A gap longer than timeDelay (0.1 s by default) clears the buffer, so only rapid bursts
        // of input can complete a code.
        if (Time.time > lastReceivedInput + timeDelay)
        {
            currentCode = string.Empty;
        }

        if (Input.inputString != string.Empty)
        {
            currentCode += Input.inputString;
            lastReceivedInput = Time.time;
        }

        if (currentCode != string.Empty)
        {
            if (currentCode[currentCode.Length - 1] == '\n' || currentCode[currentCode.Length - 1] == '\r')
            {
                ticketID.text = currentCode;
            }
        }
    }


}
