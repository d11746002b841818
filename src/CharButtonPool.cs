using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The board's tiles: P_PoolHelper instantiates m_Prefab under this object until Count is reached.
/// </summary>
public class CharButtonPool : MonoBehaviour
{
	public GameObject m_Prefab;

	[System.NonSerialized]
	public List<GameObject> Pool = new List<GameObject>();

	public int Count
	{
		get { return Pool.Count; }
	}
}
