using System;
using UnityEngine;

/// <summary>
/// One horse of GameTez's horselist; its index in the list is its seat ("0"-"9").
/// </summary>
[Serializable]
public class HorseData
{
    public string number;
    public string name;
    public Sprite icon;
}
