using System;
using System.Windows.Forms;
using System.Collections;
using System.Drawing;
using FileManager;
using TORNEVAN;
using ErrorLogger;

namespace TORNEVAN
{
    #region Structures for ProgramChimeB.cs
    public struct DeviceCMData
    {
        public System.Array SNo, CM, NoChannel, SampFreq, CMFormat;
        public DeviceCMData(int arraySize)
        {
            SNo         = Array.CreateInstance(typeof(Int32), arraySize);
            CM          = Array.CreateInstance(typeof(string), arraySize);
            NoChannel   = Array.CreateInstance(typeof(string), arraySize);
            SampFreq    = Array.CreateInstance(typeof(string), arraySize);
            CMFormat    = Array.CreateInstance(typeof(string), arraySize);

        }
    }
    #endregion
    #region Override classes for ProgramChimeB.cs

    /// <summary>
    /// this class is used for overriding the Original CM grid behaviors
    /// </summary>

     internal class OriginalCmCustomBehavior : SourceGrid2.BehaviorModels.BehaviorModelGroup
    {
        SourceGrid2.RowInfo prevRow;
        bool NewSel;
        #region Member Variables

        /// <summary>
        ///     Operating reference to program chime display.
        /// </summary>

        OriginalCM _originalCmRef;

        /// <summary>
        ///     Set program chime reference variables
        /// </summary>

        public OriginalCM OriginalCmRef
        {
            set { _originalCmRef = value; }
        }
        #endregion Member Variables


        public override void OnFocusEntered(SourceGrid2.PositionEventArgs e)
        {
            try
            {
                // avoid multi-selection in browse sound for cm grid
                if (_originalCmRef.OriginalCmGrid.Selection.Count > 1) return;

                #region Cell selection
                try
                {
                    // prevRow can point at a row the grid has since removed; reading its Index may
                    // then be negative or throw, and both cases fall back to treating this focus
                    // as a fresh selection.
                    if (prevRow.Index < 0)
                    {
                        prevRow = null;
                    }
                }
                catch
                {
                    prevRow = null;
                }
                if (prevRow == null)
                {
                    NewSel = true;
                    prevRow = _originalCmRef.OriginalCmGrid.Rows[e.Position.Row];
                }
                else
                {

                    // A row keeps its split state until focus moves to another row; re-entering
                    // the same already-split row returns early so the Browse link is not rebuilt
                    // and NewSel stays false, letting a second click on it open the browser.
                    if (prevRow.Index != e.Position.Row || _originalCmRef.OriginalCmGrid[e.Position.Row, 1].ColumnSpan != 1)
                        NewSel = true;
                    else
                    {
                        NewSel = false;
                        return;
                    }
                    if (prevRow.Index != e.Position.Row)
                        NewSel = true;
                    // The guard keeps RemoveCell from indexing past the end when the previous row
                    // was deleted or the grid shrank since it was recorded.
                    if (prevRow.Index != -1 && prevRow.Index < _originalCmRef.OriginalCmGrid.RowsCount)
                    {
                        // Undo the split on the row being left: drop the Browse link in column 2
                        // and let column 1 span both columns again, so only the focused row ever
                        // shows the link.
                        if (prevRow.Index != e.Position.Row && _originalCmRef.OriginalCmGrid[prevRow.Index, 1].ColumnSpan == 1)
                        {
                            _originalCmRef.OriginalCmGrid.RemoveCell(prevRow.Index, 2);
                            _originalCmRef.OriginalCmGrid[prevRow.Index, 1].ColumnSpan = 2;
                        }
                    }
                    prevRow = _originalCmRef.OriginalCmGrid.Rows[e.Position.Row];

                }
                #endregion Cell selection

                _originalCmRef.VisualProperties4.TextAlignment = System.Drawing.ContentAlignment.MiddleRight;
                _originalCmRef.VisualProperties4.Font = new Font(FontFamily.GenericSansSerif, 8f, FontStyle.Underline);
                _originalCmRef.VisualProperties4.ForeColor = Color.Blue;

                #region RowStriping Implementation
                _originalCmRef.VisualProperties5.BackColor = Color.FromArgb(237, 243, 254);
                _originalCmRef.VisualProperties5.Font = new Font(FontFamily.GenericSansSerif, 8f, FontStyle.Underline);
                _originalCmRef.VisualProperties5.TextAlignment = System.Drawing.ContentAlignment.MiddleRight;
                _originalCmRef.VisualProperties5.ForeColor = Color.Blue;
                #endregion

                base.OnFocusEntered(e);
                // Splitting the row is required before placing the link; column 1 spans two
                // columns by default and would cover column 2.
                _originalCmRef.OriginalCmGrid[e.Position.Row, 1].ColumnSpan = 1;
                _originalCmRef.OriginalCmGrid[e.Position.Row, 2] = new SourceGrid2.Cells.Real.Link(AppUtil.GetMessage("ID_OCM_BROWSE"));
                SourceGrid2.Position colLink = new SourceGrid2.Position(e.Position.Row, 2);
                _originalCmRef.OriginalCmGrid[e.Position.Row, 2].BindToGrid(_originalCmRef.OriginalCmGrid, colLink);
                _originalCmRef.OriginalCmGrid[e.Position.Row, 2].ColumnSpan = 1;
                // Adding this behavior to the new link cell keeps key, focus and double-click
                // handling working while the link cell has focus.
                _originalCmRef.OriginalCmGrid[e.Position.Row, 2].Behaviors.Add(this);
                (_originalCmRef.OriginalCmGrid[e.Position.Row, 2] as SourceGrid2.Cells.Real.Link).Click += new SourceGrid2.PositionEventHandler(OriginalCmCustomBehavior_Click);
                // Odd rows get VisualProperties4 and even rows get the striped VisualProperties5,
                // matching the grid's row striping; e.g. row 3 uses 4, row 4 uses 5.
                if (e.Position.Row % 2 == 1)
                    _originalCmRef.OriginalCmGrid[e.Position.Row, 2].VisualModel = _originalCmRef.VisualProperties4;
                else
                    _originalCmRef.OriginalCmGrid[e.Position.Row, 2].VisualModel = _originalCmRef.VisualProperties5;
            }
            catch (Exception ex)
            {
                _originalCmRef.HandleException(ex);
            }

        }

