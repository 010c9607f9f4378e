using UnityEngine;
using UnityEngine.UI;

public static partial class Program
{
	/// <summary>The InfoPanel that TC, STW, JJ, LC12, SC, FC and HR hold: what it looks up by name or index,
	/// and its button wiring.</summary>
	public static InfoPanel BuildInfoPanel(GameObject parent)
	{
		InfoPanel panel = Make("infoPanel", parent).AddComponent<InfoPanel>();
		return panel;
	}
}
