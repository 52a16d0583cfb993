/*
 * Lets a marker object remove its own GameObject through DestroySelf.
 */
using UnityEngine;

using Random = UnityEngine.Random;
using Debug = UnityEngine.Debug;
using Mathf = UnityEngine.Mathf;

public class NavMarker : MonoBehaviour {

    private void DestroySelf() {
        Destroy(this.gameObject);
    }

}
