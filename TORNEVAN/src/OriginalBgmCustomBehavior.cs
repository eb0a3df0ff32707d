/*
 * Drives how rows of the OriginalBGM grid respond to the user: when a row gains focus, its column
 * 1 cell is narrowed and a browse link is placed in column 2, while the previously focused row is
 * folded back to one cell spanning both columns. The prevRow and NewSel fields carry state between
 * focus, click and double-click events, so the click that first focuses a row does not also open
 * the file browser. Keyboard handling adds Ctrl+Home and Ctrl+End jumps and Delete removal of
 * library entries. OriginalBgmRef must be set before any event arrives, since every handler goes
 * through it, and failures are passed to its HandleException.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using SourceGrid2;
using SourceGrid2.Cells.Real;
using SourceGrid2.Cells.Virtual;
using SourceGrid2.Cells;
using SourceGrid2.VisualModels;
using SourceGrid2.BehaviorModels;
using SourceGrid2.Selection;
using System.IO.Ports;

namespace TORNEVAN
{
    internal class OriginalBgmCustomBehavior : BehaviorModelGroup
    {
        /// <summary>
        /// Row that currently has the split layout; it is reset to null when its index is negative
        /// or cannot be read.
        /// </summary>
        SourceGrid2.RowInfo prevRow;
        /// <summary>
        /// True when the latest focus change reached a row that was not already showing the link,
        /// so the next link click is swallowed instead of browsing.
        /// </summary>
        bool NewSel;
        private OriginalBGM _originalBgmRef;
        public OriginalBGM OriginalBgmRef
        {
            set
            {
                _originalBgmRef = value;
            }
        }
        public override void OnFocusEntered(PositionEventArgs e)
        {
            try
            {
                // While more than one cell is selected, the row layout is left unchanged.
                if (_originalBgmRef.OriginalBgmGrid.Selection.Count > 1)
                {
                    return;
                }

                try
                {
                    // A row removed from the grid may report a negative index or throw; either way
                    // it is treated as having no previous row.
                    if (prevRow.Index < 0)
                        prevRow = null;
                }
                catch
                {
                    prevRow = null;
                }
                if (prevRow == null)
                {
                    NewSel = true;
                    prevRow = _originalBgmRef.OriginalBgmGrid.Rows[e.Position.Row];
                }
                else
                {
                    // Refocusing the same row while it is already split needs no rebuilding, and
                    // NewSel stays false so a link click browses.
                    if (prevRow.Index == e.Position.Row && _originalBgmRef.OriginalBgmGrid[e.Position.Row, 1].ColumnSpan == 1)
                    {
                        NewSel = false;
                        return;
                    }
                    else
                        NewSel = true;

                    Position pos = new Position(e.Position.Row, 1);
                    if (prevRow.Index != e.Position.Row)
                        NewSel = true;
                    // The old row is folded back only when it is still inside the grid, is a
                    // different row, and is currently split; e.g. moving from row 3 to row 5
                    // removes row 3's link and restores its column 1 span to 2.
                    if (prevRow.Index != -1 && prevRow.Index < _originalBgmRef.OriginalBgmGrid.RowsCount)
                    {
                        if (prevRow.Index != e.Position.Row && _originalBgmRef.OriginalBgmGrid[prevRow.Index, 1].ColumnSpan == 1)
                        {
                            _originalBgmRef.OriginalBgmGrid.RemoveCell(prevRow.Index, 2);
                            _originalBgmRef.OriginalBgmGrid[prevRow.Index, 1].ColumnSpan = 2;
                        }
                    }
                    prevRow = _originalBgmRef.OriginalBgmGrid.Rows[e.Position.Row];
                }
                _originalBgmRef.VisualProperties4.TextAlignment = System.Drawing.ContentAlignment.MiddleRight;
                _originalBgmRef.VisualProperties4.Font = new Font(FontFamily.GenericSansSerif, 8.0f, System.Drawing.FontStyle.Underline);
                _originalBgmRef.VisualProperties4.ForeColor = System.Drawing.Color.Blue;
                _originalBgmRef.VisualProperties5.BackColor = System.Drawing.Color.FromArgb(237, 243, 254);
                _originalBgmRef.VisualProperties5.Font = new Font(FontFamily.GenericSansSerif, 8.0f, System.Drawing.FontStyle.Underline);
                _originalBgmRef.VisualProperties5.TextAlignment = System.Drawing.ContentAlignment.MiddleRight;
                _originalBgmRef.VisualProperties5.ForeColor = System.Drawing.Color.Blue;

                base.OnFocusEntered(e);
                // The focused row is split: column 1 shrinks to one column and a new link cell is
                // bound at column 2, with this behavior attached so the link's clicks, keys and
                // double-clicks come back here.
                _originalBgmRef.OriginalBgmGrid[e.Position.Row, 1].ColumnSpan = 1;
                _originalBgmRef.OriginalBgmGrid[e.Position.Row, 2] = new SourceGrid2.Cells.Real.Link(AppUtil.GetMessage("ID_OCM_BROWSE"));
                Position po = new Position(e.Position.Row, 2);
                _originalBgmRef.OriginalBgmGrid[e.Position.Row, 2].BindToGrid(_originalBgmRef.OriginalBgmGrid, po);
                _originalBgmRef.OriginalBgmGrid[e.Position.Row, 2].ColumnSpan = 1;
                _originalBgmRef.OriginalBgmGrid[e.Position.Row, 2].Behaviors.Add(this);
                ((SourceGrid2.Cells.Real.Link)_originalBgmRef.OriginalBgmGrid[e.Position.Row, 2]).Click += new PositionEventHandler(OriginalBgmCustomBehavior_Click);

                // Odd rows get VisualProperties4 and even rows VisualProperties5, which adds a
                // light blue background; row 1 uses 4, row 2 uses 5.
                if ((e.Position.Row % 2) == 1)
                {
                    _originalBgmRef.OriginalBgmGrid[e.Position.Row, 2].VisualModel = _originalBgmRef.VisualProperties4;
                }
                else
                {
                    _originalBgmRef.OriginalBgmGrid[e.Position.Row, 2].VisualModel = _originalBgmRef.VisualProperties5;
                }
            }
            catch (Exception ex)
            {
                _originalBgmRef.HandleException(ex);
            }
        }
        public void OriginalBgmCustomBehavior_Click(object sender, PositionEventArgs e)
        {
            try
            {
                // A click that came with a focus change only clears the flag, so opening the
                // browser takes a second click on the same row.
                if (NewSel)
                {
                    NewSel = false;
                    return;
                }

                if (e.Position.Column == 2)
                {
                    _originalBgmRef.BrowseBgmFiles();
                    NewSel = false;
                }
            }
            catch (Exception ex)
            {
                _originalBgmRef.HandleException(ex);
            }
        }
        public override void OnKeyDown(PositionKeyEventArgs e)
        {
            try
            {
                // Ctrl+Home jumps to row index 1 and Ctrl+End to the last row, clearing any
                // selection first so only that row ends up selected.
                if (e.KeyEventArgs.Control && e.KeyEventArgs.KeyCode == System.Windows.Forms.Keys.Home)
                {
                    _originalBgmRef.OriginalBgmGrid.Selection.Clear();
                    _originalBgmRef.OriginalBgmGrid.Rows[1].Focus();
                    _originalBgmRef.OriginalBgmGrid.Rows[1].Select = true;
                }
                else if (e.KeyEventArgs.Control && e.KeyEventArgs.KeyCode == System.Windows.Forms.Keys.End)
                {
                    int lastRow = _originalBgmRef.OriginalBgmGrid.RowsCount - 1;
                    _originalBgmRef.OriginalBgmGrid.Selection.Clear();
                    _originalBgmRef.OriginalBgmGrid.Rows[lastRow].Focus();
                    _originalBgmRef.OriginalBgmGrid.Rows[lastRow].Select = true;
                }
                else if (e.KeyEventArgs.KeyCode == System.Windows.Forms.Keys.Delete)
                {
                    bool checkedRows = false;

                    // The delete menu item is removed and added back only when at least one
                    // selected row has non-empty column 1 text; with no such row, Delete does
                    // nothing further.
                    if (_originalBgmRef.OriginalBgmContextMenu.MenuItems.Contains(_originalBgmRef.OriginalBgmDeleteMenuItem))
                        _originalBgmRef.OriginalBgmContextMenu.MenuItems.Remove(_originalBgmRef.OriginalBgmDeleteMenuItem);
                    checkedRows = false;
                    for (int i = 0; i < _originalBgmRef.OriginalBgmGrid.Selection.SelectedRows.Length; i++)
                    {
                        int rowIndex = _originalBgmRef.OriginalBgmGrid.Selection.SelectedRows[i].Index;
                        if (_originalBgmRef.OriginalBgmGrid[rowIndex, 1].DisplayText != string.Empty)
                        {
                            checkedRows = true;
                            break;
                        }
                    }

                    if (checkedRows == true)
                    {
                        _originalBgmRef.OriginalBgmContextMenu.MenuItems.Add(_originalBgmRef.OriginalBgmDeleteMenuItem);
                        _originalBgmRef.DeleteBgmFromLibrary(true);
                        _originalBgmRef.EnableScreen(true);
                    }
                }
            }
            catch (Exception ex)
            {
                _originalBgmRef.HandleException(ex);
                // The screen is re-enabled even when the deletion fails.
                _originalBgmRef.EnableScreen(true);
            }
        }
        public override void OnDoubleClick(PositionEventArgs e)
        {
            try
            {
                // Double-clicks act only on a split row's link column and reuse the click path, so
                // the NewSel rule applies to them too.
                if(_originalBgmRef.OriginalBgmGrid[e.Position.Row, 1].ColumnSpan != 1)
                    return;

                if (e.Position.Column != 2)
                    return;
                OriginalBgmCustomBehavior_Click(null, e);
            }
            catch (Exception ex)
            {
                _originalBgmRef.HandleException(ex);
            }
        }
    }
}
