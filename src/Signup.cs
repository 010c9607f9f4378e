using UnityEngine;

/// <summary>
/// The sign-up panel, kept hidden: the client offers no sign-up.
/// </summary>
public class Signup : MonoBehaviour
{
    public void Init()
    {
        gameObject.SetActive(false);
    }
}
