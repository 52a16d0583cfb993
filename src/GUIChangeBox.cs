/*
 * A clickable colour swatch: each pointer click flips isChecked and tints the Image with
 * enabledColor or disabledColor, and Start applies the first colour.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class GUIChangeBox : MonoBehaviour, IPointerClickHandler
{
    public bool isChecked = true;

    //different colors
    public Color enabledColor;
    public Color disabledColor;

    // Start is called before the first frame update
    void Start()
    {
        updateImage();
    }

    private void Toggle()
    {
        isChecked = !isChecked;
        updateImage();
    }

    private void updateImage()
    {
        // Setting isChecked from outside after Start shows no new colour until the next click.
        if(isChecked)
            GetComponent<Image>().color = enabledColor;
        else
            GetComponent<Image>().color = disabledColor;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        Toggle();
    }
}
