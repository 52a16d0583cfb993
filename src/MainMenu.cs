using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour
{
	public Image newGameShipPreview;

	public Transform shipPreviewParent;

	public Text newGameShipPreviewText;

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
		InputField componentInChildren = GameObject.Find("FleetNamePanel").GetComponentInChildren<InputField>();
		InputField componentInChildren2 = GameObject.Find("ShipNamePanel").GetComponentInChildren<InputField>();
		SaveGame.current.isNewGame = true;
		SaveGame.current.fleet_name = ((componentInChildren.text.Length <= 0) ? componentInChildren.placeholder.GetComponent<Text>().text : componentInChildren.text);
		SaveGame.current.command_ship_name = ((componentInChildren2.text.Length <= 0) ? componentInChildren2.placeholder.GetComponent<Text>().text : componentInChildren2.text);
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

	private void ChangeImage(int direction)
	{
		int num = -1;
		if (direction == 0)
		{
			num = shipSelectionIndex;
		}
		else if (direction > 0)
		{
			for (int i = shipSelectionIndex + 1; i < ShipTypes.current.ship_types.Length; i++)
			{
				if (ShipTypes.current.ship_types[i].isCommandShip)
				{
					num = i;
					break;
				}
			}
			if (num == -1)
			{
				for (int j = 0; j < ShipTypes.current.ship_types.Length; j++)
				{
					if (ShipTypes.current.ship_types[j].isCommandShip)
					{
						num = j;
						break;
					}
				}
			}
		}
		else
		{
			for (int num2 = shipSelectionIndex - 1; num2 >= 0; num2--)
			{
				if (ShipTypes.current.ship_types[num2].isCommandShip)
				{
					num = num2;
					break;
				}
			}
			if (num == -1)
			{
				for (int num3 = ShipTypes.current.ship_types.Length - 1; num3 >= 0; num3--)
				{
					if (ShipTypes.current.ship_types[num3].isCommandShip)
					{
						num = num3;
						break;
					}
				}
			}
		}
		if (num == -1)
		{
			return;
		}
		foreach (Transform item in shipPreviewParent)
		{
			Object.Destroy(item.gameObject);
		}
		GameObject gameObject = Object.Instantiate(ShipTypes.current.ship_types[num].shipPrefab.transform.Find("Hull").gameObject, shipPreviewParent);
		gameObject.transform.localScale = gameObject.transform.localScale / 200f * ShipTypes.current.ship_types[num].previewScale;
		gameObject.transform.localPosition = Vector3.zero;
		Material[] materials = gameObject.GetComponent<MeshRenderer>().materials;
		foreach (Material material in materials)
		{
			if (material.name.Equals("Accent") || material.name.Equals("Accent (Instance)"))
			{
				material.color = SaveGame.current.fleetColor;
			}
		}
		newGameShipPreviewText.text = ShipTypes.current.ship_types[num].ShipName;
		newGameShipPreview.sprite = ShipTypes.current.ship_types[num].unitIcon;
		shipSelectionIndex = num;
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
