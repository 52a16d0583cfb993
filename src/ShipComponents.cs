/*
 * Defines the ComponentType values and the per-type settings for ship components, such as health,
 * energy use, reload delay and weapon data. ShipComponents holds the configured definitions behind
 * the static current and looks them up by type.
 */
using UnityEngine;

using Random = UnityEngine.Random;
using Debug = UnityEngine.Debug;
using Mathf = UnityEngine.Mathf;

[System.Serializable]
public class ShipComponentDefinition {

    public enum ComponentType { THRUSTERS = 0, PLASMA_TURRET = 1, LASER_TURRET = 2, MISSLE_TURRET= 3, MISSLE_DEFENSE=4, HANGAR=5, REACTOR = 6, COMMAND_BRIDGE = 7, SCANNER = 8, SHIELD_GENERATOR = 9 }

    public ComponentType type;
    public string name = string.Empty;
    public Sprite img;

    public float max_health = 100;
    public float energy_usage = 1;
    public float reload_delay = 2;
    public float speedMultiplier = 1;

    public GameObject weapon_projectile;
    public AudioClip weapon_sound;
    public float lifetime = 5;

    public float damage_against_shields = 1;
    public float damage_against_hull = 1;
    
    public bool ignoreShields;
}

public class ShipComponents : MonoBehaviour {

    [SerializeField]
    public ShipComponentDefinition[] shipComponents;
    /// <summary>
    /// Set in Awake; ShipComponent.Start reads it, so it must be set before ship components start.
    /// </summary>
    public static ShipComponents current;

    private void Awake() {
        current = this;
    }

    /// <summary>
    /// This is a linear search that returns the first definition with a matching type, or null if
    /// no definition matches.
    /// </summary>
    public ShipComponentDefinition GetDefinitionOfComponent(ShipComponentDefinition.ComponentType type) {
        foreach (ShipComponentDefinition component in shipComponents) {
            if (component.type == type) {
                return component;
            }
        }
        return null;
    }

    /// <summary>
    /// Uses the same first-match search but returns only the sprite, or null if no definition
    /// matches.
    /// </summary>
    public Sprite GetImageOfComponent(ShipComponentDefinition.ComponentType type) {
        foreach (ShipComponentDefinition component in shipComponents) {
            if (component.type == type) {
                return component.img;
            }
        }

        return null;
    }
}
