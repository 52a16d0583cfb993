/*
 * Drains one shield point from any ship hit by this object's particles, except the hierarchy the
 * emitter belongs to.
 */
using UnityEngine;

public class LaserTurretScript : MonoBehaviour {
    private void OnParticleCollision(GameObject other) {

        // if laser hits outside of this object
        if (!transform.IsChildOf(other.transform) && other.GetComponent<ShipController>() != null) {
            other.GetComponent<ShipController>().shield--;
        }

    }
}
