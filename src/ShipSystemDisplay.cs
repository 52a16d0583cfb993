/*
 * Keeps a UI image over a ship component's screen position, using the component's ship_ref sprite,
 * and removes itself once that sprite is null.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShipSystemDisplay : MonoBehaviour {

    ShipComponent comp;
    Image image_comp;
    RectTransform rect_trans;

    /// <summary>
    /// Must be called before updateDisplay, because it caches the Image and RectTransform that
    /// updateDisplay writes to.
    /// </summary>
    public void setDisplayComponent(ShipComponent comp) {
        this.comp = comp;
        this.image_comp = GetComponent<Image>();
        this.rect_trans = GetComponent<RectTransform>();
        updateDisplay();
    }

    public void updateDisplay() {
        if(comp.ship_ref.img == null) {
            Destroy(gameObject);
            return;
        }

        image_comp.sprite = comp.ship_ref.img;
        rect_trans.position = Camera.main.WorldToScreenPoint(comp.transform.position);
    }

}
