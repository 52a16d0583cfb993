/*
 * Runs a strategy-style camera rig plus mouse selection and orders for the player's TEAM1 ships.
 * Each Update gathers a translation from scroll wheel, screen-border, middle-drag and axis input,
 * scales it by the current height so moves are faster when zoomed out, and applies it. It then
 * clamps the rig's height and its x/z to the level area. The rig carries the yaw, and the child
 * Camera's pitch is derived from the height. Left-mouse clicks and drags edit
 * GUIController.current's selection, right clicks issue move or attack orders, and typed keys are
 * matched against two cheat phrases.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class CameraController : MonoBehaviour
{
    /// <summary>
    /// Child camera; pitch goes on it and yaw on this object.
    /// </summary>
    private Camera cam;

    //left right scroll if mouse on border
    public bool ScrollOnScrenBorder = false;

    /// <summary>
    /// Set once the mouse moves while the left button is held, and kept until release, so a drag
    /// carries on even when it passes over UI.
    /// </summary>
    private bool wasDragging = false;

    //map area size limitation
    public GameObject CheatCruiser;
    /// <summary>
    /// Half-extent: x and z are clamped to plus or minus this value.
    /// </summary>
    public int LevelAreaSize = 1000;

    /// <summary>
    /// Width in pixels of the screen-border strip that triggers scrolling.
    /// </summary>
    public int ScrollAreaSize = 25;
    public float ScrollAreaSpeedMultiplier = 25;
    public float ScrollSpeedMultiplier = 25;
    public float DragSpeedMultiplier = 1000;
    public int ZoomSpeed = 500;
    /// <summary>
    /// ZoomMin and ZoomMax clamp the rig's y position.
    /// </summary>
    public int ZoomMin = 80;
    public int ZoomMax = 1000;
    /// <summary>
    /// Below this height the pitch blends between minPanning and maxPanning; at or above it the
    /// pitch is maxPanning.
    /// </summary>
    public int StartPanning = 250;
    public int minPanning = 50;
    public int maxPanning = 80;

    public float shiftMultiplier = 1.5f;

    /// <summary>
    /// Screen position where the left button went down; one corner of the drag box.
    /// </summary>
    Vector3 mouse_init_pos = Vector3.zero;

    /// <summary>
    /// Keys typed so far that still form the start of a cheat phrase.
    /// </summary>
    string cheat_str = string.Empty;

    void Awake()
    {
        cam = GetComponentInChildren<Camera>();
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 translate = Vector3.zero;
        //Get the child cam rotation vector
        Vector3 pan = new Vector3(cam.transform.eulerAngles.x, transform.eulerAngles.y, 0);
        // Read before moving; the whole translation is multiplied by it.
        float zoom_level = transform.position.y;


        // zooming
        float zoom = Input.GetAxis("Mouse ScrollWheel");
        if (zoom != 0)
            translate -= Vector3.up * ZoomSpeed * zoom;

        // move when mouse is at screen border
        if (ScrollOnScrenBorder)
        {
            if (Input.mousePosition.x < ScrollAreaSize)
                translate += Vector3.right * -ScrollSpeedMultiplier;
            if (Input.mousePosition.x >= Screen.width - ScrollAreaSize)
                translate += Vector3.right * ScrollSpeedMultiplier;
            if (Input.mousePosition.y < ScrollAreaSize)
                translate += Vector3.forward * -ScrollSpeedMultiplier;
            if (Input.mousePosition.y > Screen.height - ScrollAreaSize)
                translate += Vector3.forward * ScrollSpeedMultiplier;
        }

        // drag with middle mouse button
        if (Input.GetMouseButton(2))
        {
            // Subtracted so the view moves against the mouse.
            translate -= new Vector3(Input.GetAxis("Mouse X") * DragSpeedMultiplier, 0,
                Input.GetAxis("Mouse Y") * DragSpeedMultiplier);
        }

        // on axis movement
        translate += new Vector3(Input.GetAxis("Horizontal") * ScrollSpeedMultiplier, 0,
            Input.GetAxis("Vertical") * ScrollSpeedMultiplier);

        // rotation
        pan += new Vector3(0, Input.GetAxis("Rotation"), 0);

        // Translate works in local space, so x/z moves follow the rig's yaw. At height 100 with
        // Horizontal at 1, x moves 25 * 100 = 2500 units per second, or 3750 with left shift held.
        transform.Translate(translate * zoom_level * (Input.GetKey(KeyCode.LeftShift) ? shiftMultiplier : 1) * Time.deltaTime);

        // vertical camera boundaries check
        Vector3 pos = transform.position;
        if (pos.y < ZoomMin)
            pos.y = ZoomMin;
        else if (pos.y > ZoomMax)
            pos.y = ZoomMax;

        // horizontal camera boundaries check
        if (pos.x > LevelAreaSize)
            pos.x = LevelAreaSize;
        else if (pos.x < -LevelAreaSize)
            pos.x = -LevelAreaSize;

        if (pos.z > LevelAreaSize)
            pos.z = LevelAreaSize;
        else if (pos.z < -LevelAreaSize)
            pos.z = -LevelAreaSize;

        transform.position = pos;


        // camera panning?
        if (translate != Vector3.zero || pan != cam.transform.eulerAngles) // a input event happened
        {
            if (transform.position.y < StartPanning)
            {
                // value is the percentage of the way from ZoomMin to StartPanning. At y = 165:
                // (165 - 80) * 100 / 170 = 50, offset = 0.3 * 50 = 15, pitch = 65.
                float value = (transform.position.y - ZoomMin) * 100f / (StartPanning - ZoomMin);
                float offset = (maxPanning - minPanning) / 100f * value;

                pan.x = minPanning + offset;
            }
            else
            {
                pan.x = maxPanning;
            }

        }

        // Yaw goes on the rig and pitch on the camera's local rotation.
        transform.localEulerAngles = new Vector3(0, pan.y, 0);
        cam.transform.localEulerAngles = new Vector3(pan.x, 0, 0);


        // toggle visual elements
        if (translate != Vector3.zero || pan != cam.transform.rotation.eulerAngles)
        {
            GUIController.current.MoveEvent();
        }

        // Selection box handler
        if (Input.GetMouseButtonDown(0))
        {
            // Pressing starts a fresh gesture that counts as a click until the mouse moves.
            mouse_init_pos = Input.mousePosition;
            wasDragging = false;
        }


        // draw boxbox for dragging
        if (Input.GetMouseButton(0))
        {
            // A drag starts only if the mouse has moved and the pointer is not over a UI element;
            // after that, wasDragging keeps it going.
            if((Input.mousePosition != mouse_init_pos && !EventSystem.current.IsPointerOverGameObject()) || wasDragging)
            {
                wasDragging = true;
                // setDragBox takes a centre and a size: press at (100,300) and mouse at (200,100)
                // give centre (150,200), width 100, height 200.
                GUIController.current.setDragBox(Mathf.Min(mouse_init_pos.x, Input.mousePosition.x) + Mathf.Abs(mouse_init_pos.x - Input.mousePosition.x) / 2,
                    Mathf.Min(mouse_init_pos.y, Input.mousePosition.y) + Mathf.Abs(mouse_init_pos.y - Input.mousePosition.y) / 2,
                    Mathf.Abs(mouse_init_pos.x - Input.mousePosition.x),
                    Mathf.Abs(mouse_init_pos.y - Input.mousePosition.y));
            }

        }

        // mouse up select
        if (Input.GetMouseButtonUp(0))
        {
            if (wasDragging)
            {
                // Viewport coordinates run from 0 to 1, so the box does not depend on screen
                // resolution.
                Vector3 A = Camera.main.ScreenToViewportPoint(mouse_init_pos);
                Vector3 B = Camera.main.ScreenToViewportPoint(Input.mousePosition);

                Vector3 min = Vector3.Min(A, B);
                Vector3 max = Vector3.Max(A, B);

                // Viewport z is distance from the camera in world units; this depth range admits
                // ships between the clip planes.
                min.z = cam.nearClipPlane;
                max.z = cam.farClipPlane;

                Bounds selectedBox = new Bounds();
                selectedBox.SetMinMax(min, max);

                // remove with axact bounds
                ShipController[] prev_selected = new ShipController[GUIController.current.selected_ships.Count];
                GUIController.current.selected_ships.CopyTo(prev_selected);
                foreach (ShipController s in prev_selected)
                {
                    // Drops ships outside the box and any non-TEAM1 ship.
                    if (!selectedBox.Contains(cam.WorldToViewportPoint(s.transform.position)) || s.team_membership != ShipController.TEAM.TEAM1)
                    {
                        GUIController.current.removeShipFromSelection(s);
                    }
                }

                // add with exact bounds
                ShipController[] possible_candidates = FindObjectsOfType<ShipController>();
                //only allwo selection of team members
                foreach (ShipController s in possible_candidates)
                {
                    // The isSelected check stops a ship already kept above from being added twice.
                    if (selectedBox.Contains(cam.WorldToViewportPoint(s.transform.position)) && s.team_membership == ShipController.TEAM.TEAM1 && !s.isSelected)
                    {
                        GUIController.current.addShipToSelection(s);
                    }
                }

                // reset dragbox
                GUIController.current.setDragBox(-1, -1, -1, -1);
            }
            else
            {
                // A plain click: a ray up to 2000 units long selects only the ship it hits, of any
                // team, and a miss or non-ship clears the selection.
                if (!EventSystem.current.IsPointerOverGameObject())
                {
                    RaycastHit hit; // wraps information about a raycast hit in the hit object
                    Ray ray = cam.ScreenPointToRay(Input.mousePosition); // get a ray direction from the camera from the clicked screen position

                    // cast ray along the dir - out hit, max dist
                    if (Physics.Raycast(ray, out hit, 2000))
                    {
                        Transform hitObject = hit.transform;
                        ShipController sc = hitObject.GetComponent<ShipController>();
                        if (sc != null)
                        {
                            GUIController.current.setShipAsSelection(sc);
                        }
                        else
                        {
                            //deselect all
                            GUIController.current.removeShipsFromSelection();
                        }
                    }
                    else
                    {
                        //deselect all
                        GUIController.current.removeShipsFromSelection();
                    }
                }
            }
            wasDragging = false;
        }


        // mouse right select
        if (Input.GetMouseButtonUp(1))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, Mathf.Infinity))
            {
                //move
                if (hit.transform.gameObject.layer == 8)
                {
                    Vector3 groundPos = hit.point;
                    groundPos.y = 0;
                    GUIController.current.moveShipsTowards(groundPos);
                }
                else
                //attack
                {
                    ShipController hitController = hit.transform.GetComponent<ShipController>();
                    // Attack orders go only to non-TEAM1 ships.
                    if (hitController != null && hitController.team_membership != ShipController.TEAM.TEAM1)
                    {
                        GUIController.current.AttackWithSelection(hitController);
                    }
                }
            }
        }

        //cheats :D

        foreach (KeyCode key in Enum.GetValues(typeof(KeyCode)))
            if (Input.GetKeyDown(key))
                if(key == KeyCode.Space)
                    cheat_str += " ";
                else
                    cheat_str += key.ToString();

        // Prefix matching: "GOT" is kept because it can still become the first phrase, but any key
        // that leaves the string matching neither phrase clears it, and that key is lost too.
        if ("GOTTA GO FAST".StartsWith(cheat_str))
        {
            // Fires only once the whole phrase has been typed.
            if (cheat_str.Length == "GOTTA GO FAST".Length)
            {
                //Cheat!
                foreach (ShipController sc in GUIController.current.selected_ships)
                {
                    sc.max_speed = 50;
                    sc.max_accleration = 20;
                    sc.rotation_speed = 2;
                }
                cheat_str = string.Empty;
            }
        }
        else if ("I HAVE THE POWER".StartsWith(cheat_str))
        {
            if (cheat_str.Length == "I HAVE THE POWER".Length)
            {
                //Cheat!
                GameObject ship = Instantiate(CheatCruiser, GameObject.Find("Ships").transform);
                ship.transform.position = Vector3.zero;
                ship.GetComponent<ShipController>().team_membership = ShipController.TEAM.TEAM1;
                cheat_str = string.Empty;
            }
        }
        else
            cheat_str = string.Empty;
    }
}