        public void OriginalCmCustomBehavior_Click(object sender, SourceGrid2.PositionEventArgs e)
        {
            try
            {
                // avoid multi-selection in browse CM for original CM grid
                if (NewSel)
                {
                    NewSel = false;
                    return;
                }

                // Only the Browse link in column 2 starts browsing; clicks elsewhere on the row
                // are ignored here.
                if (e.Position.Column == 2)
                {
                    _originalCmRef.BrowseCmFiles();
                    NewSel = false;
                }
            }
            catch (Exception ex)
            {
                _originalCmRef.HandleException(ex);
            }
        }

        /// <summary>
        /// Key down events are handled in this overriden routine
        /// </summary>
        /// <param name="e"></param>
        public override void OnKeyDown(SourceGrid2.PositionKeyEventArgs e)
        {
            try
            {
                // Ctrl+Home goes to row 1, not row 0, because row 0 is taken to be the header.
                if (e.KeyEventArgs.Control && e.KeyEventArgs.KeyCode == Keys.Home)
                {
                    _originalCmRef.OriginalCmGrid.Selection.Clear();
                    _originalCmRef.OriginalCmGrid.Rows[1].Focus();
                    _originalCmRef.OriginalCmGrid.Rows[1].Select = true;
                    return;
                }
                else if ((e.KeyEventArgs.Control) && (e.KeyEventArgs.KeyCode == Keys.End))
                {
                    // Ctrl+End targets the last row by count; with only the header present this
                    // lands on row 0.
                    int rowIndex = _originalCmRef.OriginalCmGrid.RowsCount - 1;
                    _originalCmRef.OriginalCmGrid.Selection.Clear();
                    _originalCmRef.OriginalCmGrid.Rows[rowIndex].Focus();
                    _originalCmRef.OriginalCmGrid.Rows[rowIndex].Select = true;
                    return;
                }

                if (e.KeyEventArgs.KeyCode == Keys.Delete)
                {
                    bool ValidRow_flag = false;
                    // The Delete menu item is removed first and added back only when a selected
                    // row names a file, so the context menu never offers Delete for an empty
                    // selection.
                    if (_originalCmRef.OriginalCmContextMenu.MenuItems.Contains(_originalCmRef.OriginalCmDeleteMenuItem))
                    {
                        _originalCmRef.OriginalCmContextMenu.MenuItems.Remove(_originalCmRef.OriginalCmDeleteMenuItem);
                    }
                    ValidRow_flag = false;
                    for (int i = 0; i < _originalCmRef.OriginalCmGrid.Selection.SelectedRows.Length; i++)
                    {
                        int s = _originalCmRef.OriginalCmGrid.Selection.SelectedRows[i].Index;
                        // Rows with empty text in column 1 are treated as blank; at least one
                        // non-blank selected row is needed before deletion runs.
                        if (_originalCmRef.OriginalCmGrid[s, 1].DisplayText != string.Empty)
                        {
                            ValidRow_flag = true;
                            break;
                        };
                    }
                    if ((ValidRow_flag))
                    {
                        _originalCmRef.OriginalCmContextMenu.MenuItems.Add(_originalCmRef.OriginalCmDeleteMenuItem);
                        // The menu item must be present again before DeleteCmFromLibrary is
                        // called.
                        _originalCmRef.DeleteCmFromLibrary(true);
                    }
                }
            }
            catch (Exception ex)
            {
                _originalCmRef.HandleException(ex);
            }

        }

