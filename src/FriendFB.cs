/*
 * Holds a friend's name, player ID and a table of scores keyed by level ID string. The table
 * starts with level "1" at score 0.
 */
using UnityEngine;
using System.Collections.Generic;

public class FriendFB {

	private string name;
	private string playerID;

	private Dictionary<string, int> levelsScore;
	
	public bool updateComplete;

	public FriendFB(string name, string playerID){

		this.name = name;
		this.playerID = playerID;
		levelsScore = new Dictionary<string, int> ();
		levelsScore.Add ("1", 0);
	}

	public string Name {
		get {
			return name;
		}
	}

	public string PlayerID {
		get {
			return playerID;
		}
	}

	public Dictionary<string, int> LevelsScore {
		get {
			return levelsScore;
		}
	}

	public void LoadAvatar(){
	}

	/// <summary>
	/// Clears updateComplete first, then gathers the friend and level IDs into an argument table.
	/// </summary>
	public void GetLevelInfo(string levelID){

		updateComplete = false;
		Dictionary<string, object> args = new Dictionary<string, object> ();
		args.Add ("FRIEND_ID", playerID);
		args.Add ("LEVEL_ID", levelID);
	}
}
