using System;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Each test has its own save folder and a seeded Random.
/// </summary>
public abstract class GameTest
{
	protected GameTest ()
	{
		// A fresh folder per test keeps saves from leaking between tests. Application and
		// PlayerData are static, which is why parallel runs are disabled.
		Application.persistentDataPath = Path.Combine (Path.GetTempPath (), "game-tests", Guid.NewGuid ().ToString ());
		// A fixed seed makes draws, talents and prices repeat from run to run.
		UnityEngine.Random.InitState (7);
	}

	protected static PlayerData newPlayer ()
	{
		PlayerData.createNewPlayer ();
		PlayerData.instance.createInit ();
		return PlayerData.instance;
	}

	/// <summary>
	/// A new game through the title and the opening, on the game panel.
	/// </summary>
	protected static Host play ()
	{
		Host host = new Host ();
		host.run ("new");
		// Skip is offered only after the fourth tap, as newGameGoesThroughTheOpeningToDayOne
		// checks.
		for (int i = 0; i < 4; i++) {
			host.run ("tap");
		}
		host.run ("skip");
		return host;
	}
}