        /// <summary>
        ///  Handling double click action for cells in original cm grid
        /// </summary>
        /// <param name="e"></param>
        public override void OnDoubleClick(SourceGrid2.PositionEventArgs e)
        {
            try
            {

                // A double click counts as a Browse click only on a split row (column 1 span of 1)
                // and only in column 2, where the link exists.
                if (_originalCmRef.OriginalCmGrid[e.Position.Row, 1].ColumnSpan != 1)
                    return;
                if (e.Position.Column != 2)
                    return;
                // on browse sound click
                OriginalCmCustomBehavior_Click(null, e);
            }
            catch (Exception ex)
            {
                _originalCmRef.HandleException(ex);
            }
        }
    }
    #endregion

    public class Pattern
    {
        public Pattern()
        {
        }

        #region Public Methods

        /// <summary>
        /// This method calculates the number of steps in a pattern and retuns the step count
        /// </summary>
        /// <param name="patternName"></param>
        /// <returns></returns>
        public static int NumberOfSteps(string patternName, ActivationType actType)
        {
            int stepCount = 0;
            string valuesInPattern = string.Empty;
            switch (actType)
            {
                case ActivationType.Cm:
                    // For each type the key is one of CM_PLAYNUM, BGM_PLAYNUM or MAKE_PLAYNUM
                    // within the pattern's section.
                    valuesInPattern = PatternCreation.AllPatterns.Patterns.GetValue(patternName, Pattern.CMPlayNum);
                    break;

                case ActivationType.Bgm:
                    valuesInPattern = PatternCreation.AllPatterns.Patterns.GetValue(patternName, Pattern.BGMPlayNum);
                    break;

                case ActivationType.Relay:
                    valuesInPattern = PatternCreation.AllPatterns.Patterns.GetValue(patternName, Pattern.MakePlayNum);
                    break;
            }

            if (valuesInPattern != null)
            {
                stepCount = Convert.ToInt32(valuesInPattern, 10);
            }

            return stepCount;
        }

        /// <summary>
        /// This method is used to check whether the string is made up of whitespaces only
        /// </summary>
        /// <param name="str"> string to check for</param>
        /// <returns></returns>
        public static bool IsSpaceOnly(string str)
        {
            bool spaceOnly = true;
            if (str != null)
            {
                string[] tempStr = str.Split(' ');
                if (tempStr.Length != (str.Length + 1))
                    spaceOnly = false;
            }
            return spaceOnly;
        }

