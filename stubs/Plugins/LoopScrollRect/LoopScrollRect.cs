// Small working replacement for the base class of the LoopScrollRect asset (UnityEngine.UI.LoopScrollRect): the
// scroll list makes one cell per item, a clone of cellPrefab under content, and sends each cell ScrollCellIndex(index).
// No layout, scrolling or recycling by view bounds here: RefillCells(offset) makes the cells offset..totalCount-1, and
// LateUpdate adds the cells up to a totalCount raised since, as the asset does while the view has room.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class LoopScrollRect : UIBehaviour
	{
		public RectTransform content;
		public GameObject cellPrefab;
		public int totalCount;

		protected float contentSpacing;
		protected int directionSign;
		protected float threshold;

		private int itemTypeStart;
		private int itemTypeEnd;
		private List<RectTransform> cells = new List<RectTransform>();

		protected abstract float GetSize(RectTransform item);
		protected abstract float GetDimension(Vector2 vector);
		protected abstract Vector2 GetVector(float value);
		protected abstract bool UpdateItems(Bounds viewBounds, Bounds contentBounds);

		public void ClearCells()
		{
			foreach (RectTransform cell in cells)
			{
				RemoveCell(cell);
			}
			cells.Clear();
			itemTypeStart = 0;
			itemTypeEnd = 0;
		}

		protected virtual void LateUpdate()
		{
			while (itemTypeEnd < totalCount)
			{
				NewItemAtEnd();
			}
		}

		public void RefillCells(int offset = 0)
		{
			ClearCells();
			itemTypeStart = itemTypeEnd = Mathf.Max(0, offset);
			while (itemTypeEnd < totalCount)
			{
				NewItemAtEnd();
			}
		}

		protected float NewItemAtStart()
		{
			if (itemTypeStart <= 0)
			{
				return 0;
			}
			itemTypeStart--;
			RectTransform cell = NewCell(itemTypeStart);
			cell.SetAsFirstSibling();
			cells.Insert(0, cell);
			return GetSize(cell);
		}

		protected float NewItemAtEnd()
		{
			if (itemTypeEnd >= totalCount)
			{
				return 0;
			}
			RectTransform cell = NewCell(itemTypeEnd);
			itemTypeEnd++;
			cells.Add(cell);
			return GetSize(cell);
		}

		protected float DeleteItemAtStart()
		{
			if (cells.Count == 0)
			{
				return 0;
			}
			RectTransform cell = cells[0];
			float size = GetSize(cell);
			cells.RemoveAt(0);
			RemoveCell(cell);
			itemTypeStart++;
			return size;
		}

		protected float DeleteItemAtEnd()
		{
			if (cells.Count == 0)
			{
				return 0;
			}
			RectTransform cell = cells[cells.Count - 1];
			float size = GetSize(cell);
			cells.RemoveAt(cells.Count - 1);
			RemoveCell(cell);
			itemTypeEnd--;
			return size;
		}

		private RectTransform NewCell(int index)
		{
			GameObject go = Instantiate(cellPrefab);
			go.transform.SetParent(content, false);
			go.SetActive(true);
			go.SendMessage("ScrollCellIndex", index, SendMessageOptions.DontRequireReceiver);
			return go.transform as RectTransform;
		}

		private void RemoveCell(RectTransform cell)
		{
			cell.gameObject.SetActive(false);
			Destroy(cell.gameObject);
		}
	}
}
