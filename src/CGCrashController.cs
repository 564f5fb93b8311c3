/*
 * Ends the round when the car hits an object tagged Barrier or carrying one of several listed
 * names. It stops the car through the CGCarController on this object, then finds the scene object
 * named GameController and calls LoseGame on it.
 */
using UnityEngine;

public class CGCrashController : MonoBehaviour {
    private CGCarController carController;

    void Start () {
        carController = GetComponent<CGCarController>();
    }

    void OnCollisionEnter(Collision other) {
        if(other.gameObject.tag.Equals("Barrier") || other.gameObject.name.Equals("_Beton") || other.gameObject.name.Equals("_Mantar") || other.gameObject.name.Equals("_DubaSivri") || other.gameObject.name.Equals("_DubaDik") || other.gameObject.name.Equals("DubaSivri")) {
            carController.GameEnd(); // Closed Engine Sounds, Stopped The Car Etc.

            // Finding At The Scene with gameObject.Find () 
            GameObject.Find("GameController").GetComponent<GameMenuController>().LoseGame();
        }
    }

    void OnTriggerExit(Collider other) {
        
    }
}
