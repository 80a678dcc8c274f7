/*
 * Lays data out as a grid on top of VELNOZOListView. Each ItemList entry is a row carrying a
 * VELNOZOListColumn of cells, so data index i lives in row i / ColumnCount at cell i %
 * ColumnCount. Rows and cells carry IsDirty flags, which MarkCellDirty and GetActiveCell set. A
 * refresh triggered through OnItemClipped or OnItemRefresh calls OnItemRefreshCallback only for
 * dirty cells of a dirty row and clears the flags as it goes. GetCell returns the cell whether or
 * not its row is active.
 */
using System;
using UnityEngine;

namespace VELNOZO
{
	public class VELNOZOGridView : VELNOZOListView
	{
		public int ColumnCount = 5;

		public VELNOZOListItem GetActiveCell(int dataIndex, bool markDirty)
		{
			// With ColumnCount 5, data index 12 maps to row 2, column 2.
			int rowIndex = dataIndex/ColumnCount;
			int ColumnIndex = dataIndex%ColumnCount;
			if (rowIndex < 0 || rowIndex >= ItemList.Count)
			{
				return null;
			}
			RectTransform Itrans = ItemList[rowIndex];
			// An active row returns its cell. An inactive row returns null, and when markDirty is
			// set and a refresh callback exists, it is flagged so that the cell updates once the
			// row is refreshed.
			if(Itrans.gameObject.activeSelf)
			{
				VELNOZOListColumn Irow = Itrans.GetComponent<VELNOZOListColumn>();
				return Irow.Cells[ColumnIndex];
			}
			else if (markDirty && OnItemRefreshCallback != null)
			{
				VELNOZOListColumn Irow = Itrans.GetComponent<VELNOZOListColumn>();
				Irow.IsDirty = true;
				Irow.Cells[ColumnIndex].IsDirty = true;
			}
			return null;
		}
		public VELNOZOListItem GetCell(int dataIndex)
		{
			int rowIndex = dataIndex/ColumnCount;
			int ColumnIndex = dataIndex%ColumnCount;
			if (rowIndex < 0 || rowIndex >= ItemList.Count)
			{
				return null;
			}
			RectTransform Itrans = ItemList[rowIndex];
			VELNOZOListColumn Irow = Itrans.GetComponent<VELNOZOListColumn>();
			return Irow.Cells[ColumnIndex];
		}
		public void MarkCellDirty(int index)
		{
			int rowIndex = index/ColumnCount;
			int ColumnIndex = index%ColumnCount;
			if (rowIndex < 0 || rowIndex >= ItemList.Count)
			{
				return;
			}
			RectTransform Itrans = ItemList[rowIndex];
			if(Itrans.gameObject.activeSelf)
			{
				VELNOZOListColumn Irow = Itrans.GetComponent<VELNOZOListColumn>();
				Irow.IsDirty = true;
				Irow.Cells[ColumnIndex].IsDirty = true;
			}
		}

		[LuaInterface.NoToLuaAttribute]
		public override void OnItemClipped(RectTransform rect, int index, bool result)
		{
			VELNOZOListColumn row = rect.GetComponent<VELNOZOListColumn>();

			if (result && OnItemRefreshCallback != null)
			{
				_OnItemRefresh(row, index);
			}

			if (OnItemClippedCallback != null)
			{
				OnItemClippedCallback(row, index, result);
			}
			else
			{
				rect.gameObject.SetActive(result);
			}
		}
		[LuaInterface.NoToLuaAttribute]
		public override void OnItemRefresh(RectTransform rect, int index)
		{
			if(OnItemRefreshCallback!= null)
			{
				VELNOZOListColumn row = rect.GetComponent<VELNOZOListColumn>();
				_OnItemRefresh(row, index);
			}
		}

		void _OnItemRefresh(VELNOZOListColumn row, int index)
		{
			if (row.IsDirty)
			{
				row.IsDirty = false;
				for (int i = 0; i < row.Cells.Length; ++i)
				{
					VELNOZOListItem cell = row.Cells[i];
					if (cell.IsDirty)
					{
						cell.IsDirty = false;
						// Row index times ColumnCount plus the cell slot gives back the data
						// index: row 2, slot 2 with 5 columns is 12.
						OnItemRefreshCallback(cell, index * ColumnCount + i);
					}
				}
			}
		}
	}
}
