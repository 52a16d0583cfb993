/*
 * Runs one ship's per-frame life in the battle, so several other scripts steer and damage it
 * through this class. Start caches child ShipComponents and the selection marker, tints the player
 * fleet and assigns a team layer. Once a second, FixedUpdate regenerates energy and spends it on
 * shields. Update turns the ship toward target_position and drives it there. Orders reach it
 * through setTargetVector, AttackTarget and CeaseFire. Damage arrives through DoDamage, which
 * drains shields before hull, wakes the AI, plays shield animations and destroys the ship at zero
 * health.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShipController : MonoBehaviour {
    public float max_health = 1000;
    public float health = 1000;

    public float max_shield = 1000;
    public float shield = 1000;
    public float shieldRegenPerTick = 5;

    public float max_energy = 1000;
    public float energy = 1000;
    public float energy_regen = 4;

    public ShipComponent[] components;

    public float rotation_speed = 3;

    public bool hasShields = false;
    public bool shieldRegen = true;

    public bool isHunter = false;

    public float max_speed = 100;
    /// <summary>
    /// Working copies of max_speed and max_accleration that movement actually reads; Start resets
    /// them from the base values.
    /// </summary>
    public float max_speed_temp = 100;
    public float current_speed = 0;

    public float max_accleration = 10;
    public float max_accleration_temp = 10;
    public Vector3 target_position;

    public float healthBarOffset;

    /// <summary>
    /// DoDamage appends an enemy damager on every hit, and only when an AI component is present, so
    /// the same ship can appear many times.
    /// </summary>
    public List<ShipController> attackers = new List<ShipController>();

    public TEAM team_membership;
    public ShipTypeDefinition.Type ship_type;

    public enum TEAM {
        TEAM1,
        TEAM2,
        TEAM3,
        TEAM4
    }

    public bool isSelected;

    Transform selectionIndicator;

    public AudioSource audioSource;

    /// <summary>
    /// Accumulates fixed-step time so that regeneration happens once per elapsed second, not once
    /// per physics step.
    /// </summary>
    private float timeOver = 0;

    // Use this for initialization
    void Start() {
        target_position = transform.position;

        components = transform.GetComponentsInChildren<ShipComponent>();
        selectionIndicator = transform.Find("SelectionIndicator");

        // Only TEAM1 ships get the save game's fleet colour, applied to every Hull material named
        // Accent, as shared or as an instance.
        if (team_membership == TEAM.TEAM1) {
            //Change Fleet color
            Material[] materials = transform.Find("Hull").GetComponent<MeshRenderer>().materials;
            foreach (Material material in materials) {
                if (material.name.Equals("Accent") || material.name.Equals("Accent (Instance)")) {
                    material.color = SaveGame.current.fleetColor;
                }
            }
        }

        audioSource = gameObject.AddComponent<AudioSource>();
        audioSource.spatialBlend = 1;


        // The layer follows the team, so team-based collision and raycast filtering work from the
        // first frame.
        this.gameObject.layer = getLayer(team_membership);

        max_accleration_temp = max_accleration;
        max_speed_temp = max_speed;
    }

    private void FixedUpdate() {
        timeOver += Time.fixedDeltaTime;

        if (timeOver >= 1) {
            timeOver = 0;
            energy += energy_regen;
            if (energy > max_energy) {
                energy = max_energy;
            }

            // Shields regenerate only while above zero, so a ship whose shield was knocked out
            // stays unshielded until ReinitializeSystems restores a quarter. Example: energy 998
            // plus regen 4 is clamped to 1000, and one 5-point shield tick then leaves 995.
            if (hasShields && shieldRegen && shield < max_shield && shield > 0 && energy > shieldRegenPerTick) {
                shield += shieldRegenPerTick;
                if (shield > max_shield) {
                    shield = max_shield;
                }
                energy -= shieldRegenPerTick;
            }
            if (energy < 0) {
                energy = 0;
            }
        }
    }

    public void setSelected(bool isSelected) {
        this.isSelected = isSelected;
        selectionIndicator.gameObject.SetActive(isSelected);
    }

    public void setTargetVector(Vector3 towards) {
        target_position = towards;
        float distance = Vector3.Distance(transform.position, towards);

        // Orders closer than 15 units in 3D are ignored, and the ship holds its current position.
        if (distance < 15) {
            target_position = transform.position;
        }

    }


    void Update() {
        // Distance is measured on the X/Z plane only, so height differences never keep a ship
        // moving.
        float dis2d = Vector2.Distance(new Vector2(transform.position.x, transform.position.z), new Vector2(target_position.x, target_position.z));

        if (dis2d > 2) {

            Vector3 tar = target_position - transform.position;
            Quaternion tarQuat = Quaternion.LookRotation(tar);

            // The look rotation is flipped 180 degrees because the ship advances along its local
            // -Z axis, as the Translate call below shows.
            transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.AngleAxis(180, Vector3.up) * tarQuat, rotation_speed * Time.deltaTime);

            current_speed += max_accleration_temp * Time.deltaTime;

            if (current_speed > max_speed_temp) {
                current_speed = max_speed_temp;
            }

            // Within 100 units, speed is set proportionally instead of accelerated, with a floor
            // at 10 units. Example: at 50 units with max 100 the speed is 50, and at 5 units it is
            // 10, until the ship stops inside 2 units.
            if (dis2d < 100) {
                current_speed = ((dis2d < 10 ? 10 : dis2d) / 100) * max_speed_temp;
            }

            transform.Translate(new Vector3(0, 0, -current_speed * Time.deltaTime));
            GUIController.current.MoveEvent();
        } else {
            current_speed = 0;
        }
    }

    private void OnMouseEnter() {
        if (team_membership == TEAM.TEAM1) {
            GUIController.current.setCursor(GUIController.CURSOR_HOVER);
        } else {
            GUIController.current.setCursor(GUIController.CURSOR_ATTACK);
        }

        // The ship panel opens only when the cursor is above the bottom 30% of the screen, since
        // mouse Y counts from the bottom, and never for hunters.
        if (Input.mousePosition.y > (Screen.height / 100f) * 30 && !isHunter) {
            GUIController.current.setShipForDisplay(this);
        }
    }
    private void OnMouseExit() {
        GUIController.current.setCursor(GUIController.CURSOR_DEFAULT);
        GUIController.current.removeShipDisplay();
    }

    public void AttackTarget(Transform t) {
        foreach (ShipComponent c in components) {
            c.Attack(t);
        }
    }

    public void CeaseFire() {
        foreach (ShipComponent c in components) {
            c.CeaseFire();
        }
    }

    public void RestartSystems() {
        // start shield fade-in animation
        var an = gameObject.AddComponent<Animator>();
        an.runtimeAnimatorController = ShipTypes.current.animator;
        an.Play("ShieldFadeIn");
    }

    public void ReinitializeSystems() {
        energy = 0;
        // Brings shields back at a quarter of maximum with no energy, which lets FixedUpdate's
        // shield > 0 check allow regeneration again.
        shield = max_shield/ 4f;
        try {
            Destroy(GetComponent<Animator>());
        } catch {}
    }

    public void DoDamage(ShipController damager, float hullDamage, float shieldDamage, bool ignoreShields) {

        if (damager != null && damager.team_membership != team_membership) {
            AI ai = GetComponent<AI>();
            if (ai != null) {
                attackers.Add(damager);
                if (ai.AIState == AI.State.IDLE) {
                    ai.changeStateToAttacked();
                }
            }
        }

        // Shield damage never spills into the hull. A hit that empties the shield only starts the
        // fade-out, and hull damage applies from the next hit.
        if (ignoreShields || !hasShields) {
            health -= hullDamage;
        } else {
            if (shield > 0) {
                shield -= shieldDamage;
                if (shield <= 0) {
                    // start shield stop animation
                    var an = gameObject.AddComponent<Animator>();
                    an.runtimeAnimatorController = ShipTypes.current.animator;
                    an.Play("ShieldFadeOut");
                }
            } else {
                health -= hullDamage;
            }
        }


        if (health <= 0) {
            // Any exception while spawning the explosion or updating the GUI is swallowed, so
            // Destroy always runs for a dead ship.
            try {
                GameObject go = Instantiate(ShipTypes.current.explosionPrefab, transform.Find("Hull").position, transform.rotation);
                go.transform.localScale = ShipTypes.current.getDefintionFromType(ship_type).explosionScale;

                GUIController.current.removeShipFromSelection(this);
                GUIController.current.removeShipDisplayIfIsShipController(this);
            } catch {

            }
            Destroy(gameObject);
        } else {
            GUIController.current.updateHealthBarIfVisible(this);
        }
    }

    public void HideShieldObject() {
        transform.Find("Shield").gameObject.SetActive(false);
        try {
            // Disables and then removes whichever Animator the shield fade added, so later fades
            // can add a fresh one.
            GetComponent<Animator>().enabled = false;
            Destroy(GetComponent<Animator>());
        } catch {
        }
        GUIController.current.updateShipSelectionSystemError();
    }

    public void ShowShieldObject() {
        transform.Find("Shield").gameObject.SetActive(true);
    }

    /// <summary>
    /// Maps teams to layers 28–31 and falls back to layer 0 for any other value.
    /// </summary>
    public static int getLayer(ShipController.TEAM t) {
        switch (t) {
            case TEAM.TEAM1: return 28; // Team1
            case TEAM.TEAM2: return 29; // Team2
            case TEAM.TEAM3: return 30; // Team3
            case TEAM.TEAM4: return 31; // Team4
        }
        return 0;
    }
}
