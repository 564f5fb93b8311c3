/*
 * When a collider whose parent carries collisionTag leaves this trigger, the game is won once;
 * flag blocks repeats.
 */
using UnityEngine;

public class WinCollisionDetection : MonoBehaviour {

	public string collisionTag;
	private bool flag;

	void OnTriggerExit(Collider other) {
		if (other.transform.parent.gameObject.tag.Equals (collisionTag) && !flag) {
			flag = true;
			GameObject.Find ("GameController").GetComponent<GameMenuController> ().WinGame ();
		}
	}
}
