/*
 * Acts as the central HUD and selection manager, reached through the static current. Ships go into
 * selected_ships while table counts them per ship_type, and each change rebuilds the unit panel
 * from table and shows or removes hover health bars. One ship at a time can be shown in detail,
 * with one system entry per component plus its health bar. Move, attack and cease-fire orders go
 * from the selection to the ships, and move and attack orders place markers under MarkerParent.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

public class GUIController : MonoBehaviour {

    /// <summary>
    /// Set in Awake, so the last GUIController to wake becomes the one other code reaches.
    /// </summary>
    public static GUIController current;

    public RectTransform Canvas;

    private ShipController display = null;
    public Transform shipdata_display_pane;
    public GameObject systemDisplayPrefab;

    public Transform shipHealthDisplayPaneHover;
    public GameObject healthBarPrefab;

    public RectTransform DragBox;

    public Transform MarkerParent;
    public GameObject navMarkerPrefab;
    public GameObject attackMarkerPrefab;

    public Transform unitPanel;
    public GameObject unitSelectionItem;

    public Image ShipImage;
    public Text ShipName;

    public Transform pauseMenu;

    public Texture2D[] cursors;
    /// <summary>
    /// Indices into cursors, passed to setCursor.
    /// </summary>
    public static int CURSOR_DEFAULT = 0;
    public static int CURSOR_HOVER = 1;
    public static int CURSOR_ATTACK = 2;

    public List<ShipController> selected_ships = new List<ShipController>();
    /// <summary>
    /// Maps each ShipTypeDefinition.Type in the selection to an int count of selected ships of that
    /// type; an entry is removed once its count reaches zero.
    /// </summary>
    public Hashtable table = new Hashtable();

    /// <summary>
    /// Set to the fixed step by FixedUpdate and reset by MoveEvent, so displays refresh at most
    /// once per physics step however often MoveEvent is called.
    /// </summary>
    private float time = 0;

    private void Awake() {
        current = this;
        // table is still empty here, so this call only clears any children already under
        // unitPanel.
        updateShipSelectionDisplay();
    }

    private void FixedUpdate() {
        time = Time.fixedDeltaTime;
    }

    // Update is called once per frame
    private void Update() {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            TogglePauseMenu();
        }
    }

    public void setCursor(int index) {
        // The hotspot is the texture's top-left corner.
        Cursor.SetCursor(cursors[index], Vector2.zero, CursorMode.Auto);
    }

    public void TogglePauseMenu() {
        pauseMenu.gameObject.SetActive(!pauseMenu.gameObject.activeSelf);
    }

    public void BackToMainMenu() {
        // Unity's null check treats the destroyed SaveGame as null, so a SaveGame that wakes
        // afterwards passes its current != null test and registers itself.
        Destroy(SaveGame.current.gameObject);
        SceneManager.LoadScene("main_menu");
    }

    public void MoveEvent() {
        // A second call within the same physics step finds time at zero and does nothing.
        if (time > 0) {
            time = 0;
            foreach (Transform child in shipdata_display_pane.transform) {
                child.GetComponent<ShipSystemDisplay>().updateDisplay();
            }

            foreach (Transform child in shipHealthDisplayPaneHover.transform) {
                child.GetComponent<HealthBar>().updateDisplay();
            }
        }

    }

    public void setShipForDisplay(ShipController to_display) {
        // Clears the previous ship's entries and its health bar, unless that ship is selected,
        // before the new one is shown.
        removeShipDisplay();
        display = to_display; //Set reference

        foreach (ShipComponent component in display.components) {
            GameObject item = Instantiate<GameObject>(systemDisplayPrefab, shipdata_display_pane);
            ShipSystemDisplay disp = item.GetComponent<ShipSystemDisplay>();
            disp.setDisplayComponent(component);
        }

        showHealthBar(to_display);
    }

    public void removeShipDisplay() {
        foreach (Transform child in shipdata_display_pane) {
            Destroy(child.gameObject);
        }

        removeHealthBar(display);

        display = null;
    }

    public void removeShipDisplayIfIsShipController(ShipController sc) {
        if (display != null && display.Equals(sc)) {
            removeShipDisplay();
        }
    }

    public void showHealthBar(ShipController sc) {
        if (sc == null) {
            return;
        }

        // Each ship gets at most one hover health bar.
        foreach (Transform child in shipHealthDisplayPaneHover.transform) {
            if (child.GetComponent<HealthBar>().shipController.Equals(sc)) {
                return;
            }
        }


        GameObject item = Instantiate<GameObject>(healthBarPrefab, shipHealthDisplayPaneHover);
        HealthBar hpBar = item.GetComponent<HealthBar>();
        hpBar.setDisplayComponent(sc);
    }

    public void updateHealthBarIfVisible(ShipController sc) {
        if (sc == null) {
            return;
        }

        foreach (Transform child in shipHealthDisplayPaneHover.transform) {
            if (child.GetComponent<HealthBar>().shipController.Equals(sc)) {
                child.GetComponent<HealthBar>().updateDisplay();
                return;
            }
        }
    }

    public void removeHealthBar(ShipController sc) {
        if (sc == null) {
            return;
        }

        // Selected ships keep their health bar when hover or detail display ends.
        if (sc.isSelected) {
            return;
        }

        // Every bar belonging to sc is destroyed, not only the first.
        foreach (Transform child in shipHealthDisplayPaneHover.transform) {
            if (child.GetComponent<HealthBar>().shipController.Equals(sc)) {
                Destroy(child.gameObject);
            }
        }
    }

    public void updateShipSelectionDisplay() {
        foreach (Transform child in unitPanel) {
            Destroy(child.gameObject);
        }

        // One SelectionItem is built per ship type, carrying that type's selected count.
        foreach (ShipTypeDefinition.Type t in table.Keys) {
            GameObject item = Instantiate<GameObject>(unitSelectionItem, unitPanel);
            SelectionItem it = item.GetComponent<SelectionItem>();
            it.setData(ShipTypes.current.getDefintionFromType(t), (int)table[t], ShipTypes.current.getDefintionFromType(t).ShipName);
        }
    }

    public void updateShipSelectionSystemError() {
        foreach (SelectionItem si in unitPanel.GetComponentsInChildren<SelectionItem>()) {
            si.checkSystemError();
        }
    }


    public void setDragBox(float x, float y, float width, float height) {
        // Any argument of -1 hides the box.
        if (x == -1 || y == -1 || width == -1 || height == -1) {
            DragBox.gameObject.SetActive(false);
            return;
        }
        DragBox.gameObject.SetActive(true);

        // The size is converted from screen pixels to canvas units; a 200-pixel drag on a
        // 1920-wide screen with a 960-wide canvas gives a width of 100.
        width = (width / Screen.width) * Canvas.sizeDelta.x;
        height = (height / Screen.height) * Canvas.sizeDelta.y;

        DragBox.sizeDelta = new Vector2(width, height);
        // The position is set directly from the screen coordinates, without that scaling.
        DragBox.transform.position = new Vector3(x, y, 0);
    }

    public void setShipAsSelection(ShipController sc) {
        removeShipsFromSelection();
        addShipToSelection(sc);
    }

    public void addShipToSelection(ShipController sc) {
        // This guard stops a ship from being counted twice in table.
        if (selected_ships.Contains(sc)) {
            return;
        }

        selected_ships.Add(sc);
        sc.setSelected(true);


        if (table.ContainsKey(sc.ship_type)) {
            table[sc.ship_type] = ((int)table[sc.ship_type]) + 1;
        } else {
            table[sc.ship_type] = 1;
        }

        showHealthBar(sc);
        updateShipSelectionDisplay();
    }

    public void removeShipFromSelection(ShipController sc) {
        // Remove returns false if sc was not selected; the count then stays as it is, but
        // setSelected(false) and the display refresh still run.
        bool wasSelected = selected_ships.Remove(sc);

        sc.setSelected(false);

        if (wasSelected && table.ContainsKey(sc.ship_type)) {
            table[sc.ship_type] = ((int)table[sc.ship_type]) - 1;

            if (((int)table[sc.ship_type]) <= 0) {
                table.Remove(sc.ship_type);
            }
        }

        updateShipSelectionDisplay();
        removeHealthBar(sc);
    }

    public void toggleShipSelection(ShipController sc) {
        if (selected_ships.Contains(sc)) {
            removeShipFromSelection(sc);
        } else {
            addShipToSelection(sc);
        }

        // Brings the ship's own selected flag into line with the list after either branch.
        sc.setSelected(selected_ships.Contains(sc));
    }

    public void removeShipsFromSelection() {
        // setSelected(false) comes before removeHealthBar, which skips ships whose isSelected is
        // still true.
        foreach (ShipController sc in selected_ships) {
            sc.setSelected(false);
            removeHealthBar(sc);
        }

        selected_ships.Clear();

        table.Clear();
        updateShipSelectionDisplay();
    }

    public void moveShipsTowards(Vector3 towards) {
        if (selected_ships.Count > 1) {

            // This is the bounding box of the selection on the XZ plane, with the Vector2's y
            // holding world z.
            Vector2 minpos = new Vector2(float.MaxValue, float.MaxValue), maxpos = new Vector2(float.MinValue, float.MinValue);
            // Despite their names, these end up holding the lowest speed and acceleration in the
            // selection, so the slowest ship sets the pace for the whole group.
            float max_speed = float.MaxValue;
            float max_accel = float.MaxValue;

            foreach (ShipController sc in selected_ships) {
                if (sc.transform.position.x < minpos.x) {
                    minpos.x = sc.transform.position.x;
                }

                if (sc.transform.position.x > maxpos.x) {
                    maxpos.x = sc.transform.position.x;
                }

                if (sc.transform.position.z < minpos.y) {
                    minpos.y = sc.transform.position.z;
                }

                if (sc.transform.position.z > maxpos.y) {
                    maxpos.y = sc.transform.position.z;
                }

                if (sc.max_speed < max_speed) {
                    max_speed = sc.max_speed;
                }

                if (sc.max_accleration < max_accel) {
                    max_accel = sc.max_accleration;
                }
            }

            // The centre of the bounding box, used as the formation's reference point.
            Vector2 origin = Vector2.Lerp(minpos, maxpos, 0.5f);

            int amount = selected_ships.Count;

            // Up to 50 ships each get a marker at their own destination; a larger selection gets
            // one marker at the clicked point.
            if (amount <= 50) {
                foreach (ShipController sc in selected_ships) {
                    if (sc.team_membership == ShipController.TEAM.TEAM1) {
                        sc.max_accleration_temp = max_accel;
                        sc.max_speed_temp = max_speed;
                        // Each ship keeps its offset from the centre; with the centre at (0,0), a
                        // ship at (10,5) and towards (100,0,50), dist is (-10,-5) and the target
                        // is (110,0,55).
                        Vector2 dist = (origin - new Vector2(sc.transform.position.x, sc.transform.position.z));
                        Vector3 newpos = towards - new Vector3(dist.x, 0, dist.y);
                        sc.setTargetVector(newpos);
                        insertNewPosMarker(new Vector2(newpos.x, newpos.z));
                    }
                }
            } else {
                insertNewPosMarker(new Vector2(towards.x, towards.z));
                foreach (ShipController sc in selected_ships) {
                    if (sc.team_membership == ShipController.TEAM.TEAM1) {
                        sc.max_accleration_temp = max_accel;
                        sc.max_speed_temp = max_speed;
                        Vector2 dist = (origin - new Vector2(sc.transform.position.x, sc.transform.position.z));
                        Vector3 newpos = towards - new Vector3(dist.x, 0, dist.y);
                        sc.setTargetVector(newpos);
                    }
                }
            }
        } else if (selected_ships.Count == 1) {
            // A single selected ship not on TEAM1 receives no order.
            if (selected_ships[0].team_membership == ShipController.TEAM.TEAM1) {
                selected_ships[0].setTargetVector(towards);
                // A lone ship moves at its own limits instead of the group cap left by an earlier
                // group move.
                selected_ships[0].max_speed_temp = selected_ships[0].max_speed;
                selected_ships[0].max_accleration_temp = selected_ships[0].max_accleration;
                insertNewPosMarker(new Vector2(towards.x, towards.z));
            }
        }
    }

    public void AttackWithSelection(ShipController target) {
        if (selected_ships.Count > 0) {
            // The target's child named "Hull" is what the attacking ships aim at.
            Transform hull = target.transform.Find("Hull");
            insertAttackMarker(new Vector2(target.transform.position.x, target.transform.position.z));

            foreach (ShipController sc in selected_ships) {
                if (sc.team_membership == ShipController.TEAM.TEAM1) {
                    // Only TEAM1 ships take the order, but the marker is placed either way.
                    sc.AttackTarget(hull);
                }
            }
        }
    }

    public void CeaseFireWithSelection() {
        if (selected_ships.Count > 0) {
            foreach (ShipController sc in selected_ships) {
                // Unlike the move and attack orders, this reaches every selected ship regardless
                // of team.
                sc.CeaseFire();
            }
        }
    }

    private void insertNewPosMarker(Vector2 vec) {
        // Markers sit on the y = 0 plane with the prefab's own rotation.
        Instantiate<GameObject>(navMarkerPrefab, new Vector3(vec.x, 0, vec.y), navMarkerPrefab.transform.rotation, MarkerParent);
    }

    private void insertAttackMarker(Vector2 vec) {
        Instantiate<GameObject>(attackMarkerPrefab, new Vector3(vec.x, 0, vec.y), attackMarkerPrefab.transform.rotation, MarkerParent);
    }

}