        /// <summary>
        /// writes message into the logger and displays on the screen if the show flag is true
        /// </summary>
        /// <param name="showMsg"></param>
        /// <param name="msgType"></param>
        /// <param name="resId"></param>
        public static void LogMsgId(bool showMsg, ErrorLogger.LogType msgType, string resId)
        {
            ErrorLogger.ErrorLog.Write(msgType, AppUtil.GetMessage(resId));
            if (showMsg)
            {
                ErrorLogger.ErrorLog.Show(msgType, AppUtil.GetMessage(resId));
            }
        }

        /// <summary>
        /// writes message into the logger and displays on the screen if the show flag is true
        /// </summary>
        /// <param name="showMsg"></param>
        /// <param name="msgType"></param>
        /// <param name="msg"></param>
        public static void LogMsgStr(bool showMsg, ErrorLogger.LogType msgType, string msg)
        {
            ErrorLogger.ErrorLog.Write(msgType, msg);
            if (showMsg)
            {
                ErrorLogger.ErrorLog.Show(msgType, msg);
            }
        }
        #endregion Public Methods

        #region Member Variables

        /// <summary>
        /// Maximum number of patterns save on APM
        /// </summary>
        public static int MaxPatterns = 99;

        /// <summary>
        /// Maximum number of steps in one pattern supported
        /// </summary>
        public static int MaxStepsInOnePattern = 999;

        /// <summary>
        /// Maximum number of steps in all the patters on APM
        /// </summary>
        public static int MaxPatternSteps = 4000;

        /// <summary>
        /// Maximum length of the comment recorded 
        /// </summary>
        public static int CommentLen = 16;

        /// <summary>
        /// maximum length for the name of the pattern
        /// </summary>
        public static int NameLen = 8;

        /// <summary>
        /// name of the section data in config
        /// </summary>
        public static string ActivationCM = "chime";

        /// <summary>
        /// name of the section data in config
        /// </summary>
        public static string ActivationBGM = "BGM";

        /// <summary>
        /// name of the section data in config
        /// </summary>
        public static string ActivationMake = "RELAY";

        /// <summary>
        /// Key of the first playlist entry.
        /// </summary>
        public static string PlPlayKey = "PLAY_001";

        /// <summary>
        /// Upper bound on relay outputs per step.
        /// </summary>
        public static int MaxRelays = 8;

        /// <summary>
        /// Step keys use a three-digit, zero-padded step number, e.g. step 7 gives
        /// "MAKE007_START_TIME"; this width covers MaxStepsInOnePattern of 999.
        /// </summary>
        public static string MakeStartTimeKeyFmt = "MAKE{0:000}_START_TIME";

        /// <summary>
        /// name of the key in the configuration ad registered
        /// </summary>
        public static string MakeStartTime = "MAKE001_START_TIME";

        public static string MakeEndTimeKeyFmt = "MAKE{0:000}_END_TIME";

        public static string MakeRYKeyFmt = "MAKE{0:000}_RY";

        public static string MakePlayNum = "MAKE_PLAYNUM";

        public static string CMPlayNum = "CM_PLAYNUM";

        public static string BGMPlayNum = "BGM_PLAYNUM";

        /// <summary>
        /// format string for the start time key
        /// for eg "CM001_START_TIME"
        /// </summary>
        public static string CMStartTimeKeyFmt = "CM{0:000}_START_TIME";

        /// <summary>
        /// name of the key in the configuration ad registered
        /// </summary>
        public static string CMStartTime = "CM001_START_TIME";

        /// <summary>
        /// format string for the end time key
        /// for eg "CM001_END_TIME"
        /// </summary>
        public static string CMEndTimeKeyFmt = "CM{0:000}_END_TIME";

        /// <summary>
        /// Zero-padded to three digits, e.g. step 12 gives "CM012_PLAYLIST".
        /// </summary>
        public static string CMPlKeyFmt = "CM{0:000}_PLAYLIST";

        public static string CMRepKeyFmt = "CM{0:000}_REPEAT_MODE";

        public static string CMShuffleKeyFmt = "CM{0:000}_SHUFFLE";

