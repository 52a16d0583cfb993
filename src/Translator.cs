/*
 * On Awake, loads the language file matching the selected language and rewrites every Text and
 * HoverText in the scene. It looks entries up in a section named after the active scene, keyed by
 * the object's hierarchy path. Only the first match in languages is used, and nothing changes if
 * the language is absent.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Translator : MonoBehaviour {
    
    public string[] languages;
    public string language = "en-US";
    
    private void Awake() {
        foreach(string l in languages) {
            if (l.Equals(language)) {
                INIParser ini = new INIParser();
                ini.Open("Assets/lang/"+l+".txt");

                string sceneName = SceneManager.GetActiveScene().name;

                // FindObjectsOfTypeAll also returns inactive objects, so hidden panels are
                // translated too.
                Text[] allObjects = Resources.FindObjectsOfTypeAll<Text>();

                foreach(Text c in allObjects) {
                    string path = GetGameObjectPath(c.transform);
                    string translation = ini.ReadValue(sceneName, path, null);
                    if (translation != null) {
                        c.text = translation;
                    }
                }

                HoverText[] hovers = Resources.FindObjectsOfTypeAll<HoverText>();
                foreach (HoverText c in hovers) {
                    string path = GetGameObjectPath(c.transform);
                    // Hover hints use the same path key with a :HOVER suffix, so one section can
                    // hold both label and hint.
                    string translation_hover = ini.ReadValue(sceneName, path + ":HOVER", null);
                    if (translation_hover != null) {
                        c.info = translation_hover;
                    }
                }
                break;
            }
        }
    }


    /// <summary>
    /// Builds a dot-joined path from the root down, with spaces turned into underscores. For
    /// example, Start Button under Menu becomes Menu.Start_Button.
    /// </summary>
    static string GetGameObjectPath(Transform transform) {

        string path = transform.name;
        while (transform.parent != null) {
            transform = transform.parent;
            path = transform.name + "." + path;
        }
        return path.Replace(" ", "_");

    }
}
