/*
 * Spawns a copy of the assigned prefab half a unit to the right of this object.
 */
using UnityEngine;

public class Pow : MonoBehaviour
{
	[SerializeField] private GameObject powGameObject;

	public void Action()
	{
		var powGo = Instantiate(powGameObject);
		powGo.transform.position = transform.position + new Vector3(0.5f, 0);
	}
}
