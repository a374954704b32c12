using UnityEngine;

public class Parallax : MonoBehaviour {
	
	public Transform[] backgrounds;			//Array for background layers
	public float smoothing = 1f;			//How smooth the parallax should be

	
	private float[] parallaxScales;			//Array for parallax values
	private Transform cam;					//Reference to the camera
	private Vector3 previousCamPos;			//Camera previous position
	
	void Awake() {
		cam = Camera.main.transform;	//Getting the camera
	}
	
	void Start() {
		//setting the current position
		previousCamPos = cam.position;
		
		//Creating the array of scales
		parallaxScales = new float[backgrounds.Length];
		
		//Initialiszing the array with calculations
		for(int i=0;i<backgrounds.Length; i++) {
			// Each layer's starting z sets its scale before z is zeroed; a layer at z = -50 moves
			// 0.5 units opposite to each unit of camera movement in x, and a layer at z = 0 stays
			// still.
			parallaxScales[i] = -backgrounds[i].position.z/100f;
			Vector3 newPos = new Vector3(backgrounds[i].position.x,backgrounds[i].position.y,0);
		 	backgrounds[i].position = newPos;
		}
	}
	
	void Update() {
		//for each background layer
		for(int i=0; i<backgrounds.Length; i++) {
			//Calculate the target
			float parallax = (previousCamPos.x - cam.position.x) * parallaxScales[i];
			// Only x follows the camera; y is kept and z stays at 0.
			Vector3 target = new Vector3(backgrounds[i].position.x + parallax,backgrounds[i].position.y,0);
			// Movement per frame is capped at smoothing times deltaTime, so fast camera motion
			// makes the layers lag.
			backgrounds[i].position = Vector3.MoveTowards(backgrounds[i].position,target,smoothing*Time.deltaTime);
		}
		
		//setting the yprevious position
		previousCamPos = cam.position;
 	}
}
