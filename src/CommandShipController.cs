/*
 * Writes the save game's command ship name into every TextMesh under this ship, including inactive
 * ones, and then shows them.
 */
using UnityEngine;

using Random = UnityEngine.Random;
using Debug = UnityEngine.Debug;
using Mathf = UnityEngine.Mathf;

public class CommandShipController : MonoBehaviour {

    // Start is called before the first frame update
    void Start() {
        foreach (TextMesh tm in this.GetComponentsInChildren<TextMesh>(true)) {
            tm.text = SaveGame.current.command_ship_name;
            tm.gameObject.SetActive(true);
        }
    }
}
