using UnityEngine;

/// <summary>
/// Spins an object around its Y axis at speed degrees per second, starting from a random heading
/// unless that option is disabled.
/// </summary>
public class AutoRotate : MonoBehaviour {
    public bool startWithRandomRotation = true;
    public float speed = 5;

    // Use this for initialization
    void Start () {
		if(startWithRandomRotation) {
            transform.Rotate(0, Random.Range(0, 360), 0);
        }
    }
	
	void FixedUpdate () {
        transform.Rotate(0, speed * Time.fixedDeltaTime, 0);
    }
}
