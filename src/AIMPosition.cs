/*
 * Places an aim marker over the target locked by the player's self-guided weapon. Dashboard's init
 * event supplies the 3D and 2D cameras, and Main3D's init event fetches the weapon component from
 * the player car. Update waits until the cameras and the weapon are all in place, retrying one
 * lookup per frame. It then moves the marker each frame while the locked target is within 70
 * units, and clears the lock beyond that range.
 */
using UnityEngine;
using UnityEngine.UI;

public class AIMPosition : MonoBehaviour {
	/// <summary>
	/// Set by the first Init call. CarCharacteristics checks it for null before hiding the marker
	/// on a weapon change.
	/// </summary>
	public static AIMPosition Instance;
	public GameObject root;
	public GameObject mainTarget;
	public Camera mainCam3D, mainCam2D;

	public Sprite deafaultTarget, capturedTarget;
	public GameObject aim;
	GameObject target;
	/// <summary>
	/// Stays false until Dashboard raises its init event, so Update does nothing before the cameras
	/// can be looked up.
	/// </summary>
	bool isInit = false;
	SelfGuidedWeapon _currentSelfGuidedWeapon;

	private void OnEnable()
	{
		// Subscribing here and unsubscribing in OnDisable means a disabled marker does not react
		// to either init event.
		Dashboard.initEvent += Init;
		Main3D.initEvent += CreateSelfGuidedWeapon;
	}
	private void OnDisable()
	{
		Dashboard.initEvent -= Init;
		Main3D.initEvent -= CreateSelfGuidedWeapon;
	}
	void Init()
	{
		if (Instance == null)
		{
			Instance = this;
		}
		mainCam3D = Dashboard.Instance.mainCam3D.GetComponent<Camera>();
		mainCam2D = Dashboard.Instance.mainCam2D.GetComponent<Camera>();
		isInit = true;
	}

	void CreateSelfGuidedWeapon()
	{
		print("CreateSelfGuidedWeapon");
		_currentSelfGuidedWeapon = Main3D.Instance.playerCar.carCharacteristics.selfGuidedRocket.GetComponent<SelfGuidedWeapon>();
	}

	public void ShowAIM()
	{
		root.SetActive(true);
	}
	public void HideAIM()
	{
		root.SetActive(false);
	}

	// Update is called once per frame
	void Update () {
		if (!isInit)
			return;
		if (mainCam3D == null)
		{
			if (Dashboard.Instance != null)
			{
				mainCam3D = Dashboard.Instance.mainCam3D.GetComponent<Camera>();
			}
			return;
		}
		if (mainCam2D == null)
		{
			if (Dashboard.Instance != null)
			{
				mainCam2D = Dashboard.Instance.mainCam2D.GetComponent<Camera>();
			}
			return;
		}

		// If the weapon lookup ran before the player car existed, it is retried here on each frame
		// until it succeeds.
		if (_currentSelfGuidedWeapon == null)
		{
			CreateSelfGuidedWeapon();
			return;
		}

		
		if (_currentSelfGuidedWeapon.SingleTarget != null)
		{
			mainTarget = _currentSelfGuidedWeapon.SingleTarget;
			float dist = Vector3.Distance(mainCam3D.transform.position, mainTarget.transform.position);
			if (dist < 70)
			{
				// The target's viewport coordinates from the 3D camera are reused in the 2D
				// camera, so the marker lands on the same screen spot.
				Vector3 screenPoint = mainCam3D.WorldToViewportPoint(mainTarget.transform.position);
				root.transform.position = mainCam2D.ViewportToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, 0));
				// The marker is lifted by 500/dist local units: 50 at 10 units away and 10 at 50
				// units away.
				root.transform.localPosition = new Vector2(root.transform.localPosition.x, root.transform.localPosition.y + 500 / dist);
				root.transform.localScale = new Vector2(0.7f, 0.7f);
			}
			else
			{
				// Past 70 units the lock and the weapon's timer are cleared, so the weapon has to
				// acquire a target again.
				_currentSelfGuidedWeapon.ResetAIM();
				_currentSelfGuidedWeapon.timer = 0;
			}
		}
	}
}