        public static string CMRepeatIntKeyFmt = "CM{0:000}_REPEAT_INT";

        /// <summary>
        /// format string for the start time key
        /// for eg "BGM001_START_TIME"
        /// </summary>
        public static string BGMStartTimeKeyFmt = "BGM{0:000}_START_TIME";

        /// <summary>
        /// name of the key in the configuration ad registered
        /// </summary>
        public static string BGMStartTime = "BGM001_START_TIME";

        public static string BGMEndTimeKeyFmt = "BGM{0:000}_END_TIME";

        public static string BGMPlKeyFmt = "BGM{0:000}_PLAYLIST";

        public static string BGMRepKeyFmt = "BGM{0:000}_REPEAT_MODE";

        public static string BGMShuffleKeyFmt = "BGM{0:000}_SHUFFLE";

        public static string BGMRepeatIntKeyFmt = "BGM{0:000}_REPEAT_INT";

        #region Constant strings

        /// <summary>
        /// A replay count of 0 means the item repeats without end.
        /// </summary>
        public static int EndlessReplayCount = 0;

        public static int DefaultReplayCountInt = 1;
        /// <summary>
        /// Default replay counts are stored as "0", the endless value, while DefaultReplayCountInt
        /// is 1; the two are not interchangeable.
        /// </summary>
        public static string CMDefaultReplayCount = "0";

        public static string BGMDefaultReplayCount = "0";

        public static string DefaultShuffle = "OFF";

        public static string ShuffleOn = "ON";

        public static string ShuffleOff = "OFF";

        /// <summary>
        /// Repeat interval is kept as text in "mm:ss" style with two-digit fields.
        /// </summary>
        public static string DefaultRepeatInt = "00:00";

        public static string DefaultRepeatMode = "0";

        /// <summary>
        /// number of columns in the pattern grid
        /// </summary>
        public static int PatternGridColumnsCount = 3;

        /// <summary>
        /// number of fields in the CM step
        /// </summary>
        public static int CMFields = 7;

        /// <summary>
        /// number of fields in the BGM step
        /// </summary>
        public static int BGMFields = 7;

        /// <summary>
        /// number of fields in the relay step
        /// </summary>
        public static int MakeFields = 3;

        /// <summary>
        /// minimum start time allowable
        /// </summary>
        public static PatternClock MinStartTime = new PatternClock(0, 0, 0); 

        /// <summary>
        /// maximum start time allowable
        /// </summary>
        public static PatternClock MaxStartTime = new PatternClock(35, 59, 59);

        /// <summary>
        /// minimum end time allowable
        /// </summary>
        public static PatternClock MinEndTime = new PatternClock(0, 0, 1);

        /// <summary>
        /// maximum end time allowable
        /// </summary>
        public static PatternClock MaxEndTime = new PatternClock(36, 0, 0);
        #endregion Constant strings
        #endregion Member Variables
    }

    #region Supporting Structs

    /// <summary>
    /// struct for the single pattern step. All the information in column++ in the pattern grid is appended in this struct
    /// </summary>
    public class StepData
    {
        #region member variables

        public string StartTime;

        public string EndTime;

        public string Activation;

        /// <summary>
        /// replay count or activate count
        /// </summary>
        public string ReplayCnt;

        /// <summary>
        /// shuffle 1 or all of music source remains only in the pattern of the CM,BGM pattern type
        /// </summary>
        public string Shuffle;

        /// <summary>
        /// step wise single playlist repeat interval 
        /// </summary>
        public string RepeatInterval;

        /// <summary>
        /// volume setting for the step
        /// </summary>
        public string Volume;

        /// <summary>
        /// flag to identify whether the endtime needs to be stored in the case of ignition pattern type : 99 pattern only
        /// </summary>
        public bool StoreEndTime;

        /// <summary>
        /// Starttime as clock struct for internal processing
        /// </summary>
        public PatternClock StartTimeClk;

        /// <summary>
        /// Endtime as clock struct for internal processing
        /// </summary>
        public PatternClock EndTimeClk;

        /// <summary>
        /// reference to the row
        /// </summary>
        public SourceGrid2.RowInfo RowRef;

