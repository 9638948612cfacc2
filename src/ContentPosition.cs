/*
 * A Unity component whose Start and Update methods are both empty, so it does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class ContentPosition : MonoBehaviour {
     void Start() {
    
    }


     void Update() {
    }
}
