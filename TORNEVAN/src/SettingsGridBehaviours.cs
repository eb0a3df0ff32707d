using System;
using SourceGrid2;
using System.Windows.Forms;
using SourceGrid2.Cells.Real;
using SourceGrid2.Cells.Virtual;
using SourceGrid2.BehaviorModels;
using System.IO.Compression;

namespace TORNEVAN
{
    /// <summary>
    /// Relay specific behaviour for datagrid cells
    /// </summary>
    public class RelayBehaviour : BehaviorModelGroup
    {
        /// <summary>
        /// Holds the cell text captured when an edit starts, so invalid input can be put back. It
        /// stays null until an edit starts on a column other than 0.
        /// </summary>
        private string _prevValue;
        private Settings _settingsRef;

        /// <summary>
        /// Constructor for RelayBehaviour
        /// </summary>
        /// <param name="formRef">reference to the Settings class object</param>
        public RelayBehaviour(Settings formRef)
        {
            _settingsRef = formRef;
        }

        /// <summary>
        /// saves the current cell value being edited for future purpose
        /// </summary>
        /// <param name="e">Cell click event</param>
        public override void OnEditStarting(PositionCancelEventArgs e)
        {
            // Errors from grid events go to the form's HandleException instead of escaping into
            // the grid's event handling.
            try
            {
                base.OnEditStarting(e);

                int row = e.Position.Row;
                int col = e.Position.Column;

                Grid grid = _settingsRef.RelayGrid;

                // Column 0 never has its value captured, and OnEditEnded skips the same column, so
                // the two always act on the same cells.
                if (col == 0)
                {
                    return;
                }

                // This is read before the editor commits, so it is the value that was shown before
                // the user typed.
                _prevValue = grid[row, col].DisplayText;
            }
            catch (Exception err)
            {
                _settingsRef.HandleException(err);
            }
        }

