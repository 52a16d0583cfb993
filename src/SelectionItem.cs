/*
 * One entry in the selection panel, standing for the selected ships of one ShipTypeDefinition.
 * setData fills in the icon, count and tooltip name, then goes through the toggles under
 * Button/StatusPane/Grid. Each toggle is hidden when the type's prefab lacks that feature and
 * unchecked when a matching selected ship has it turned off. ToggleShipOption writes a box's
 * isChecked back to the ships, and checkSystemError and RestartSystems deal with shielded ships of
 * this type whose shield is down. Every method reads GUIController.current.selected_ships at call
 * time.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SelectionItem : MonoBehaviour
{
    public Text counter;
    public Image displayImage;

    /// <summary>
    /// Set by setData; the other methods compare ship_type against type.type, so setData has to run
    /// first.
    /// </summary>
    ShipTypeDefinition type;

    public void setData(ShipTypeDefinition type, int count, string name)
    {
        this.type = type;

        // A lone non-TEAM1 ship can be selected by a plain click; its options Button is hidden so
        // its settings can't be changed.
        if(GUIController.current.selected_ships.Count == 1 && GUIController.current.selected_ships[0].team_membership != ShipController.TEAM.TEAM1)
        {
            transform.Find("Button").gameObject.SetActive(false);
        }

        setImageAndAmount(type.unitIcon, count);
        setShipName(name);
        checkSystemError();

        //Set values
        foreach(Transform child in transform.Find("Button").Find("StatusPane").Find("Grid"))
        {
            switch (child.name)
            {
                case "EnableShieldRecharge": 
                    if(!type.shipPrefab.GetComponent<ShipController>().hasShields)
                        child.gameObject.SetActive(false);
                    // Unlike the turret cases, this checks every selected ship, not only ships of
                    // this type.
                    foreach(ShipController sc in GUIController.current.selected_ships)
                    {
                        if(!sc.shieldRegen)
                        {
                            // One ship with regen off unchecks the box, so a checked box means
                            // every ship has it on.
                            child.GetComponentInChildren<GUIChangeBox>().isChecked = false;
                            break;

                        }
                    }
                    break;

                case "EnableMissles":
                    if (!containsComponent(type.shipPrefab, ShipComponentDefinition.ComponentType.MISSLE_TURRET))
                        child.gameObject.SetActive(false);
                    foreach (ShipController sc in GUIController.current.selected_ships)
                    {
                        if (sc.ship_type != type.type)
                            continue;
                        foreach (ShipComponent scomp in sc.components)
                            if(scomp.type == ShipComponentDefinition.ComponentType.MISSLE_TURRET)
                                if(!scomp.enabledComp)
                                {
                                    child.GetComponentInChildren<GUIChangeBox>().isChecked = false;
                                    // This break leaves only the component loop; the remaining
                                    // ships are still checked.
                                    break;
                                }
                            
                    }
                    break;

                case "EnableLaserTurrets":
                    if (!containsComponent(type.shipPrefab, ShipComponentDefinition.ComponentType.LASER_TURRET))
                        child.gameObject.SetActive(false);
                    foreach (ShipController sc in GUIController.current.selected_ships)
                    {
                        if (sc.ship_type != type.type)
                            continue;
                        foreach (ShipComponent scomp in sc.components)
                            if (scomp.type == ShipComponentDefinition.ComponentType.LASER_TURRET)
                                if (!scomp.enabledComp)
                                {
                                    child.GetComponentInChildren<GUIChangeBox>().isChecked = false;
                                    break;
                                }
                    }
                    break;

                case "EnablePlasmaTurrets":
                    if (!containsComponent(type.shipPrefab, ShipComponentDefinition.ComponentType.PLASMA_TURRET))
                        child.gameObject.SetActive(false);
                    foreach (ShipController sc in GUIController.current.selected_ships)
                    {
                        if (sc.ship_type != type.type)
                            continue;
                        foreach (ShipComponent scomp in sc.components)
                            if (scomp.type == ShipComponentDefinition.ComponentType.PLASMA_TURRET)
                                if (!scomp.enabledComp)
                                {
                                    child.GetComponentInChildren<GUIChangeBox>().isChecked = false;
                                    break;
                                }
                    }
                    break;
            }
        }
    }

    public void checkSystemError()
    {
        bool systemError = false;
        foreach (ShipController sc in GUIController.current.selected_ships)
        {
            if (sc.ship_type != type.type)
                continue;
            
            // A fault is shown for a shielded ship with shield at or below 0 that has no Animator
            // or a disabled one; a ship with shield 0 and a running Animator doesn't count.
            if (sc.hasShields && sc.shield <= 0 && ((sc.gameObject.GetComponent<Animator>() == null) || !sc.gameObject.GetComponent<Animator>().enabled))
            {
                systemError = true;
                break;
            }
        }
        // The pane is shown exactly when such a ship was found, and hidden otherwise.
        transform.Find("Button").Find("StatusPane").Find("RestartPane").gameObject.SetActive(systemError);
    }

    public void SelectAllOfMyType()
    {
        // Loops over a copy because removal changes the selection while it is being walked.
        ShipController[] prev_selected = new ShipController[GUIController.current.selected_ships.Count];
        GUIController.current.selected_ships.CopyTo(prev_selected);
        foreach (ShipController s in prev_selected)
        {
            if (s.ship_type != type.type)
            {
                GUIController.current.removeShipFromSelection(s);
            }
        }

        //force exit
        HoverText.manager.OnPointerExit(null);
    }

    public void ToggleShipOption(GUIChangeBox t)
    {
        // Picks the option by the name of the box's parent, the same names setData switches on.
        switch (t.transform.parent.name)
        {
            case "EnableShieldRecharge":
                // Shield regen is set on every selected ship, whatever its type.
                foreach (ShipController sc in GUIController.current.selected_ships)
                {
                    sc.shieldRegen = t.isChecked;
                }
                break;

            case "EnableMissles":
                foreach (ShipController sc in GUIController.current.selected_ships)
                {
                    if (sc.ship_type != type.type)
                        continue;
                    foreach (ShipComponent scomp in sc.components)
                        if (scomp.type == ShipComponentDefinition.ComponentType.MISSLE_TURRET)
                        {
                            scomp.enabledComp = t.isChecked;
                        }
                }
                break;

            case "EnableLaserTurrets":
                foreach (ShipController sc in GUIController.current.selected_ships)
                {
                    if (sc.ship_type != type.type)
                        continue;
                    foreach (ShipComponent scomp in sc.components)
                        if (scomp.type == ShipComponentDefinition.ComponentType.LASER_TURRET)
                        {
                            scomp.enabledComp = t.isChecked;
                        }
                }
                break;

            case "EnablePlasmaTurrets":
                foreach (ShipController sc in GUIController.current.selected_ships)
                {
                    if (sc.ship_type != type.type)
                        continue;
                    foreach (ShipComponent scomp in sc.components)
                        if (scomp.type == ShipComponentDefinition.ComponentType.PLASMA_TURRET)
                        {
                            scomp.enabledComp = t.isChecked;
                        }
                }
                break;

        }

    }

    private static bool containsComponent(GameObject obj, ShipComponentDefinition.ComponentType type)
    {
        // Searches the prefab and all of its children.
        ShipComponent[] comps = obj.GetComponentsInChildren<ShipComponent>();

        foreach (ShipComponent c in comps)
            if (c.type == type)
                return true;

        return false;
    }

    public void RestartSystems()
    {
        // Restarts each shielded ship of this type; the pane is hidden and the tooltip closed
        // inside the loop, so both happen only when at least one ship qualifies.
        foreach (ShipController sc in GUIController.current.selected_ships)
        {
            if (sc.ship_type != type.type)
                continue;
            if (!sc.hasShields)
                continue;

            sc.RestartSystems();

            transform.Find("Button").Find("StatusPane").Find("RestartPane").gameObject.SetActive(false);
            //force exit
            HoverText.manager.OnPointerExit(null);
        }
    }

    public void setImageAndAmount(Sprite displayImage, int count)
    {
        this.displayImage.sprite = displayImage;
        // A count of 3 shows as "x3".
        counter.text = "x" + count;
    }

    public void setShipName(string name)
    {
        // The name becomes the tooltip text of the child HoverText.
        GetComponentInChildren<HoverText>().info = name; 
    }
}