        /// <summary>
        /// veing used in the OCM editor pttern editor UI only
        /// </summary>
        public ArrayList NextOverlapStepsRef;

        /// <summary>
        /// veing used in the OCM editor pttern editor UI only
        /// </summary>
        public ArrayList PrevOverlapStepsRef;

        /// <summary>
        /// veing used in the OCM editor pttern editor UI only
        /// </summary>
        public ArrayList CurrOverlapStepsRef;

        #endregion member variables
        #region interfaces
        /// <param name="sTime"></param>
        /// <param name="eTime"></param>
        /// <param name="act"></param>
        /// <param name="repCnt"></param>
        /// <param name="vol"></param>
        public StepData(string sTime, string eTime, string act, string repCnt, string shuffle, string repInt, string vol, PatternClock sTimeClk,
            PatternClock eTimeClk, ref SourceGrid2.RowInfo rowInfo, ArrayList prevOverlapsRef, ArrayList nextOverlapsRef, ArrayList currOverlapsRef, bool storeEndTime)
        {
            #region initialization
            StartTime = sTime;
            EndTime = eTime;
            Activation = act;
            ReplayCnt = repCnt;
            Volume = vol;
            Shuffle = shuffle;
            RepeatInterval = repInt;
            StoreEndTime = storeEndTime;
            if (sTimeClk != null)
            {
                StartTimeClk = new PatternClock(sTimeClk);
            }

            if (eTimeClk != null)
            {
                EndTimeClk = new PatternClock(eTimeClk);
            }
            // The row reference stays shared with the grid; it is not copied.
            RowRef = rowInfo;
            PrevOverlapStepsRef = new ArrayList(prevOverlapsRef);
            NextOverlapStepsRef = new ArrayList(nextOverlapsRef);
            CurrOverlapStepsRef = new ArrayList(currOverlapsRef);
            #endregion initialization
        }

        public StepData()
        {
            StartTime = string.Empty;
            EndTime = string.Empty;
            Activation = string.Empty;
            ReplayCnt = string.Empty;
            Volume = string.Empty;
            Shuffle = string.Empty;
            RepeatInterval = string.Empty;
            // A new step stores its end time by default and starts with the minimum start and end
            // clocks rather than null.
            StoreEndTime = true;
            StartTimeClk = new PatternClock(Pattern.MinStartTime);
            EndTimeClk = new PatternClock(Pattern.MinEndTime);
            RowRef = null;
            PrevOverlapStepsRef = new ArrayList();
            NextOverlapStepsRef = new ArrayList();
            CurrOverlapStepsRef = new ArrayList();
        }

        /// <param name="obj"></param>
        public StepData(StepData obj)
        {
            StartTime = obj.StartTime;
            EndTime = obj.EndTime;
            Activation = obj.Activation;
            ReplayCnt = obj.ReplayCnt;
            Volume = obj.Volume;
            Shuffle = obj.Shuffle;
            RepeatInterval = obj.RepeatInterval;
            StoreEndTime = obj.StoreEndTime;
            if (obj.StartTimeClk != null)
            {
                StartTimeClk = new PatternClock(obj.StartTimeClk);
            }

            if (obj.EndTimeClk != null)
            {
                EndTimeClk = new PatternClock(obj.EndTimeClk);
            }
            RowRef = obj.RowRef;
            PrevOverlapStepsRef = new ArrayList(obj.PrevOverlapStepsRef);
            NextOverlapStepsRef = new ArrayList(obj.NextOverlapStepsRef);
            CurrOverlapStepsRef = new ArrayList(obj.CurrOverlapStepsRef);
        }

        #endregion interfaces

    }

    /// <summary>
    /// Struct holding a reference to CopiedList; copying the struct does not copy the pattern file.
    /// </summary>
    internal struct ClipboardData
    {
        public string PatternName;

        public string Comment;

        public PatternFile CopiedList;

        public ClipboardData(string name, string comnt, PatternFile obj)
        {
            PatternName = name;
            Comment = comnt;
            CopiedList = obj;
        }
    }
    #endregion Supporting Structs
}
