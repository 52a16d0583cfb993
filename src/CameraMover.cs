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
			if ((bool)menuParent)
			{
				item.gameObject.SetActive(false);
			}
		}
		setMount(currentMount);
	}

	private void FixedUpdate()
	{
		if ((bool)currentMount)
		{
			base.transform.position = Vector3.Lerp(base.transform.position, currentMount.position, moveSpeed * Time.fixedDeltaTime);
			base.transform.rotation = Quaternion.Slerp(base.transform.rotation, currentMount.rotation, rotateSpeed * Time.fixedDeltaTime);
		}
	}

	public void setMount(Transform newMount)
	{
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