        /// <summary>
        /// Validates a newly entered cell value and sets the register isDirty flag on value change
        /// <remarks>
        /// A valid value is a non-empty value of at most 8 ASCII or half-width katakana characters.
        /// </remarks>
        /// </summary>
        /// <param name="e">Cell click event</param>
        public override void OnEditEnded(PositionCancelEventArgs e)
        {
            try
            {
                base.OnEditEnded(e);

                int row = e.Position.Row;
                int col = e.Position.Column;

                Grid grid = _settingsRef.RelayGrid;

                if (col == 0)
                {
                    return;
                }

                string sCellVal = grid[row, col].DisplayText;

                // Checks run in the order empty, character set, length, so only one message is
                // shown per edit. Each failure writes the captured value back into the cell.
                if (sCellVal == null || sCellVal.Equals(String.Empty))
                {
                    MessageBox.Show(AppUtil.GetMessage("ID_ENTER_RELAYNAME"), AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    sCellVal = _prevValue;
                    grid[row, col].Value = sCellVal;
                    return;
                }

                // Allowed characters are ASCII and half-width katakana only; full-width text is
                // rejected even when it is short.
                if (!AppUtil.ASCIIHWKatakana(sCellVal))
                {
                    MessageBox.Show(AppUtil.GetMessage("ID_ONLY_ENG_HWK"), AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    sCellVal = _prevValue;
                    grid[row, col].Value = sCellVal;
                    return;
                }

                // This branch has no return. After the revert, sCellVal equals _prevValue, so the
                // comparison below finds no change and the dirty flag stays as it was.
                if (sCellVal.Length > 8)
                {
                    MessageBox.Show(AppUtil.GetMessage("ID_RELAY_8CHAR"), AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    sCellVal = _prevValue;
                    grid[row, col].Value = sCellVal;
                }

                // string.Equals is ordinal and case-sensitive, so changing only the case of a name
                // still counts as a change.
                if (!_prevValue.Equals(sCellVal))
                {
                    // This only ever sets the flag; nothing in these behaviours clears it.
                    _settingsRef.SetDirty(true);
                }
            }
            catch (Exception err)
            {
                _settingsRef.HandleException(err);
            }
        }
    }

    /// <summary>
    /// Device specific behaviour for datagrid cells
    /// </summary>
    public class DeviceBehaviour : BehaviorModelGroup
    {
        private string _prevValue;
        private Settings _settingsRef;

        /// <summary>
        /// Constructor for DeviceBehaviour
        /// </summary>
        /// <param name="formRef">reference to the Settings class object</param>
        public DeviceBehaviour(Settings formRef)
        {
            _settingsRef = formRef;
        }

        /// <summary>
        /// saves the current cell value being edited for future purpose
        /// </summary>
        /// <param name="e">Cell edit event</param>
        public override void OnEditStarting(PositionCancelEventArgs e)
        {
            try
            {
                base.OnEditStarting(e);

                int row = e.Position.Row;
                int col = e.Position.Column;

                Grid grid = _settingsRef.DeviceGrid;

                if (col == 0)
                {
                    return;
                }

                _prevValue = grid[row, col].DisplayText;
            }
            catch (Exception err)
            {
                _settingsRef.HandleException(err);
            }
        }

        /// <summary>
        /// Sets the register isDirty flag on value change
        /// </summary>
        /// <param name="e">Cell edit event</param>
        public override void OnEditEnded(PositionCancelEventArgs e)
        {
            try
            {
                base.OnEditEnded(e);

                int row = e.Position.Row;
                int col = e.Position.Column;

                Grid grid = _settingsRef.DeviceGrid;

                if (col == 0)
                {
                    return;
                }

                string sCellVal = grid[row, col].DisplayText;

                // Device cells are not validated. Any change of text from the captured value marks
                // the settings dirty.
                if (!_prevValue.Equals(sCellVal))
                {
                    _settingsRef.SetDirty(true);
                }
            }
            catch (Exception err)
            {
                _settingsRef.HandleException(err);
            }
        }
    }

    /// <summary>
    /// Control Inputs Specific Behaviour for DataGrid Cells.
    /// </summary>
    public class ControlInputBehaviour : BehaviorModelGroup
    {
        private Settings _settingsRef;

        /// <summary>
        /// Constructor for ControlInputBehaviour.
        /// </summary>
        /// <param name="formRef">reference to the Settings class object</param>
        public ControlInputBehaviour(Settings formRef)
        {
            _settingsRef = formRef;
        }

       
        /// <summary>
        /// Called when the CtrlInput Dialog has to be visible on Double Click at the Cell
        /// </summary>
        /// <param name="e">Cell Click Event Args</param>
        public override void OnDoubleClick(PositionEventArgs e)
        {
            try
            {
                base.OnDoubleClick(e);

                // Converts the grid row into a zero-based item index by skipping the header rows.
                // For example, with FixedRows = 1, grid row 3 opens item 2.
                _settingsRef.SpawnCtrlIPStartNoEdit(e.Position.Row - _settingsRef.FixedRows);
            }
            catch (Exception err)
            {
                _settingsRef.HandleException(err);
            }

        }

    }

    /// <summary>
    /// Function Key Specific Behaviour for DataGrid Cells.
    /// </summary>
    public class FunctionKeyBehaviour : BehaviorModelGroup
    {
        private Settings _settingsRef;

        /// <summary>
        /// Constructor for FunctionKeyBehaviour.
        /// </summary>
        /// <param name="formRef">reference to the Settings class object</param>
        public FunctionKeyBehaviour(Settings formRef)
        {
            _settingsRef = formRef;
        }

        /// <summary>
        /// Called when the FunKey Dialog has to be visible on Double Click at the Cell
        /// </summary>
        /// <param name="e">Cell Click Event Args</param>
        public override void OnDoubleClick(PositionEventArgs e)
        {
            try
            {
                base.OnDoubleClick(e);

                _settingsRef.SpawnFunKeyStartNoEdit(e.Position.Row - _settingsRef.FixedRows);
            }
            catch (Exception err)
            {
                _settingsRef.HandleException(err);
            }

        }
    }

    /// <summary>
    /// EditLink class for Cells Specific Only to CtrlInput Grid
    /// </summary>
    public class CtrlInputEditLinkBehavior : BehaviorModelGroup
    {
        private Settings _settingsRef;

        /// <summary>
        /// Constructor for CtrlInputEditLinkBehavior.
        /// </summary>
        /// <param name="formref">reference to the Settings class object</param>
        public CtrlInputEditLinkBehavior(Settings formref)
        {
            _settingsRef = formref;
        }

        /// <summary>
        /// Called when the CtrlInput Cell gets a Click Event
        /// </summary>
        /// <param name="e">Cell Click Event Args</param>
        public override void OnClick(PositionEventArgs e)
        {
            try
            {
                base.OnClick(e);
                // Opens the same dialog on a single click that ControlInputBehaviour opens on a
                // double click, with the same row-to-index conversion.
                _settingsRef.SpawnCtrlIPStartNoEdit(e.Position.Row - _settingsRef.FixedRows);
            }
            catch (Exception err)
            {
                _settingsRef.HandleException(err);
            }
        }
    }

    /// <summary>
    /// EditLink class for Cells Specific Only to FuncKey Grid
    /// </summary>
    public class FuncKeyEditLinkBehavior : BehaviorModelGroup
    {
        private Settings _settingsRef;

        /// <summary>
        /// Constructor for FuncKeyEditLinkBehavior.
        /// </summary>
        /// <param name="formRef">reference to the Settings class object</param>
        public FuncKeyEditLinkBehavior(Settings formRef)
        {
            _settingsRef = formRef;
        }

        /// <summary>
        /// Called when the FuncKey Cell gets a Click Event
        /// </summary>
        /// <param name="e">Cell Click Event Args</param>
        public override void OnClick(PositionEventArgs e)
        {
            try
            {
                base.OnClick(e);
                // Uses the same header-row offset as FunctionKeyBehaviour, so a click and a double
                // click open the same item.
                _settingsRef.SpawnFunKeyStartNoEdit(e.Position.Row - _settingsRef.FixedRows);
            }
            catch (Exception err)
            {
                _settingsRef.HandleException(err);
            }
        }
    }
}
