/*
 * Returns to the main menu when the player left-clicks a 3D collider whose GameObject is named
 * City_ROME, by calling ButtonMainMenu on the assigned UIMapController.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class ReturnHome : MonoBehaviour
{
	private Ray ray;

	private RaycastHit hit;

	private GameObject hitObject;

	private TutorialController tutorialController;

	public UIMapController uimap;

	private void Awake()
	{
		tutorialController = StationInjector.the.InjectInstance<TutorialController>();
	}

	private void OnEnable()
	{
	}

	private void Update()
	{
		// Bails out in explore mode, on frames without a fresh left-button press, and on clicks
		// over UI, so menus drawn above the map never also count as a world click.
		if (UIMapController.ISexplore || !Input.GetMouseButtonDown(0) || IsPointerOverUIObject())
		{
			return;
		}
		if (tutorialController.GetActualIndex() >= 27)
		{
			ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			if (Physics.Raycast(ray, out hit))
			{
				// Physics.Raycast reports only the nearest collider, so City_ROME must not sit
				// behind another collider.
				hitObject = hit.collider.gameObject;
				if (hitObject.name.Equals("City_ROME"))
				{
					uimap.ButtonMainMenu();
				}
			}
		}
	}

	private bool IsPointerOverUIObject()
	{
		PointerEventData eventData = new PointerEventData(EventSystem.current)
		{
			position = new Vector2(Input.mousePosition.x, Input.mousePosition.y)
		};
		List<RaycastResult> results = new List<RaycastResult>();
		EventSystem.current.RaycastAll(eventData, results);
		return 0 < results.Count;
	}
}
