/*
 * Turns an animated character into a physics ragdoll. MakeRagDoll stops the root rigidbody and
 * Animator and moves the limb parts next to the body. Each part is mirrored if the character faces
 * left (negative x scale), then made dynamic, and the body gets a push. The silent-kill option
 * also swaps the head for a meat sprite with blood. FlipJoints mirrors the hinge limits of the
 * head and limbs and is called separately.
 */
using UnityEngine;

public class RagDoll : MonoBehaviour {

	public GameObject body;
	public GameObject head;
	public GameObject leftHand;
	public GameObject leftHandBottom;
	public GameObject rightHand;
	public GameObject rightHandBottom;
	public GameObject leftLeg;
	public GameObject leftLegBottom;
	public GameObject rightLeg;
	public GameObject rightLegBottom;

	// Use this for initialization
	void Start () {
	
	}

	/// <summary>
	/// Negates and swaps the bounds so min stays below max: limits of min -30 and max 60 become min
	/// -60 and max 30.
	/// </summary>
	private void FlipJoint(GameObject part){
		HingeJoint2D joint2D = part.GetComponent<HingeJoint2D> ();
		JointAngleLimits2D limits2D = new JointAngleLimits2D ();
		limits2D.min = -joint2D.limits.max;
		limits2D.max = -joint2D.limits.min;
		joint2D.limits = limits2D;
	}

	public void FlipJoints(){
		FlipJoint (head);
		FlipJoint (leftHand);
		FlipJoint (leftHandBottom);
		FlipJoint (rightHand);
		FlipJoint (rightHandBottom);
		FlipJoint (leftLeg);
		FlipJoint (leftLegBottom);
		FlipJoint (rightLeg);
		FlipJoint (rightLegBottom);
	}

	public void MakeRagDoll(float xForce = 0.0f, float yForce = 0.0f, bool silentKill = false){
		// The root rigidbody goes kinematic and the Animator is disabled, so neither drives the
		// parts once their own physics takes over.
		rigidbody2D.isKinematic = true;
		GetComponent<Animator> ().enabled = false;
		//parent to keep position
		head.transform.parent = body.transform.parent;
		// The head, the hands and the lower legs are moved to the body's parent; leftLeg and
		// rightLeg keep their parents.
		leftHand.transform.parent = body.transform.parent; 
		leftHandBottom.transform.parent = body.transform.parent;
		rightHand.transform.parent = body.transform.parent; 
		rightHandBottom.transform.parent = body.transform.parent;
		leftLegBottom.transform.parent = body.transform.parent;
		rightLegBottom.transform.parent = body.transform.parent;

		//turn on ragdoll
		bodyPartToRagDoll (head);
		bodyPartToRagDoll (body, false);
		// DragByTouch is optional on the body and is enabled only if present.
		DragByTouch dbt = body.GetComponent<DragByTouch> ();
		if (dbt)
			dbt.enabled = true;
		bodyPartToRagDoll (leftHand);
		bodyPartToRagDoll (leftHandBottom);
		bodyPartToRagDoll (rightHand);
		bodyPartToRagDoll (rightHandBottom);
		bodyPartToRagDoll (leftLeg);
		bodyPartToRagDoll (leftLegBottom);
		bodyPartToRagDoll (rightLeg);
		bodyPartToRagDoll (rightLegBottom);
		// The body's layer is set after bodyPartToRagDoll has set it to 18; reversing the order
		// would lose this value.
		body.layer = 20;


		// With both forces zero a default push is used: (1000, 1000) when the character faces
		// left, else (-1000, 1000). Any non-zero component, such as (0, 500), is applied as given.
		if (xForce == 0.0f && yForce == 0.0f)
					if (transform.localScale.x < 0.0f)
							body.rigidbody2D.AddForce (new Vector2 (1000.0f, 1000.0f));
					else
							body.rigidbody2D.AddForce (new Vector2 (-1000.0f, 1000.0f));
		else
			body.rigidbody2D.AddForce (new Vector2 (xForce, yForce));
		
		//Silent kill animation
		if (silentKill) {
			// The Meat renderer is shown, and the head and its first child are hidden.
			Transform whatMeat = body.transform.FindChild("Meat");
			whatMeat.renderer.enabled = true;
			head.renderer.enabled = false;
			head.transform.GetChild(0).renderer.enabled = false;
			// The BloodFromStrike resource is spawned at the meat, turned 90 degrees on z and
			// parented to it, so it moves with the body.
			GameObject splatter = (GameObject)Instantiate (Resources.Load ("BloodFromStrike"));
			splatter.transform.position = whatMeat.position;
			splatter.transform.localRotation = Quaternion.Euler (0.0f, 0.0f, 90.0f); 
			splatter.transform.parent = whatMeat; 
		}
	}

	private void bodyPartToRagDoll(GameObject part, bool notbody = true){
		// For a left-facing character the part's x scale is forced to -1, its x position negated
		// and its rotation's z component negated. In both branches a negative rotation w is made
		// positive.
		if (transform.localScale.x < 0.0f) {
			part.transform.localScale = new Vector3 (-1.0f, part.transform.localScale.y, part.transform.localScale.z);
			part.transform.localPosition = new Vector3 (-part.transform.localPosition.x, part.transform.localPosition.y, part.transform.localPosition.z);
			part.transform.localRotation = new Quaternion (part.transform.localRotation.x,
			                                               part.transform.localRotation.y,
			                                               -part.transform.localRotation.z,
			                                               part.transform.localRotation.w < 0.0f ? -part.transform.localRotation.w : part.transform.localRotation.w);
		} else 
			if (part.transform.localRotation.w < 0.0f)
				part.transform.localRotation = new Quaternion (part.transform.localRotation.x,
				                                               part.transform.localRotation.y,
				                                               part.transform.localRotation.z,
				                                               -part.transform.localRotation.w);	
		// Each part becomes dynamic and goes to layer 18.
		part.rigidbody2D.isKinematic = false;
		part.layer = 18;
	}

}
