using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace SYVORIX
{
	/// <summary>
	/// A scrolling grid of captioned items, m_Columns wide. Only the m_VisibleRows rows from the
	/// scroll position are active (ScrollTo moves it). Each item is an instance of m_ItemPrefab named
	/// after its caption, with optional children "Caption" and "Desc" (Text), "Icon" (Image) and
	/// "Selected" (shown while selected); its Button reports clicks. Locked items (enabled false)
	/// raise no click and cannot be selected. The item object gets SendMessage("SetGridItem", item).
	/// </summary>
	public class AY_GridView : MonoBehaviour
	{
		public class GridItem
		{
			public string caption;
			public Sprite icon;
			public string desc;
			public bool enabled;
			public Hashtable data;
			public int itemIndex;
			public GameObject gameObject;

			public override string ToString()
			{
				return "GridItem(" + itemIndex + ", " + caption + ")";
			}
		}

		[Serializable]
		public class GridItemEvent : UnityEvent<GridItem>
		{
		}

		[Serializable]
		public class SelectEvent : UnityEvent<int>
		{
		}

		[SerializeField] private GameObject m_ItemPrefab;
		[SerializeField] private int m_Columns = 1;
		[SerializeField] private int m_VisibleRows = 5;
		[SerializeField] private Vector2 m_CellSize = new Vector2(200, 100);

		public GridItemEvent onItemPointerClick = new GridItemEvent();
		/// <summary>
		/// Fires with selectedIndex whenever the selection changes.
		/// </summary>
		public SelectEvent onSelectChanged = new SelectEvent();

		private List<GridItem> m_Items;
		// Selected items, in the order they were selected.
		private List<GridItem> m_Selected = new List<GridItem>();
		private bool m_AllowMultipleSelection;
		private int m_FirstRow;

		/// <summary>
		/// When true, items play the enter animation as they come into view.
		/// </summary>
		public bool autoItemEnterAnim { get; set; }

		/// <summary>
		/// Whether the player may drag the grid; ScrollTo works either way.
		/// </summary>
		public bool scrollEnabled { get; set; } = true;

		/// <summary>
		/// The item selected last, -1 when none is selected.
		/// </summary>
		public int selectedIndex
		{
			get { return m_Selected.Count > 0 ? m_Selected[m_Selected.Count - 1].itemIndex : -1; }
		}

		/// <summary>
		/// Off: clicking an item selects only it. On: clicking toggles the item. Turning it off keeps
		/// the last selected item only.
		/// </summary>
		public bool allowMultipleSelection
		{
			get { return m_AllowMultipleSelection; }
			set
			{
				m_AllowMultipleSelection = value;
				if (!value && m_Selected.Count > 1)
				{
					SetSelection(m_Selected[m_Selected.Count - 1]);
				}
			}
		}

		public float alpha
		{
			get { return canvasGroup.alpha; }
			set { canvasGroup.alpha = value; }
		}

		private CanvasGroup canvasGroup
		{
			get
			{
				CanvasGroup group = GetComponent<CanvasGroup>();
				return group != null ? group : gameObject.AddComponent<CanvasGroup>();
			}
		}

		public void Init()
		{
			if (m_Items != null)
			{
				return;
			}
			m_Items = new List<GridItem>();
		}

		public GridItem AddItem(string caption, Sprite icon, string desc, bool enabled, Hashtable data)
		{
			return AddItem(m_Items.Count, caption, icon, desc, enabled, data);
		}

		/// <summary>
		/// Inserts at index; an index outside 0..count inserts at 0.
		/// </summary>
		public GridItem AddItem(int index, string caption, Sprite icon, string desc, bool enabled, Hashtable data)
		{
			if (index < 0 || index > m_Items.Count)
			{
				index = 0;
			}
			GridItem item = new GridItem { caption = caption, icon = icon, desc = desc, enabled = enabled, data = data };
			item.gameObject = Instantiate(m_ItemPrefab);
			item.gameObject.name = caption;
			item.gameObject.transform.SetParent(transform, false);
			SetText(item.gameObject, "Caption", caption);
			SetText(item.gameObject, "Desc", desc);
			Transform iconTrans = item.gameObject.transform.Find("Icon");
			if (iconTrans != null)
			{
				iconTrans.GetComponent<Image>().sprite = icon;
			}
			Button btn = item.gameObject.GetComponent<Button>();
			btn.interactable = enabled;
			btn.onClick.AddListener(() => OnItemClick(item));
			item.gameObject.SendMessage("SetGridItem", item, SendMessageOptions.DontRequireReceiver);
			// Hidden until UpdateNow finds it in view (and plays its enter animation).
			item.gameObject.SetActive(false);
			m_Items.Insert(index, item);
			UpdateNow();
			return item;
		}

		public void RemoveItem(int index)
		{
			GridItem item = m_Items[index];
			m_Items.RemoveAt(index);
			Destroy(item.gameObject);
			bool wasSelected = m_Selected.Remove(item);
			UpdateNow();
			if (wasSelected)
			{
				onSelectChanged.Invoke(selectedIndex);
			}
		}

		/// <summary>
		/// Scrolls so that the row of index is the first in view, as far as the items reach.
		/// </summary>
		public void ScrollTo(int index)
		{
			int rows = (m_Items.Count + m_Columns - 1) / m_Columns;
			m_FirstRow = Mathf.Clamp(index / m_Columns, 0, Mathf.Max(0, rows - m_VisibleRows));
			UpdateNow();
		}

		/// <summary>
		/// Lays the items out at once: indices (also their sibling order), positions, which are in
		/// view, selection marks.
		/// </summary>
		public void UpdateNow()
		{
			for (int i = 0; i < m_Items.Count; i++)
			{
				GridItem item = m_Items[i];
				int row = i / m_Columns - m_FirstRow;
				bool inView = row >= 0 && row < m_VisibleRows;
				item.itemIndex = i;
				RectTransform rt = (RectTransform)item.gameObject.transform;
				rt.SetSiblingIndex(i);
				rt.anchoredPosition = new Vector2(i % m_Columns * m_CellSize.x, -row * m_CellSize.y);
				if (inView && !item.gameObject.activeSelf && autoItemEnterAnim)
				{
					PlayEnterAnim(item.gameObject);
				}
				item.gameObject.SetActive(inView);
				Transform mark = item.gameObject.transform.Find("Selected");
				if (mark != null)
				{
					mark.gameObject.SetActive(m_Selected.Contains(item));
				}
			}
		}

		/// <summary>
		/// Plays the enter animation on the items in view.
		/// </summary>
		public void PlayItemsEnterAnim()
		{
			foreach (GridItem item in m_Items)
			{
				if (item.gameObject.activeSelf)
				{
					PlayEnterAnim(item.gameObject);
				}
			}
		}

		private void PlayEnterAnim(GameObject go)
		{
			go.transform.localScale = new Vector3(0, 0, 1);
			AY_Tween.ScaleTo(go, AY_Tween.Hash("x", 1, "y", 1, "time", 0.3f, "easetype", AY_Tween.EaseType.easeOutBack));
		}

		private void OnItemClick(GridItem item)
		{
			if (!item.enabled)
			{
				return;
			}
			onItemPointerClick.Invoke(item);
			if (!m_AllowMultipleSelection)
			{
				if (selectedIndex != item.itemIndex || m_Selected.Count > 1)
				{
					SetSelection(item);
				}
			}
			else
			{
				if (!m_Selected.Remove(item))
				{
					m_Selected.Add(item);
				}
				UpdateNow();
				onSelectChanged.Invoke(selectedIndex);
			}
		}

		private void SetSelection(GridItem item)
		{
			m_Selected.Clear();
			m_Selected.Add(item);
			UpdateNow();
			onSelectChanged.Invoke(selectedIndex);
		}

		private static void SetText(GameObject go, string child, string text)
		{
			Transform t = go.transform.Find(child);
			if (t != null)
			{
				t.GetComponent<Text>().text = text;
			}
		}
	}
}
