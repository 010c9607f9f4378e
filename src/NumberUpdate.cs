/*
 * At Start, names each child of this object with consecutive numbers counting up from StartNumber,
 * and for prefixed names also copies the name into the child's Text, centred, size 18, black.
 * StartNumber is advanced per child, so after Start it equals its initial value plus the child
 * count.
 */
using UnityEngine;
using UnityEngine.UI;


public class NumberUpdate : MonoBehaviour
{
    public int StartNumber = 0;
    public string attachNumber;
    public string attachNumber2;
    // Start is called before the first frame update
    void Start()
    {
        WithForLoop();

    }

    // Update is called once per frame
    void Update()
    {
    }

    void WithForLoop()
    {
        int length = this.transform.childCount;
        for (int i = 0; i < length; i++)
        {
            // Numbers up to 9 use attachNumber, larger ones attachNumber2 if it is not null,
            // otherwise the bare number with the Text left unchanged. Example: StartNumber 8,
            // three children, prefixes A and B give A8, A9, B10.
            if (StartNumber <= 9)
            {
                this.transform.GetChild(i).name = attachNumber + (StartNumber).ToString();
                this.transform.GetChild(i).GetComponentInChildren<Text>().text = this.transform.GetChild(i).name;
                this.transform.GetChild(i).GetComponentInChildren<Text>().alignment = TextAnchor.MiddleCenter;
                this.transform.GetChild(i).GetComponentInChildren<Text>().fontSize = 18;
                this.transform.GetChild(i).GetComponentInChildren<Text>().color = Color.black;

            }
            else if (attachNumber2 != null)
            {
                this.transform.GetChild(i).name = attachNumber2 + (StartNumber).ToString();
                this.transform.GetChild(i).GetComponentInChildren<Text>().text = this.transform.GetChild(i).name;
                this.transform.GetChild(i).GetComponentInChildren<Text>().alignment = TextAnchor.MiddleCenter;
                this.transform.GetChild(i).GetComponentInChildren<Text>().fontSize = 18;
                this.transform.GetChild(i).GetComponentInChildren<Text>().color = Color.black;
            }
            else
            {                
                this.transform.GetChild(i).name = (StartNumber).ToString();
            }
            StartNumber++;
        }
    }

}
