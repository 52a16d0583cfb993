/*
 * Holds the scene's catalogue of ship type definitions, plus the shared explosion prefab and
 * shield animator, behind a static instance set in Awake.
 */
using UnityEngine;

public class ShipTypes : MonoBehaviour {
    
    [SerializeField]
    public ShipTypeDefinition[] ship_types;

    public static ShipTypes current;

    public GameObject explosionPrefab;
    public RuntimeAnimatorController animator;

    private void Awake() {
        current = this;
    }

    /// <summary>
    /// Linear search returning the first definition whose type matches, or null when none is
    /// configured.
    /// </summary>
    public ShipTypeDefinition getDefintionFromType(ShipTypeDefinition.Type type) {
        foreach(ShipTypeDefinition d in ship_types) {
            if(d.type.Equals(type)) {
                return d;
            }
        }
        return null;
    }

    

}




[System.Serializable]
public class ShipTypeDefinition {
    public string ShipName;
    public Type type;
    public bool isCommandShip;
    public Sprite unitIcon;
    public GameObject shipPrefab;

    /// <summary>
    /// Explosion scale for the type, copied onto the explosion object when the ship dies; it
    /// defaults to 20 on every axis.
    /// </summary>
    public Vector3 explosionScale = new Vector3(20, 20, 20);
    public float previewScale = 1;

    public enum Type {
        USS_Enterprise,
        Hunter,
        SuperStarDestroyer,
        Apollo,
        Dacia,

    }
}
