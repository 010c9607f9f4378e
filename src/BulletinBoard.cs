/*
 * Scrolling news ticker fed by a remote JSON message. Each enable restarts an endless
 * right-to-left text tween and downloads url with a random query string. Processjson copies the
 * message into the label and shows or hides the board through CanvasGroup alpha. Disabling cancels
 * the tween.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shape of the downloaded JSON: the ticker text and whether the board shows.
/// </summary>
[SerializeField]
public class Message
{
    public string message;
    public bool active;
}

public class BulletinBoard : MonoBehaviour {

    [HideInInspector]
    public Text text;
    [HideInInspector]
    public bool active;
    public string url;

    // Use this for initialization
    void Start () {
    }

    IEnumerator Download()
    {
        // The random query string makes each request URL distinct, so a cached response is not
        // reused.
        WWW www = new WWW(URLAntiCacheRandomizer(url));
        yield return www;

        if (www.error == null)
        {
            Processjson(www.text);
        }
        else
        {          
            // On failure the text and visibility keep their previous values.
            Debug.Log("ERROR: " + www.error);             
        }
    }

    void Processjson(string jsonString)
    {
        Message message = JsonUtility.FromJson<Message>(jsonString);
        string msg = message.message;
        active = message.active;
        text.text = msg;

        if (!active)
        {
            Enable(false);
        }
        else
        {
            Enable(true);
        }             
    }

    private void OnEnable()
    {        
        LeanTween.cancel(text.gameObject);
        Vector2 canvasSize = new Vector2(Screen.width, Screen.height);
        // Start X is half the screen width plus half the text width: e.g. a 1920-wide screen and
        // 600-wide text start at 1260, then tween to -1560 over 20 seconds, looping forever.
        float pos = canvasSize.x / 2 + text.GetComponent<RectTransform>().sizeDelta.x / 2;
        text.gameObject.transform.localPosition = new Vector3(pos, text.gameObject.transform.localPosition.y, text.gameObject.transform.localPosition.z);
        LeanTween.moveLocalX(text.gameObject, -canvasSize.x / 2 - text.GetComponent<RectTransform>().sizeDelta.x,  20f).setOnComplete(()=> {
        }).setLoopClamp(-1).setLoopCount(-1);
        StartCoroutine(Download());
    }

    private void OnDisable()
    {
        LeanTween.cancel(text.gameObject);
    }

    /// <summary>
    /// Enable(true) shows the board only if the last message was active; only alpha changes, so the
    /// object and its tween keep running.
    /// </summary>
    public void Enable(bool enable)
    {
        if (enable)
        {
            if (active)
            {
                gameObject.GetComponent<CanvasGroup>().alpha = 1;
            }
        }
        else
        {
            gameObject.GetComponent<CanvasGroup>().alpha = 0;
        }        
    }

    public string URLAntiCacheRandomizer(string url)
    {

        string returnString = string.Empty;
        // Two 7-digit numbers in [1000000, 8000000), giving a 14-digit query such as
        // url?p=12345674567890.
        returnString += UnityEngine.Random.Range(1000000, 8000000).ToString();
        returnString += UnityEngine.Random.Range(1000000, 8000000).ToString() ;
        string final = url + "?p=" + returnString;
        return final;

    }

}
