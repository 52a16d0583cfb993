/*
 * Drives one ship subsystem, such as a turret. On Start it looks up its definition by type and
 * finds its ShipController on the direct parent. While Attack has set a target, Update counts time
 * and fires each time reload_delay is passed.
 */
using UnityEngine;

using Random = UnityEngine.Random;
using Debug = UnityEngine.Debug;
using Mathf = UnityEngine.Mathf;

public class ShipComponent : MonoBehaviour {


    [HideInInspector]
    public ShipComponentDefinition ship_ref;

    [SerializeField]
    public ShipComponentDefinition.ComponentType type;

    public float max_health = 100;
    public float current_health = 100;
    public bool enabledComp = true;

    public float time;

    private ShipController shipController;
    private Transform target = null;

    // Start is called before the first frame update
    void Start() {
        ship_ref = ShipComponents.current.GetDefinitionOfComponent(type);
        // Starts the timer up to one second short of reload_delay, so the first shot comes within
        // a second of getting a target and turrets on one ship are spread out.
        time = ship_ref.reload_delay - Random.Range(0f, 1f);
        shipController = transform.parent.GetComponent<ShipController>();
    }

    // Update is called once per frame
    void Update() {
        if (target != null) {
            time += Time.deltaTime;

            if (time > ship_ref.reload_delay) {
                time = 0;
                Shoot();
            }
        }
    }

    public void Attack(Transform target) {
        this.target = target;
    }

    public void CeaseFire() {
        target = null;
    }

    private void Shoot() {
        // A missing projectile prefab or too little energy clears the target and stops firing.
        if (ship_ref.weapon_projectile != null && shipController.energy >= ship_ref.energy_usage) {
            // A disabled component keeps its target but neither fires nor spends energy.
            if (!enabledComp) {
                return;
            }

            if (ship_ref.weapon_sound != null) {
                shipController.audioSource.PlayOneShot(ship_ref.weapon_sound);
            }

            shipController.energy -= ship_ref.energy_usage;
            Vector3 dir = (target.position - this.transform.position);
            Projectile proj = Instantiate<GameObject>(ship_ref.weapon_projectile, this.transform.position, Quaternion.LookRotation(dir), GameObject.Find("Bullets").transform).GetComponent<Projectile>();
            // The projectile never collides with the firing ship's own BoxCollider.
            Physics.IgnoreCollision(proj.GetComponent<BoxCollider>(), this.transform.parent.GetComponent<BoxCollider>());

            ///Setze die Layer des Projektiles
            proj.gameObject.layer = ShipController.getLayer(shipController.team_membership) - 4;

            proj.setTarget(target);
            proj.SetReference(ship_ref);
            proj.setOwner(shipController);
        } else {
            target = null;
        }
    }

}
