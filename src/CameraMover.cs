/*
 * Eases the camera toward a mount transform on each physics step and keeps only that mount's
 * parent menu visible. Start hides every child of menuParent, then shows the current mount's
 * parent menu.
 */
using UnityEngine;

public class CameraMover : MonoBehaviour
{
	public float moveSpeed = 0.1f;

	public float rotateSpeed = 0.1f;

	public Transform currentMount;

	public Transform menuParent;

	private void Start()
	{
		foreach (Transform item in menuParent.transform)
		{
			item.parent = menuParent;
			if (menuParent)
			{
				item.gameObject.SetActive(false);
			}
		}
		// Disabling and then enabling the same parent leaves the starting mount's menu shown after
		// the loop hid it.
		setMount(currentMount);
	}

	private void FixedUpdate()
	{
		if (currentMount)
		{
			// The blend is a fixed fraction of the remaining gap, e.g. 0.1 × 0.02 = 0.002 per
			// step, so the camera slows as it nears the mount.
			transform.position = Vector3.Lerp(transform.position, currentMount.position, moveSpeed * Time.fixedDeltaTime);
			transform.rotation = Quaternion.Slerp(transform.rotation, currentMount.rotation, rotateSpeed * Time.fixedDeltaTime);
		}
	}

	public void setMount(Transform newMount)
	{
		// Disable runs before enable, so passing the current mount again leaves its menu visible;
		// both mounts need a parent.
		DisableMenu(currentMount.parent);
		EnableMenu(newMount.parent);
		currentMount = newMount;
	}

	public void DisableMenu(Transform transform)
	{
		transform.gameObject.SetActive(false);
	}

	public void EnableMenu(Transform transform)
	{
		transform.gameObject.SetActive(true);
	}
}
