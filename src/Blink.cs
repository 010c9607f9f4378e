using UnityEngine;

public class Blink : MonoBehaviour
{   
    //Reference for animator
    public void OnStop()
    {
        gameObject.SetActive(false);
    }
}
