/*
 * Spins each asteroid on spawn; on any collision it tries to deal 50 to 249 damage to a
 * ShipController on the other object, then removes itself.
 */
using UnityEngine;

using Random = UnityEngine.Random;
using Debug = UnityEngine.Debug;
using Mathf = UnityEngine.Mathf;

public class Asteroid : MonoBehaviour {


    // Start is called before the first frame update
    void Start() {
        GetComponent<Rigidbody>().AddRelativeTorque(new Vector3(300, 300, 300));
    }

    void OnCollisionEnter(Collision collision) {
        try {
            collision.gameObject.GetComponent<ShipController>().DoDamage(null, Random.Range(50, 250), 0, true);
        } catch (System.Exception e) {

        }

        // This runs whether or not the other object had a ShipController.
        Destroy(this.gameObject);
    }

}
