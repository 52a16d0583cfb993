/*
 * Holds the chosen settings for a game and carries them across scene loads, with current as the
 * single shared instance.
 */
using UnityEngine;

using Random = UnityEngine.Random;
using Debug = UnityEngine.Debug;
using Mathf = UnityEngine.Mathf;

public class SaveGame : MonoBehaviour {
    public static SaveGame current;

    public int command_ship_index = 0;
    public string fleet_name = "Continuity One";
    public string command_ship_name = "DevOne";
    public Color fleetColor = Color.white;
    public bool isNewGame = true;

    public bool allowFriendlyFire = true;

    void Awake() {
        // Any later SaveGame is destroyed, so the first one and its settings survive.
        if (current != null) {  
            Destroy(this.gameObject);
            return;
        }

        current = this;
        DontDestroyOnLoad(this.gameObject);
    }
}
