using UnityEngine;

/// <summary>
/// The tabs of the triple-number board, one for each first digit; each holds its seats under
/// "InnerFrame".
/// </summary>
public class tripleNumberPanelSwitch : MonoBehaviour
{
    public GameObject[] tabs;

    public void Switch(int id)
    {
        for (int i = 0; i < tabs.Length; i++)
        {
            tabs[i].SetActive(i == id);
        }
    }

    public GameObject GetTabById(int id)
    {
        return tabs[id];
    }
}
