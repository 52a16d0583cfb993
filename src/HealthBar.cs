/*
 * Keeps one on-screen bar group above a ship, showing health, shield and energy as fill amounts.
 * setDisplayComponent must run first because it caches the RectTransform that updateDisplay moves.
 * GUIController creates these bars and calls updateDisplay to refresh them.
 */
using UnityEngine;
using UnityEngine.UI;

using Random = UnityEngine.Random;
using Debug = UnityEngine.Debug;
using Mathf = UnityEngine.Mathf;

public class HealthBar : MonoBehaviour {

    private RectTransform rect_trans;
    [HideInInspector]
    public ShipController shipController;

    public Image healthBar;
    public Image shieldBar;
    public Image energyBar;

    public void setDisplayComponent(ShipController shipController) {
        this.shipController = shipController;
        rect_trans = GetComponent<RectTransform>();

        updateDisplay();
    }

    public void updateDisplay() {
        if (shipController == null) {
            // A destroyed ship compares equal to null in Unity, so its bar removes itself on the
            // next refresh.
            Destroy(this.gameObject);
            return;
        }

        setHealthDisplay(shipController.health, shipController.max_health);
        setShieldDisplay(shipController.shield, shipController.max_shield);
        setEnergyDisplay(shipController.energy, shipController.max_energy);

        // The bar sits healthBarOffset units above the ship, projected into screen space.
        rect_trans.position = Camera.main.WorldToScreenPoint(shipController.transform.position + new Vector3(0, shipController.healthBarOffset, 0));

        // A positive z means the point is in front of the camera; bars for points behind it are
        // hidden.
        if (rect_trans.position.z > 0) {
            this.gameObject.SetActive(true);
            if (shipController.hasShields) {
                // The width uses integer division, so a 1920-pixel screen gives 274.
                rect_trans.sizeDelta = new Vector2(Screen.width / 7, 30);
            } else {
                if (shipController.isHunter) {
                    // Ships without shields that are hunters show only the health bar, in a
                    // smaller size.
                    shieldBar.transform.parent.gameObject.SetActive(false);
                    energyBar.transform.parent.gameObject.SetActive(false);
                    rect_trans.sizeDelta = new Vector2(Screen.width / 15, 10);
                } else {
                    shieldBar.transform.parent.gameObject.SetActive(false);
                    rect_trans.sizeDelta = new Vector2(Screen.width / 7, 18);
                }
            }
        } else {
            this.gameObject.SetActive(false);
        }
    }

    public void setHealthDisplay(float current, float max) {
        setHealthDisplay(100 * (current / max));
    }

    public void setHealthDisplay(float percent) {
        setFillAmount(healthBar, percent);
    }

    public void setShieldDisplay(float current, float max) {
        setShieldDisplay(100 * (current / max));
    }

    public void setShieldDisplay(float percent) {
        setFillAmount(shieldBar, percent);
    }

    public void setEnergyDisplay(float current, float max) {
        setEnergyDisplay(100 * (current / max));
    }

    public void setEnergyDisplay(float percent) {
        setFillAmount(energyBar, percent);
    }

    private void setFillAmount(Image img, float percent) {
        if (percent > 100) {
            percent = 100;
        }
        if (percent < 0) {
            percent = 0;
        }
        // Percentages are clamped to 0–100 first; for example, 30 health of 120 gives 25 percent
        // and a fill of 0.25.
        img.fillAmount = percent / 100.0f;
    }

}
