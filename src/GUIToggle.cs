/*
 * A button that shows or hides every object in elements, with its child Text reading ">" when
 * shown and "<" when hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUIToggle : MonoBehaviour
{
    public bool show = false;

    public GameObject[] elements;

    // Start is called before the first frame update
    void Start()
    {
        GetComponent<Button>().onClick.AddListener(Toggle);
        // Flipped first so that the following Toggle puts show back and applies it.
        show = !show;
        Toggle();
    }

    public void Toggle()
    {
        show = !show;
        GetComponentInChildren<Text>().text = (show) ? ">":"<";
        foreach (GameObject s in elements)
            s.SetActive(show);
    }
}
