/*
 * Orbits the camera around a target at a fixed distance and turns pointer drags into yaw and
 * pitch. Start seeds the angles from the current rotation and hooks Drag and EndDrag entries onto
 * an EventTrigger in the scene. Those callbacks set and clear isDrag. While isDrag is set, Update
 * adds the ControlFreak2 axis input to the angles. Every frame it rebuilds the goal rotation and
 * position and eases the transform toward them.
 */
using ControlFreak2;
using UnityEngine;
using UnityEngine.EventSystems;

public class MouseOrbitScript : MonoBehaviour
{

	public Transform target;
	public float distance = 10.0f;

	public float lerpSpeed = 15;

	public float xSpeed = 250.0f;
	public float ySpeed = 120.0f;

	public float yMinLimit = -20f;
	public float yMaxLimit = 80f;

	public bool isDrag = false;

	public Quaternion rotation;
	public Vector3 position;

	/// <summary>
	/// Yaw and pitch in degrees: x turns about the Y axis and y about the X axis, as in
	/// Quaternion.Euler(y, x, 0).
	/// </summary>
	private float x = 0.0f;
	private float y = 0.0f;
    private Camera cam;
    private Event mouseEvent;

	// Use this for initialization
	void Start()
	{
		Vector3 angles = transform.eulerAngles;
		x = angles.y;
		y = angles.x;

		HandleDragEvent();
        cam = GetComponent<Camera>();
		// Make the rigid body not change rotation
		if (GetComponent<Rigidbody>())
		{
			GetComponent<Rigidbody>().freezeRotation = true;
		}

		Time.timeScale = 1;
	}

	void Update()
	{

		if (isDrag)
		{
			// Axis values are scaled by speed and a fixed 0.02, so an axis reading of 1 with
			// xSpeed 250 adds 5 degrees of yaw in that frame.
			x += CF2Input.GetAxis("Mouse X") * xSpeed * 0.02f;
			y -= CF2Input.GetAxis("Mouse Y") * ySpeed * 0.02f;

			y = ClampAngle(y, yMinLimit, yMaxLimit);

			rotation = Quaternion.Euler(y, x, 0);
			// Offsetting along local -Z by distance puts the camera behind the target, facing it
			// along the rotated forward axis.
			position = rotation * new Vector3(0.0f, 0.0f, -distance) + target.position;

			// The blend factor is lerpSpeed times deltaTime. At 60 fps with speed 15 that is 0.25
			// per frame, and any factor at or above 1 snaps straight to the goal.
			transform.rotation = Quaternion.Lerp(transform.rotation, rotation, lerpSpeed * Time.deltaTime);
			transform.position = Vector3.Lerp(transform.position, position, lerpSpeed * Time.deltaTime);
		}
		else
		{
			y -= 0;

			y = ClampAngle(y, yMinLimit, yMaxLimit);

			rotation = Quaternion.Euler(y, x, 0);
			position = rotation * new Vector3(0.0f, 0.0f, -distance) + target.position;

			transform.rotation = Quaternion.Lerp(transform.rotation, rotation, lerpSpeed * Time.deltaTime);
			transform.position = Vector3.Lerp(transform.position, position, lerpSpeed * Time.deltaTime);
		}

	}

	float ClampAngle(float angle, float min, float max)
	{
		// Wraps by a single 360 step only, then clamps. With limits -20 and 80, an angle of 100
		// becomes 80.
		if (angle < -360f)
		{
			angle += 360f;
		}

		if (angle > 360f)
		{
			angle -= 360f;
		}

		return Mathf.Clamp(angle, min, max);
	}

	public void HandleDragEvent()
	{
		// Uses the first EventTrigger found in the scene, so drags on that object drive isDrag.
		EventTrigger trigger = FindObjectOfType<EventTrigger>();
		EventTrigger.Entry dragEntry = new EventTrigger.Entry();
		EventTrigger.Entry endDragEntry = new EventTrigger.Entry();
		dragEntry.eventID = EventTriggerType.Drag;
		endDragEntry.eventID = EventTriggerType.EndDrag;

		dragEntry.callback.AddListener((data) => { OnPointerDrag((PointerEventData)data); });
		endDragEntry.callback.AddListener((data) => { OnEndDrag((PointerEventData)data); });
		trigger.triggers.Add(dragEntry);
		trigger.triggers.Add(endDragEntry);
	}
	public void OnPointerDrag(PointerEventData eventData)
	{
		Debug.Log("Drag");
		isDrag = true;
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		isDrag = false;
	}
}
