/*
 * This builds a straight line through two points. When a TyroleanDetector enters the trigger, it
 * hands the parent Player a Vector3 packing speed, line height and inclination.
 */
using UnityEngine;

public class SlideController : Entity {

	public float velocity;

	public Transform pointOne;

	public Transform pointTwo;

	private Vector3 finalPosition;

	private float inclination;

	private Vector2 positionOne;

	private Vector2 positionTwo;

	private float inclinationFactor;

	private float constant;

	// Use this for initialization
	void Start () {
		inclination=transform.localRotation.eulerAngles.z;

		if(inclination>360){
			inclination=inclination-360;
		}

		// Only z, the inclination, keeps this initial value. Each trigger entry overwrites x and
		// y.
		finalPosition=new Vector3(cachedBoxCollider.bounds.max.x,inclination>0?cachedBoxCollider.bounds.max.y:cachedBoxCollider.bounds.min.y,inclination);

		positionOne=pointOne.transform.position;

		positionTwo=pointTwo.transform.position;

		// This is the slope of the line through both points. For example, (0,0) and (4,2) give
		// 0.5. Points with equal x would divide by zero.
		inclinationFactor=(positionOne.y-positionTwo.y)/(positionOne.x-positionTwo.x);

		// This is the intercept, so y = inclinationFactor * x + constant. With the example points,
		// it is 0.
		constant=positionOne.y-inclinationFactor*positionOne.x;
	}

	private void OnTriggerEnter2D(Collider2D coll){
		if(coll.tag=="TyroleanDetector"){
			// Here x carries the slide speed instead of a position.
			finalPosition.x=velocity;
			// This is the line's height at the detector's current x.
			finalPosition.y=inclinationFactor*coll.gameObject.transform.position.x+constant;

			coll.GetComponentInParent<Player>().EnterSlide(finalPosition);
		}
	}

    public override void StartDeathEvents()
    {
    }
}
