using UnityEngine;

namespace RalbeVex.UI
{
	/// <summary>
	/// Fills a CharButtonPool from its prefab and takes its objects back (inactive, under the pool).
	/// </summary>
	public static class P_PoolHelper
	{
		public static void InitPool(CharButtonPool pool, int count)
		{
			while (pool.Count < count)
			{
				GameObject go = Object.Instantiate(pool.m_Prefab);
				go.SetActive(false);
				go.transform.SetParent(pool.transform, false);
				pool.Pool.Add(go);
			}
		}

		public static void BackToPool(CharButtonPool pool)
		{
			for (int i = 0; i < pool.Count; ++i)
			{
				pool.Pool[i].SetActive(false);
				pool.Pool[i].transform.SetParent(pool.transform, false);
			}
		}
	}
}
