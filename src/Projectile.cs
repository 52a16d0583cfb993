/*
 * Moves a fired shot by physics and applies its definition's damage to the ship it hits.
 * SetReference, setOwner and setTarget must run before Start, which reads comp_ref to launch it.
 */
using UnityEngine;

public class Projectile : MonoBehaviour {

    float time = 0;

    ShipComponentDefinition comp_ref;

    public float rotation_speed = .4f;

    public bool followTarget = false;

    Transform target;
    ShipController owner;
    Rigidbody rb;

    void Start () {
        rb = transform.gameObject.AddComponent<Rigidbody>();
        rb.velocity = transform.TransformDirection(Vector3.forward).normalized * comp_ref.speedMultiplier;
        rb.mass = 0;
        rb.useGravity = false;
        rb.freezeRotation = true;
    }

	void Update () {
        time += Time.deltaTime;
        // Expires after comp_ref.lifetime seconds. A homing shot also dies as soon as its target
        // is destroyed.
        if(time > comp_ref.lifetime || (target == null && followTarget)) {
            Destroy(this.gameObject);
            return;
        }
        if (followTarget) {

            Vector3 tar = target.position - transform.position;
            Quaternion tarQuat = Quaternion.LookRotation(tar);

            // Turns gradually toward the target and then re-aims velocity along the new forward,
            // so speed stays at speedMultiplier while the path curves.
            rb.MoveRotation(Quaternion.Lerp(transform.gameObject.GetComponent<Rigidbody>().rotation, Quaternion.AngleAxis(0, Vector3.up) * tarQuat, rotation_speed * Time.deltaTime));
            rb.velocity = transform.TransformDirection(Vector3.forward).normalized * comp_ref.speedMultiplier;

        }
    }

    private void OnCollisionEnter(Collision collision) {
        // Hitting something without a ShipController throws inside the try and is ignored, but the
        // projectile is always destroyed on contact.
        try {
            collision.gameObject.GetComponent<ShipController>().DoDamage(owner, comp_ref.damage_against_hull, comp_ref.damage_against_shields,  comp_ref.ignoreShields);
        } catch {

        }
        Destroy(this.gameObject);
    }

    public void SetReference(ShipComponentDefinition comp_ref) {
        this.comp_ref = comp_ref;
    }
    public void setTarget(Transform target) {
        this.target = target;
    }

    public void setOwner(ShipController sc) {
        owner = sc;
    }

    

}
