/*
 * Runs the new-game menu. It cycles through ship types flagged as command ships and shows a tinted
 * hull preview with that ship's name and icon. It stores fleet colour and friendly-fire choices.
 * Starting a game copies names and the chosen ship index into SaveGame.current before loading the
 * game scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour
{
	public Image newGameShipPreview;

	public Transform shipPreviewParent;

	public Text newGameShipPreviewText;

	/// <summary>
	/// Starting at -1 makes Start's NextShip select the first command ship.
	/// </summary>
	private int shipSelectionIndex = -1;

	private void Start()
	{
		NextShip();
	}

	public void ExitGame()
	{
		Application.Quit();
	}

	public void StartNewGame()
	{
		InputField fleetNameField = GameObject.Find("FleetNamePanel").GetComponentInChildren<InputField>();
		InputField shipNameField = GameObject.Find("ShipNamePanel").GetComponentInChildren<InputField>();
		SaveGame.current.isNewGame = true;
		// An empty field falls back to the placeholder's text, so the shown default name is saved.
		SaveGame.current.fleet_name = fleetNameField.text.Length <= 0 ? fleetNameField.placeholder.GetComponent<Text>().text : fleetNameField.text;
		SaveGame.current.command_ship_name = shipNameField.text.Length <= 0 ? shipNameField.placeholder.GetComponent<Text>().text : shipNameField.text;
		// Stays -1 if no command ship was ever found.
		SaveGame.current.command_ship_index = shipSelectionIndex;
		SceneManager.LoadScene("game");
	}

	public void NextShip()
	{
		ChangeImage(1);
	}

	public void UpdateShip()
	{
		ChangeImage(0);
	}

	/// <summary>
	/// Direction 0 redraws the current ship, positive searches forward and negative backward,
	/// wrapping around; e.g. with command ships at 2 and 5 and index 5, forward finds nothing after
	/// 5 and wraps to 2.
	/// </summary>
	private void ChangeImage(int direction)
	{
		int index = -1;
		if (direction == 0)
		{
			index = shipSelectionIndex;
		}
		else if (direction > 0)
		{
			for (int i = shipSelectionIndex + 1; i < ShipTypes.current.ship_types.Length; i++)
			{
				if (ShipTypes.current.ship_types[i].isCommandShip)
				{
					index = i;
					break;
				}
			}
			if (index == -1)
			{
				for (int i = 0; i < ShipTypes.current.ship_types.Length; i++)
				{
					if (ShipTypes.current.ship_types[i].isCommandShip)
					{
						index = i;
						break;
					}
				}
			}
		}
		else
		{
			for (int i = shipSelectionIndex - 1; i >= 0; i--)
			{
				if (ShipTypes.current.ship_types[i].isCommandShip)
				{
					index = i;
					break;
				}
			}
			if (index == -1)
			{
				for (int i = ShipTypes.current.ship_types.Length - 1; i >= 0; i--)
				{
					if (ShipTypes.current.ship_types[i].isCommandShip)
					{
						index = i;
						break;
					}
				}
			}
		}
		// With no command ship, or a redraw while still at -1, the preview and selection stay
		// unchanged.
		if (index == -1)
		{
			return;
		}
		// Destroy is deferred to the end of the frame, so clearing the old preview does not
		// disturb this loop.
		foreach (Transform item in shipPreviewParent)
		{
			Destroy(item.gameObject);
		}
		GameObject preview = Instantiate(ShipTypes.current.ship_types[index].shipPrefab.transform.Find("Hull").gameObject, shipPreviewParent);
		// E.g. a hull scale of 100 with previewScale 2 gives 100 / 200 × 2 = 1.
		preview.transform.localScale = preview.transform.localScale / 200f * ShipTypes.current.ship_types[index].previewScale;
		preview.transform.localPosition = Vector3.zero;
		Material[] materials = preview.GetComponent<MeshRenderer>().materials;
		foreach (Material material in materials)
		{
			// Reading materials returns per-renderer copies whose names can carry the "
			// (Instance)" suffix, so both forms are matched.
			if (material.name.Equals("Accent") || material.name.Equals("Accent (Instance)"))
			{
				material.color = SaveGame.current.fleetColor;
			}
		}
		newGameShipPreviewText.text = ShipTypes.current.ship_types[index].ShipName;
		newGameShipPreview.sprite = ShipTypes.current.ship_types[index].unitIcon;
		shipSelectionIndex = index;
	}

	public void PreviousShip()
	{
		ChangeImage(-1);
	}

	public void SetFleetColor(Image colorBox)
	{
		SaveGame.current.fleetColor = colorBox.color;
	}

	public void SetFriendlyFire(Toggle toggle)
	{
		SaveGame.current.allowFriendlyFire = toggle.isOn;
	}
}
