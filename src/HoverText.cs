/*
 * Shows one shared tooltip panel while the pointer is over any object with this script. The
 * instance on the object named ToolTipPanel becomes manager, keeps the panel's RectTransform in
 * the static hoverText, hides the panel and destroys its own component. Each other instance writes
 * info into that panel on enter and hides it on exit.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI; //Required when Using UI elements.

public class HoverText : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
	private static RectTransform hoverText;
	private static int CanvasWidth;
	public static HoverText manager;

	//only fields with positive values will bet set
	public float width = 250;

	public string info = "Tooltip";

	void Start()
	{

		if (gameObject.name.Equals("ToolTipPanel"))
		{
			manager = this;
			hoverText = gameObject.GetComponent<RectTransform>();
			gameObject.SetActive(false);
			Destroy(this);
		}
		if(CanvasWidth == 0)
        {
			CanvasWidth = Mathf.RoundToInt(GameObject.Find("Canvas").GetComponent<CanvasScaler>().referenceResolution.x);
		}
	}

	//Detect when Cursor enters the GameObject	
	public void OnPointerEnter(PointerEventData eventData)
	{
		hoverText.gameObject.SetActive(true);
		hoverText.position = new Vector3(eventData.position.x, eventData.position.y);

		if (width > 0)
			hoverText.sizeDelta = new Vector2(width, 20);

		hoverText.GetComponentInChildren<Text>().text = info;
		// Converts half the panel width from canvas reference units to pixels: width 250,
		// reference 1920 and screen 960 give 62.5, and the panel is moved left so it ends at the
		// screen edge.
		float halfWidth = hoverText.sizeDelta.x / 2 * Screen.width / CanvasWidth;
		if((hoverText.position.x + halfWidth) > Screen.width)
        {
			hoverText.position = new Vector3(Screen.width - halfWidth, hoverText.position.y, hoverText.position.z);
		}
	}

	//Detect when Cursor leaves the GameObject
	public void OnPointerExit(PointerEventData eventData)
	{
		hoverText.gameObject.SetActive(false);
	}
}
