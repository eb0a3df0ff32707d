/*
 * Supplies the cell styles and mouse and keyboard handling for a grid of pattern steps. The
 * constructor builds the visual and resize models once, and every cell that CreateBlankRow inserts
 * carries this same behavior, so each cell's double-click and key events reach one instance. A
 * double-click hands the clicked row to PatternEdit.ModifyStep. Ctrl+Home and Ctrl+End move focus
 * between the first and last data rows. RefPatternEdit must be set before any double-click or
 * CreateBlankRow call, because both methods use it without a null check.
 */
#region Namespaces

using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;

using SourceGrid2;

using FileManager;

using SourceLibrary;


#endregion

namespace TORNEVAN
{
    public class PatternEditCustomBehavior : SourceGrid2.BehaviorModels.BehaviorModelGroup
    {

        #region Private data members

        /// <summary>
        /// Plain style for data cells; SetVisualProperties assigns it to every column except the
        /// step number and the edit link.
        /// </summary>
        private SourceGrid2.VisualModels.Common _normalModel;
        /// <summary>
        /// Same plain style with a light blue background, exposed as SpecialModel; nothing in this
        /// class assigns it to a cell.
        /// </summary>
        private SourceGrid2.VisualModels.Common _colorModel;
        /// <summary>
        /// Blue underlined style that makes the edit-link column look like a hyperlink.
        /// </summary>
        private SourceGrid2.VisualModels.Common _normalEditModel;

        private SourceGrid2.VisualModels.Header _rowHeaderModel;
        private SourceGrid2.VisualModels.Header _colHeaderModel;

        private SourceGrid2.BehaviorModels.ColumnHeader _columnBehavior;
        /// <summary>
        /// Resize model with CellResizeMode.None, shared by the row headers and the column header
        /// behavior so those cells cannot be resized.
        /// </summary>
        private SourceGrid2.BehaviorModels.Resize _fixed;

        /// <summary>
        /// Grid whose rows this behavior builds, styles and navigates; only OnDoubleClick checks it
        /// for null.
        /// </summary>
        private SourceGrid2.Grid _refGrdSteps;
        private bool _isDirty;
        private PatternEdit _refPatternEdit;
        private bool _newStep;

        #endregion

        #region Public Properties

        public SourceGrid2.VisualModels.Common NormalModel
        {
            get { return _normalModel; }
        }

        public SourceGrid2.VisualModels.Common SpecialModel
        {
            get { return _colorModel; }
        }

        public SourceGrid2.VisualModels.Common NormalEditModel
        {
            get { return _normalEditModel; }
        }

        public SourceGrid2.VisualModels.Header RowHeaderModel
        {
            get { return _rowHeaderModel; }
        }

        public SourceGrid2.VisualModels.Header ColHeaderModel
        {
            get { return _colHeaderModel; }
        }

        public SourceGrid2.BehaviorModels.ColumnHeader ColumnBehavior
        {
            get { return _columnBehavior; }
        }

        public SourceGrid2.BehaviorModels.Resize FixedModel
        {
            get { return _fixed; }
        }

        /// <summary>
        /// Stored as given; no code in this class sets it to true.
        /// </summary>
        public bool IsDirty
        {
            get { return _isDirty; }
            set { _isDirty = value; }
        }

        public PatternEdit RefPatternEdit
        {
            set { _refPatternEdit = value; }
            get { return _refPatternEdit; }
        }

        #endregion


        #region Constructors

        /// <summary>
        /// Keeps the grid that is passed in; the grid is not modified here, so rows and cells are
        /// added later by CreateBlankRow.
        /// </summary>
        public PatternEditCustomBehavior(ref SourceGrid2.Grid refGridObj)
        {
            //Visual Models
            _normalModel = new SourceGrid2.VisualModels.Common(false);

            _colorModel = new SourceGrid2.VisualModels.Common(false);
            _colorModel.BackColor = System.Drawing.Color.FromArgb(237, 243, 254);

            _normalEditModel = new SourceGrid2.VisualModels.Common(false);
            _normalEditModel.ForeColor = System.Drawing.Color.Blue;
            _normalEditModel.Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 8, System.Drawing.FontStyle.Underline);

