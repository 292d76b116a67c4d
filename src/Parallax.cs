/*
 * Each frame, every child transform is offset by the camera's movement since the last frame,
 * scaled by the negated z of that child.
 */
using UnityEngine;

public class Parallax : MonoBehaviour {

	private Transform cam;
	private Vector3 previousCamPos;
	private Transform[] backgrounds;
	private float[] parallaxScales;
	public float smoothing = 1.0f;
	
	void Awake()
	{
		cam = Camera.main.transform;
		backgrounds = GetComponentsInChildren<Transform>();
	}

	// Use this for initialization
	void Start () 
	{
		previousCamPos = cam.position;
		parallaxScales = new float[backgrounds.Length];

		for (int i = 0; i < backgrounds.Length; i++) 
		{
			// For example, z = 2 gives scale -2, so the layer moves with the camera at twice its
			// step, and z = 0 keeps it still.
			parallaxScales[i] = -(backgrounds[i].position.z);
		}
	}

	// Update is called once per frame
	void Update () 
	{
		for (int i = 0; i < backgrounds.Length; i++)
		{
			var parallax = (previousCamPos - cam.position) * parallaxScales[i];
			
			float backgroundTargetPosX = backgrounds[i].position.x + parallax.x;
			float backgroundTargetPosY = backgrounds[i].position.y + parallax.y;

			var backgroundTargetPos = new Vector3(backgroundTargetPosX, backgroundTargetPosY, backgrounds[i].position.z);

			// With smoothing 1 and a 0.02 fixed step, only 2% of that frame's offset is applied.
			backgrounds[i].position = Vector3.Lerp(backgrounds[i].position, backgroundTargetPos, smoothing * Time.fixedDeltaTime);
		}

		// The next frame then uses only its own camera movement.
		previousCamPos = cam.position;
	}

}
