/*
 * Base for UI components that hold generated buttons in an NGUI grid inside a draggable panel.
 * Subclasses implement enabling, back navigation, clearing and per-category handling. The base
 * lays buttons out cell by cell in list order, then refreshes the panel's scrollbars and position,
 * and can destroy every button. InvalidateNextPress only raises a flag for subclasses to read.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class GridBuilder : MonoBehaviour
{
	/// <summary>
	/// Pairs each spawned button object with its button component and its heading text.
	/// </summary>
	protected class ButtonGameObject
	{
		public GameObject _gameObject;
		public UIImageButton _button;
		public string _heading;
		
		public ButtonGameObject(GameObject go, UIImageButton b, string h)
		{
			_gameObject = go;
			_button = b;
			_heading = h;
		}
	}
	
	protected List<ButtonGameObject> _buttons;
	protected UIGrid _grid;
	public UIDraggablePanelWithThresholds _draggable;
	
	protected bool _invalidateNextPress;

	public void InvalidateNextPress ()
	{
		_invalidateNextPress = true;
	}

	public abstract void Enable (bool enable);
	
	public abstract void Back();
	
	public abstract void Clear ();
		
	// handy place to put all special code for Categories
	public abstract void SpecialCases(string cat);
	
	virtual protected void MoveDraggable ()
	{
	}
	
	/// <summary>
	/// itemPosX counts cells within the current line and itemPosY counts completed lines; the
	/// grid's arrangement decides which of them maps to x.
	/// </summary>
	protected void CustomGridReposition ()
	{
		// reposition our own container
		int itemPosX = 0;
		int itemPosY = 0;

		for(int i = 0; i < _buttons.Count; i++)
		{
			Transform myTrans = _buttons[i]._gameObject.transform;

			// Inactive buttons take no cell only when the grid hides inactive items.
			if (!myTrans.gameObject.active && _grid.hideInactive)
				continue;

			float depth = myTrans.localPosition.z;
			
			// With maxPerLine 3 in Horizontal mode, the fourth button lands at (0, -cellHeight),
			// the first cell of row two; the other arrangement swaps the axes.
			if (_grid.arrangement == UIGrid.Arrangement.Horizontal)
					myTrans.localPosition = new Vector3(_grid.cellWidth * itemPosX, -_grid.cellHeight * itemPosY, depth);
			else
					myTrans.localPosition = new Vector3(_grid.cellWidth * itemPosY, -_grid.cellHeight * itemPosX, depth);
			
			// A maxPerLine of zero or less never wraps, so every button stays on one line.
			if (++itemPosX >= _grid.maxPerLine && _grid.maxPerLine > 0)
			{
				itemPosX = 0;
				++itemPosY;
			}
		}
		
		// The scroll bounds are recomputed from the new layout before the panel is reset, and then
		// subclasses can shift the panel in MoveDraggable.
		_draggable.UpdateScrollbars(true);
		_draggable.ResetPosition();
		MoveDraggable();
	}

	/// <summary>
	/// Does nothing when _buttons is null; otherwise it deactivates and destroys each object and
	/// empties the list, which is kept for reuse.
	/// </summary>
	protected void ClearGrid ()
	{
		if (null != _buttons)
		{
			foreach (ButtonGameObject bgo in _buttons)
			{
				bgo._gameObject.SetActiveRecursively(false);
				DestroyObject (bgo._gameObject);
			}
		
			_buttons.Clear();
		}

	}
}