            //row header behavior
            _fixed = new SourceGrid2.BehaviorModels.Resize(SourceGrid2.CellResizeMode.None);

            _rowHeaderModel = new SourceGrid2.VisualModels.Header(false);
            _rowHeaderModel.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            _rowHeaderModel.Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 8);

            _colHeaderModel = new SourceGrid2.VisualModels.Header(false);
            _colHeaderModel.Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 8, System.Drawing.FontStyle.Bold);
            _colHeaderModel.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;

            // Column headers use the fixed resize model, act as buttons and cannot be selected.
            _columnBehavior = new SourceGrid2.BehaviorModels.ColumnHeader(false, null, null, _fixed, new SourceGrid2.BehaviorModels.Button(),
                            new SourceGrid2.BehaviorModels.Unselectable());

            _refGrdSteps = refGridObj;
            _isDirty = false;
            _newStep = false;
        }

        #endregion


        #region Overrides

        public override void OnDoubleClick(SourceGrid2.PositionEventArgs e)
        {
            if (_refGrdSteps == null)
            {
                return;
            }

            // When the link cell holds exactly the text looked up for that message key, the
            // double-click is ignored and no step is opened.
            if (e.Position.Column == (int)PtnEditGrd.EditLink)
                if (_refGrdSteps[e.Position.Row, e.Position.Column].DisplayText == AppUtil.GetMessage("ID_PATTERN_EDIT_LINK"))
                    return;

            base.OnDoubleClick(e);
            // Runs after the base handling, so any cell in the row, including the step-number
            // header, opens that row's step.
            _refPatternEdit.ModifyStep(e.Position.Row);
        }

        public override void OnKeyDown(PositionKeyEventArgs e)
        {

            if (e.KeyEventArgs.Control && e.KeyEventArgs.KeyCode == Keys.Home)
            {
                // Row 0 is left out, as in UpdateView, so focus goes to the first step row.
                _refGrdSteps.Rows[1].Focus();
            }
            else
                if (e.KeyEventArgs.Control && e.KeyEventArgs.KeyCode == Keys.End)
                {
                    // With only the header row present, RowsCount - 1 is 0 and focus lands on the
                    // header.
                    _refGrdSteps.Rows[_refGrdSteps.RowsCount - 1].Focus();

                }

        }
        #endregion

        #region Public methods

        public void UpdateView()
        {
            // Starts at 1 so the header row is neither renumbered nor restyled.
            for (int i = 1; i < _refGrdSteps.RowsCount; i++)
            {
                SetVisualProperties(i);

            }
        }

        public void SetVisualProperties(int row)
        {

            // Rows past the end are ignored quietly instead of indexing outside the grid.
            if (row >= _refGrdSteps.RowsCount)
                return;

            // Step numbers follow row positions, so after an insert at row 3, the rows below move
            // down and get numbers one higher once UpdateView runs.
            _refGrdSteps[row, (int)PtnEditGrd.stepNo].Value = row;
            _refGrdSteps[row, (int)PtnEditGrd.EditLink].VisualModel = NormalEditModel;
            _refGrdSteps[row, (int)PtnEditGrd.startTime].VisualModel = NormalModel;
            _refGrdSteps[row, (int)PtnEditGrd.endTime].VisualModel = NormalModel;
            _refGrdSteps[row, (int)PtnEditGrd.activation].VisualModel = NormalModel;
            _refGrdSteps[row, (int)PtnEditGrd.replayCount].VisualModel = NormalModel;
            _refGrdSteps[row, (int)PtnEditGrd.volume].VisualModel = NormalModel;
            _refGrdSteps[row, (int)PtnEditGrd.repeatInterval].VisualModel = NormalModel;
            _refGrdSteps[row, (int)PtnEditGrd.shuffle].VisualModel = NormalModel;

        }
        public void CreateBlankRow(int rowPos)
        {

            // RowsCount includes the header row. For example, with a limit of 10, a grid of 11
            // rows already holds 10 steps, so no row is added. The message is suppressed while
            // steps are being loaded.
            if (_refGrdSteps.RowsCount > Pattern.MaxStepsInOnePattern)
            {
                if (!_refPatternEdit.IsStepsLoad)
                {
                    System.Windows.Forms.MessageBox.Show(string.Format(AppUtil.GetMessage("ERR_PATTERNSTEPS_LIMIT_EXCEEDED"), Pattern.MaxStepsInOnePattern), AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

                }
                return;
            }
            // Checks a wider total, the pattern steps already counted plus the new steps in this
            // editor, and reaches the limit at equality. The check is skipped entirely during
            // loading.
            if (PatternCreation.TotalPatternSteps + _refPatternEdit.NewSteps >= Pattern.MaxPatternSteps && !_refPatternEdit.IsStepsLoad)
            {
                System.Windows.Forms.MessageBox.Show(string.Format(AppUtil.GetMessage("ERR_PATTERNSTEPS_LIMIT_EXCEEDED"), Pattern.MaxPatternSteps), AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }


            // Insert shifts existing rows down, so rowPos becomes the new empty row. Its cells are
            // then created one column at a time.
            _refGrdSteps.Rows.Insert(rowPos);
            // The step-number cell is a row header that starts with rowPos as its value and uses
            // the fixed resize model.
            _refGrdSteps[rowPos, (int)PtnEditGrd.stepNo] = new SourceGrid2.Cells.Real.Header(rowPos, RowHeaderModel, FixedModel);
            _refGrdSteps[rowPos, (int)PtnEditGrd.stepNo].Behaviors.Add(this);

            PatternClock cl = new PatternClock(0, 0, 0);

            _refGrdSteps[rowPos, (int)PtnEditGrd.startTime] = new SourceGrid2.Cells.Real.Cell("");
            _refGrdSteps[rowPos, (int)PtnEditGrd.startTime].Behaviors.Add(this);

            _refGrdSteps[rowPos, (int)PtnEditGrd.endTime] = new SourceGrid2.Cells.Real.Cell("");
            _refGrdSteps[rowPos, (int)PtnEditGrd.endTime].Behaviors.Add(this);

            _refGrdSteps[rowPos, (int)PtnEditGrd.activation] = new SourceGrid2.Cells.Real.Cell("");
            _refGrdSteps[rowPos, (int)PtnEditGrd.activation].Behaviors.Add(this);

            _refGrdSteps[rowPos, (int)PtnEditGrd.replayCount] = new SourceGrid2.Cells.Real.Cell("");
            _refGrdSteps[rowPos, (int)PtnEditGrd.replayCount].Behaviors.Add(this);

            _refGrdSteps[rowPos, (int)PtnEditGrd.volume] = new SourceGrid2.Cells.Real.Cell("");
            _refGrdSteps[rowPos, (int)PtnEditGrd.volume].Behaviors.Add(this);

            _refGrdSteps[rowPos, (int)PtnEditGrd.repeatInterval] = new SourceGrid2.Cells.Real.Cell("");
            _refGrdSteps[rowPos, (int)PtnEditGrd.repeatInterval].Behaviors.Add(this);

            _refGrdSteps[rowPos, (int)PtnEditGrd.shuffle] = new SourceGrid2.Cells.Real.Cell("");
            _refGrdSteps[rowPos, (int)PtnEditGrd.shuffle].Behaviors.Add(this);

            _refGrdSteps[rowPos, (int)PtnEditGrd.EditLink] = new SourceGrid2.Cells.Real.Link("");
            _refGrdSteps[rowPos, (int)PtnEditGrd.EditLink].Behaviors.Add(this);

            // This column starts with a null value, unlike the text columns, which start with an
            // empty string.
            _refGrdSteps[rowPos, (int)PtnEditGrd.arrObjectRef] = new SourceGrid2.Cells.Real.Cell(null);
            _refGrdSteps[rowPos, (int)PtnEditGrd.arrObjectRef].Behaviors.Add(this);

            // The overlap flag is stored as the text form of false, not as a bool value.
            _refGrdSteps[rowPos, (int)PtnEditGrd.overlap] = new SourceGrid2.Cells.Real.Cell(false.ToString());
            _refGrdSteps[rowPos, (int)PtnEditGrd.overlap].Behaviors.Add(this);
        }
        #endregion

    }
}
