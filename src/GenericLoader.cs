/*
 * SetProgress only stores a value, and Update copies it to the slider every frame; UpdateStatus
 * writes status text. Both the slider and the label are optional and are skipped when unassigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class GenericLoader : MonoBehaviour
{
    public Slider     slider;
    public float      progress;
    public Text status;

    private void Update()
    {
        if (slider)
        {
            slider.value = progress;
        }
    }

    public void UpdateStatus(string data)
    {
        if (status)
        {
           status.text = data;
        }
    }

    public void SetProgress(float progress)
    {
        this.progress = progress;
    }
}
