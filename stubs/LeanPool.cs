// Stand-in of the Lean Pool plug-in: a pool that reuses despawned clones of its prefab.
using System.Collections.Generic;
using UnityEngine;

namespace Lean
{
	public class LeanPool : MonoBehaviour
	{
		public GameObject Prefab;

		private readonly List<GameObject> despawned = new List<GameObject>();

		/// <summary>
		/// Reuses a despawned clone, or makes a new one, then places and activates it.
		/// </summary>
		public GameObject FastSpawn(Vector3 position)
		{
			GameObject clone;
			if (despawned.Count > 0)
			{
				clone = despawned[despawned.Count - 1];
				despawned.RemoveAt(despawned.Count - 1);
			}
			else
			{
				clone = (GameObject)Instantiate(Prefab);
			}
			clone.transform.position = position;
			clone.SetActive(true);
			return clone;
		}

		/// <summary>
		/// Deactivates and keeps the clone; a clone already despawned is left alone.
		/// </summary>
		public void FastDespawn(GameObject clone)
		{
			if (despawned.Contains(clone))
				return;
			clone.SetActive(false);
			despawned.Add(clone);
		}
	}
}
