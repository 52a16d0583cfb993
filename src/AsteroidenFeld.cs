/*
 * Fills the field on Start with a random number of randomly chosen asteroid prefabs, scattered
 * around the field's position in the horizontal plane with random rotations.
 */
using UnityEngine;

using Random = UnityEngine.Random;
using Debug = UnityEngine.Debug;
using Mathf = UnityEngine.Mathf;

public class AsteroidenFeld : MonoBehaviour {


    public GameObject[] asteroids;
    public float range = 50f;
    public int max_asteroid_amount = 50;
    public int min_asteroid_amount = 10;
    // Start is called before the first frame update
    void Start() {
        // The integer Random.Range excludes its upper bound, so the defaults of 10 and 50 give 10
        // to 49 asteroids.
        for(int x = 0, amount = Random.Range(min_asteroid_amount, max_asteroid_amount); x < amount; x++) {
        
            float distance = Random.Range(5, this.range);
            float angle = Random.Range(0, 360) / (Mathf.PI * 2);

            float dx = distance * Mathf.Cos(angle);
            float dy = distance * Mathf.Sin(angle);

            GameObject ast = Instantiate<GameObject>(asteroids[Random.Range(0, asteroids.Length)], this.transform);
            // Layer 9 is the layer MapLoader keeps from colliding with itself and with layer 8.
            ast.layer = 9;
            // The offset uses dx for x and dy for z, so every asteroid keeps the field's height.
            ast.transform.position = this.gameObject.transform.position + new Vector3(dx,0,dy);

            ast.transform.eulerAngles = new Vector3(Random.Range(0, 360), Random.Range(0, 360), Random.Range(0, 360));
        }
    }


}
