// Stand-in for the statistics service: nothing leaves the machine; each value sent is kept with
// its kind and game type, and logged.
using System.Collections.Generic;
using UnityEngine;

public class StatisticsHandler : Singleton<StatisticsHandler>
{
	/// <summary>
	/// Each value sent, as "kind value gameType".
	/// </summary>
	public readonly List<string> sent = new List<string>();

	public void SendScore(int score, GameDataContainer.GameType gameType)
	{
		Keep("score", score, gameType);
	}

	public void SendMoves(int moves, GameDataContainer.GameType gameType)
	{
		Keep("moves", moves, gameType);
	}

	public void SendTime(long time, GameDataContainer.GameType gameType)
	{
		Keep("time", time, gameType);
	}

	private void Keep(string kind, long value, GameDataContainer.GameType gameType)
	{
		string entry = kind + " " + value + " " + gameType;
		sent.Add(entry);
		Debug.Log("Statistics: " + entry);
	}
}
