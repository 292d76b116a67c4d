using UnityEngine;

public class SmoothFollow2D : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so MatchController.Start can read it, because all Awake calls run before any
	/// Start.
	/// </summary>
	public static SmoothFollow2D instance;
	public Transform target;						// The definition of what the camera follows
	public Vector2 smoothTime;						// The time at which the camera arrives to the next position
	public Vector2 offset;							// The offset in tile size between the camera and the player

	public bool followTarget = true;				// Define if the camera follows the target or not
	public bool followY = true;						// Define if the camera follows target on y axes

	private Transform cachedTransform;
	private Vector2 velocity;
	private Camera cachedCamera;

    public LeanTweenType tweenType = LeanTweenType.easeInOutSine; // Type of tween used to zoom and unzoom the camera

	void Awake()
	{
		instance = this;
	}
	// Use this for initialization
	void Start()
	{
		cachedTransform = GetComponent<Transform>();
		cachedCamera = GetComponent<Camera>();
	}
    
	/// <summary>
	/// Runs at physics rate, in step with rigidbody movement.
	/// </summary>
	void FixedUpdate()
	{
		// While following, target must not be null.
		if (!followTarget)
			return;

		if (followY)
			cachedTransform.position = new Vector3( Mathf.SmoothDamp(  cachedTransform.position.x, target.position.x + offset.x, ref velocity.x, smoothTime.x),
			                                 Mathf.SmoothDamp(cachedTransform.position.y, target.position.y + offset.y, ref velocity.y, smoothTime.y),
			                                 cachedTransform.position.z);
		else
			cachedTransform.position = new Vector3( Mathf.SmoothDamp(cachedTransform.position.x, target.position.x + offset.x, ref velocity.x, smoothTime.x),
			                                 Mathf.SmoothDamp(cachedTransform.position.y, cachedTransform.position.y, ref velocity.y, smoothTime.y),
			                                 cachedTransform.position.z);
	}

	public void ZoomIn( float zoomValue, float zoomTime)
	{
		// The zoom is relative to the current size, e.g. ZoomIn(2, t) at size 5 ends at 3. Calling
		// it during a running zoom starts from the midway value.
		LeanTween.value( gameObject, cachedCamera.orthographicSize, cachedCamera.orthographicSize - zoomValue, zoomTime).setEase(tweenType).setOnUpdate(delegate( float val ) {
			cachedCamera.orthographicSize = val;
		});
	}

	public void ZoomOut(float zoomValue, float zoomTime)
	{
		LeanTween.value(gameObject, cachedCamera.orthographicSize, cachedCamera.orthographicSize + zoomValue, zoomTime).setEase(tweenType).setOnUpdate(delegate( float val ) {
			cachedCamera.orthographicSize = val;
		});
	}
}
