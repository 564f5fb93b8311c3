/*
 * Holds one level's index, open flag and time, printed as index-time.
 */
using UnityEngine;

public class LevelRecord {
	public int id;
	public int time;
	public bool open;

	public LevelRecord (int id, bool open, int time) {
		this.id = id;
		this.open = open;
		this.time = time;
	}

	override public string ToString() {
		return this.id + "-" + this.time;
	}
}
