/*
 * Sends the parent Elevator to thisFloor whenever any 2D collider enters this trigger.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class ElevatorTrigger : MonoBehaviour {
    [FormerlySerializedAs("thisFLoor")] public int thisFloor = 1;

    Elevator script;

    void Start () {
        script = transform.parent.GetComponent<Elevator>();
    }

    void OnTriggerEnter2D(Collider2D c) {
        script.GoToFloor(thisFloor);
    }
}
