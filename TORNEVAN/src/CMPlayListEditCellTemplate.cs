/*
 * Binds one column of a SourceGrid virtual grid to a list of PlayItem rows, so the grid reads and
 * writes play-list fields straight from that list. The column chosen at construction decides which
 * PlayItem property GetValue returns and SetValue updates. Grid rows map to list indexes by
 * subtracting the grid's fixed rows. Double-clicking a row other than row 0 asks the owning
 * play-list editor to open its step editor.
 */
using System.Collections;
using SourceGrid2;
using SourceGrid2.Cells;
using SourceGrid2.Cells.Virtual;
using SourceGrid2.Cells.Real;

namespace TORNEVAN
{
    class CMPlayListEditCellTemplate : CellVirtual
    {
        private CMPLEditFields _columnIndex;
        private ArrayList _data;
        private CMPlayListEdit _refPlayListEdit;
        

        public CMPlayListEditCellTemplate(CMPlayListEdit p_Form, CMPLEditFields
p_ColumnAttribute, ArrayList p_Rows)
        {
            _columnIndex = p_ColumnAttribute;
            _data        = p_Rows;
            _refPlayListEdit = p_Form;
            
        }

        /// <summary>
        /// Always returns a string, so the grid gets "" rather than null for an unmatched column or
        /// a null property.
        /// </summary>
        public override object GetValue(Position p_Position)
        {
            object var = null;

            switch (this._columnIndex)
            {
                case CMPLEditFields.Id:
                    // The Id column shows the grid row number itself, not a list position.
                    var = p_Position.Row;
                    break;
                case CMPLEditFields.FileNo:
                    // With one fixed header row, grid row 3 reads _data[2].
                    var = ((PlayItem)_data[(p_Position.Row - base.Grid.FixedRows)]).PlayNo;
                    break;
                case CMPLEditFields.Volume:
                    var = ((PlayItem)_data[(p_Position.Row - base.Grid.FixedRows)]).Volume;
                    break;
                case CMPLEditFields.Blank:
                    var = ((PlayItem)_data[(p_Position.Row - base.Grid.FixedRows)]).BlankTime; 
                    break;
            }

            #region Incase things go bad...

            if (var == null)
                var = "";

            #endregion

            return var.ToString();
        }

        /// <summary>
        /// Stores the value's string form; the Id column has no case, so edits to it are dropped.
        /// </summary>
        public override void SetValue(Position p_Position, object p_Value)
        {

            switch (_columnIndex)
            {
                case CMPLEditFields.FileNo:
                    ((PlayItem)_data[(p_Position.Row - base.Grid.FixedRows)]).PlayNo = p_Value.ToString();
                    break;
                case CMPLEditFields.Volume:
                    ((PlayItem)_data[(p_Position.Row - base.Grid.FixedRows)]).Volume = p_Value.ToString();
                    break;
                case CMPLEditFields.Blank:
                    ((PlayItem)_data[(p_Position.Row - base.Grid.FixedRows)]).BlankTime = p_Value.ToString();
                    break;
            }
            
        }
        
        public override void OnDoubleClick(PositionEventArgs e)
        {
            Position p = e.Position;

            // Row 0 is skipped, and the editor gets the row minus one as its index.
            if (p.Row != 0 && _refPlayListEdit != null)
            {
                _refPlayListEdit.SpawnStepEditWnd((e.Position.Row - 1));
            }
            
            base.OnDoubleClick(e);
        }
    }
}
