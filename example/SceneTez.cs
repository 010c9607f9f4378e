using UnityEngine;

public static partial class Program
{
	/// <summary>The GameTez scene: what the game looks up by name or index, and the scene's button wiring.</summary>
	static void BuildTez(GameTez game)
	{
		game.gameObject.AddComponent<AudioManager_TZ>();

		// The ten horses, seats "0"-"9" by index.
		game.horselist = new HorseData[10];
		for (int i = 0; i < 10; i++)
		{
			game.horselist[i] = new HorseData { number = i.ToString(), name = "Horse " + i };
		}

		// The seats are found by name (GameObject.Find(seat)).
		game.bettingSection = Make("bettingSection", game.gameObject);
		game.betButton = new Button_TZ[10];
		for (int i = 0; i < 10; i++)
		{
			game.betButton[i] = Make(i.ToString(), game.bettingSection).AddComponent<Button_TZ>();
		}

		game.betChipsController = BuildChips<BetChipController_TZ>(game.gameObject, 10, 20, 50, 100, 500);

		GameObject track = Make("trackSection", game.gameObject);
		game.trackSection = track.AddComponent<TrackController>();
		game.trackSection.horses = new Horse[10];
		for (int i = 0; i < 10; i++)
		{
			game.trackSection.horses[i] = Make("horse" + i, track).AddComponent<Horse>();
		}

		game.infoPanel = BuildInfoPanel(game.gameObject);
	}
}
