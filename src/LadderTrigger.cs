/*
 * Tells PlayerMove which ladder it is in: a CircleCollider2D entering sets that object's ladder to
 * this trigger, and leaving clears it. GetPosition gives the parent's x plus the offset for the
 * chosen side.
 */
using UnityEngine;

public class LadderTrigger : MonoBehaviour {

    public bool bottom = true;
    public bool right  = true;
    public float rightOffset = -3.02f;
    public float leftOffset = -0.5f;

    void OnTriggerEnter2D(Collider2D c)
    {
        if (c.GetType().Name == "CircleCollider2D")
        {
			c.GetComponent<PlayerMove>().ladder = this;
        }
    }

    void OnTriggerExit2D(Collider2D c)
    {
        if (c.GetType().Name == "CircleCollider2D")
        {
			c.GetComponent<PlayerMove>().ladder = null;
        }
    }

    public float GetPosition(){
        if (right)
        {
            // With the parent at x 10 and the default offset this returns 6.98.
            return transform.parent.position.x + rightOffset;
        }
        else
        {
            return transform.parent.position.x + leftOffset;
        }
    }
}
