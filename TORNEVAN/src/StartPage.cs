/*
 * Shows a guide page whose caption table explains the application's screens in one of five ways,
 * each picked by its own button. Each button handler stores its choice in the static CaptionMenu
 * and calls ShowMenuLabel. ShowMenuLabel updates the header label, disables the chosen button, and
 * calls one of five Show methods. Each Show method rewrites every label in tblCaptions, using
 * texts from AppUtil.GetMessage or empty strings. Because CaptionMenu is static, the last choice
 * is shared by all instances and is shown again by the next StartPage_Load. Load also sizes the
 * table and adds a bordered group box to its right, which StartPage_Enter redraws.
 */
using Framework;
using Framework.Controls;
using Framework.Controls.UserGroupBox;
using System;
using System.Drawing;
using System.Windows.Forms;
 
namespace TORNEVAN
{
    /// <summary>
    /// スタートページの解説クラスです。
    /// </summary>
    public partial class StartPage : CommonForm
    {
        /// <summary>
        /// Frame handed to the second constructor; the parameterless constructor leaves it null.
        /// </summary>
        private Frame _frame;
        /// <summary>
        /// Public and static, so the chosen guide outlives one page instance and can be set before
        /// a page loads; it starts at ShowCaption.
        /// </summary>
        public static HeadFirstMenu CaptionMenu = HeadFirstMenu.ShowCaption;
               
        /// <summary>
        /// Created in StartPage_Load rather than in InitializeComponent, so it stays null until
        /// Load has run.
        /// </summary>
        private UserGroupBox grpUser;

        /// <summary>
        /// スタートページの解説クラスの新しいインスタンスを生成します。
        /// </summary>
        public StartPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// スタートページの解説クラスの新しいインスタンスを生成します。
        /// </summary>
        public StartPage(Frame frame)
            : this()
        {
            _frame = frame;
        }

        /// <summary>
        /// スタートページのロードイベントです。
        /// </summary>
        /// -----------------------------------------------
        /// <param name="sender">イベント発行オブジェクト</param>
        /// <param name="e">イベント発行引数</param>
        /// -----------------------------------------------
        private void StartPage_Load(object sender, EventArgs e)
        {

            // x and y place the table's top-left corner; rowHeight only feeds the table's total
            // height, not the row styles set just below.
            int x = 5, y = 58, rowHeight = 60;
            
            //行の調整   各行の高さを29に固定する
            for (int i = 0; i < tblCaptions.RowStyles.Count; i++)
            {
                // Replaces each style object instead of editing it, so every row style, whatever
                // the resources set, becomes a fixed 29-pixel row.
                tblCaptions.RowStyles[i] = new RowStyle(SizeType.Absolute, 29);
            }
            tblCaptions.Location = new Point(x, y);
            // Height is rowHeight pixels per row, so 19 rows give 60 × 19 = 1140. Width 715 from x
            // = 5 ends the table at x = 720.
            tblCaptions.Size = new Size(715, rowHeight*tblCaptions.RowCount);

            // Fills the captions for the current CaptionMenu, so a page opened after an earlier
            // choice starts on that choice rather than on ShowCaption.
            ShowMenuLabel();

            // Built in code, not in the designer; placed at x = 720, where the caption table ends,
            // and drawn 330 × 300 pixels from y = 30.
            grpUser = new UserGroupBox();
            grpUser.Thinness = 3;
            grpUser.BorderColor = Color.Black;
            grpUser.InnerColor = Color.FromArgb(231, 237, 246);
            grpUser.Location = new Point(720, 30);
            grpUser.Size = new Size(330, 300);
            grpUser.Font = new Font("MS UI Gothic", 17);
            grpUser.Text = AppUtil.GetMessage("ID_START_GUIDE");

            // Added after the designer controls, so it comes last in Controls; the Refresh that
            // follows repaints it at once with the settings above.
            this.Controls.Add(grpUser);
            grpUser.Refresh();
        }

        /// <summary>
        /// The five click handlers differ only in the enum value they store; all display work goes
        /// through ShowMenuLabel, so the page always reflects CaptionMenu.
        /// </summary>
        private void btnShowCaption_Click(object sender, EventArgs e)
        {
            StartPage.CaptionMenu = HeadFirstMenu.ShowCaption;
            ShowMenuLabel();
        }

        private void btnBGMPlaylist_Click(object sender, EventArgs e)
        {
            StartPage.CaptionMenu = HeadFirstMenu.BGMPlayList;
            ShowMenuLabel();
        }

        private void btnFirst_Click(object sender, EventArgs e)
        {
            StartPage.CaptionMenu = HeadFirstMenu.AtFirst;
            ShowMenuLabel();
        }

        private void btnModify_Click(object sender, EventArgs e)
        {
            StartPage.CaptionMenu = HeadFirstMenu.Modify;
            ShowMenuLabel();
        }

        private void btnImport_Click(object sender, EventArgs e)
        {
            StartPage.CaptionMenu = HeadFirstMenu.Import;
            ShowMenuLabel();
        }

        /// <summary>
        /// In every case the header becomes the ID_MF_BAR1_ITEM1 message, a full-width colon and
        /// the chosen button's text. The chosen button is disabled and the other four are enabled.
        /// Focus then moves to the next button in the cycle ShowCaption, BGMPlaylist, First,
        /// Modify, Import and back, which keeps it off the disabled button. For example, choosing
        /// Modify disables btnModify, fills the table through ShowScheduleModify and focuses
        /// btnImport.
        /// </summary>
        private void ShowMenuLabel()
        {
            switch (StartPage.CaptionMenu)
            {
                case HeadFirstMenu.ShowCaption:
                    lblStartCaption.Text = AppUtil.GetMessage("ID_MF_BAR1_ITEM1") + "：" + btnShowCaption.Text;
                    btnShowCaption.Enabled = false;
                    btnBGMPlaylist.Enabled = true;
                    btnFirst.Enabled = true;
                    btnModify.Enabled = true;
                    btnImport.Enabled = true;
                    ShowCaption();
                    btnBGMPlaylist.Focus();
                    break;
                case HeadFirstMenu.BGMPlayList:
                    lblStartCaption.Text = AppUtil.GetMessage("ID_MF_BAR1_ITEM1") + "：" + btnBGMPlaylist.Text;
                    btnShowCaption.Enabled = true;
                    btnBGMPlaylist.Enabled = false;
                    btnFirst.Enabled = true;
                    btnModify.Enabled = true;
                    btnImport.Enabled = true;
                    ShowBGMPlayList();
                    btnFirst.Focus();
                    break;
                case HeadFirstMenu.AtFirst:
                    lblStartCaption.Text = AppUtil.GetMessage("ID_MF_BAR1_ITEM1") + "：" + btnFirst.Text;
                    btnShowCaption.Enabled = true;
                    btnBGMPlaylist.Enabled = true;
                    btnFirst.Enabled = false;
                    btnModify.Enabled = true;
                    btnImport.Enabled = true;
                    ShowFirstTime();
                    btnModify.Focus();
                    break;
                case HeadFirstMenu.Modify:
                    lblStartCaption.Text = AppUtil.GetMessage("ID_MF_BAR1_ITEM1") + "：" + btnModify.Text;
                    btnShowCaption.Enabled = true;
                    btnBGMPlaylist.Enabled = true;
                    btnFirst.Enabled = true;
                    btnModify.Enabled = false;
                    btnImport.Enabled = true;
                    ShowScheduleModify();
                    btnImport.Focus();
                    break;
                case HeadFirstMenu.Import:
                    lblStartCaption.Text = AppUtil.GetMessage("ID_MF_BAR1_ITEM1") + "：" + btnImport.Text;
                    btnShowCaption.Enabled = true;
                    btnBGMPlaylist.Enabled = true;
                    btnFirst.Enabled = true;
                    btnModify.Enabled = true;
                    btnImport.Enabled = false;
                    ShowImportDevice();
                    btnShowCaption.Focus();
                    break;
                // A value outside the five handled ones is displayed like ShowCaption, but
                // CaptionMenu itself keeps that value.
                default:
                    lblStartCaption.Text = AppUtil.GetMessage("ID_MF_BAR1_ITEM1") + "：" + btnShowCaption.Text;
                    btnShowCaption.Enabled = false;
                    btnBGMPlaylist.Enabled = true;
                    btnFirst.Enabled = true;
                    btnModify.Enabled = true;
                    btnImport.Enabled = true;
                    ShowCaption();
                    btnBGMPlaylist.Focus();
                    break;
            }
        }

        // 基本的なスタート画面の解説
        private void ShowCaption()
        {
            // General guide: every row gets the left-arrow text and a caption, with second lines
            // only under the weekly and yearly rows.
            lblStartPageArrow.Text = AppUtil.GetMessage("ID_LEFTARROW");
            lblStartPage.Text = AppUtil.GetMessage("ID_START_CAPTION_1");
            lblPatternCreationArrow.Text = AppUtil.GetMessage("ID_LEFTARROW");
            lblPatternCreation.Text = AppUtil.GetMessage("ID_START_CAPTION_2");
            lblPatternCreation2.Text = "";		// 三行目は、空文字	
            lblWeeklyScheduleArrow.Text = AppUtil.GetMessage("ID_LEFTARROW");
            lblWeeklySchedule.Text = AppUtil.GetMessage("ID_START_CAPTION_3");
            lblWeeklySchedule2.Text = AppUtil.GetMessage("ID_START_CAPTION_3_2");
            lblYearScheduleArrow.Text = AppUtil.GetMessage("ID_LEFTARROW");
            lblYearlySchedule.Text = AppUtil.GetMessage("ID_START_CAPTION_4");
            lblYearlySchedule2.Text = AppUtil.GetMessage("ID_START_CAPTION_4_2");
            lblBGMPlayListArrow.Text = AppUtil.GetMessage("ID_LEFTARROW");
            lblBGMPlayListCreation.Text = AppUtil.GetMessage("ID_START_CAPTION_5");
            lblSettingsArrow.Text = AppUtil.GetMessage("ID_LEFTARROW");
            lblSettings.Text = AppUtil.GetMessage("ID_START_CAPTION_6");
            lblOriginalChimeArrow.Text = AppUtil.GetMessage("ID_LEFTARROW");
            lblOriginalCM.Text = AppUtil.GetMessage("ID_START_CAPTION_7");
            lblOriginalBMGArrow.Text = AppUtil.GetMessage("ID_LEFTARROW");
            lblOriginalBGM.Text = AppUtil.GetMessage("ID_START_CAPTION_8");
            lblDeviceAccessArrow.Text = AppUtil.GetMessage("ID_LEFTARROW");
            lblDeviceAccess.Text = AppUtil.GetMessage("ID_START_CAPTION_9");
            lblDeviceAccess2.Text = "";			// 二行目は、空文字
            lblExternalControlArrow.Text = AppUtil.GetMessage("ID_LEFTARROW");
            lblExternalControl.Text = AppUtil.GetMessage("ID_START_CAPTION_10");
        }

        //  「BGMプレイリスト作成」の解説
        private void ShowBGMPlayList()
        {
            // Only two rows carry text. STEP1 goes on the BGM playlist row and STEP2 on the
            // pattern creation row, which sits higher in the table, so the steps read upward.
            // Every other label is emptied so no text from the previous guide remains.
            lblStartPageArrow.Text = "";
            lblStartPage.Text = "";
            lblPatternCreationArrow.Text = AppUtil.GetMessage("ID_LEFTARROW") + " STEP2：";
            lblPatternCreation.Text = AppUtil.GetMessage("ID_START_BGM_2");
            lblPatternCreation2.Text = "";		// 三行目は、空文字	
            lblWeeklyScheduleArrow.Text = "";
            lblWeeklySchedule.Text = "";
            lblWeeklySchedule2.Text = "";
            lblYearScheduleArrow.Text = "";
            lblYearlySchedule.Text = "";
            lblYearlySchedule2.Text = "";
            lblBGMPlayListArrow.Text = AppUtil.GetMessage("ID_LEFTARROW") + " STEP1：";
            lblBGMPlayListCreation.Text = AppUtil.GetMessage("ID_START_BGM_1");
            lblSettingsArrow.Text = "";
            lblSettings.Text = "";
            lblOriginalChimeArrow.Text = "";
            lblOriginalCM.Text = "";
            lblOriginalBMGArrow.Text = "";
            lblOriginalBGM.Text = "";
            lblDeviceAccessArrow.Text = "";
            lblDeviceAccess.Text = "";
            lblDeviceAccess2.Text = "";			// 二行目は、空文字
            lblExternalControlArrow.Text = "";
            lblExternalControl.Text = "";
        }

        //  「はじめに」の解説
        private void ShowFirstTime()
        {
            // Four numbered steps, each with a second line, on the pattern, weekly, yearly and
            // device access rows; the BGM, settings, original chime, original BGM and external
            // control rows are emptied.
            lblStartPageArrow.Text = "";
            lblStartPage.Text = "";
            lblPatternCreationArrow.Text = AppUtil.GetMessage("ID_LEFTARROW") + " STEP1：";
            lblPatternCreation.Text = AppUtil.GetMessage("ID_START_FIRST_1");
            lblPatternCreation2.Text = AppUtil.GetMessage("ID_START_FIRST_1_2");
            lblWeeklyScheduleArrow.Text = AppUtil.GetMessage("ID_LEFTARROW") + " STEP2：";
            lblWeeklySchedule.Text = AppUtil.GetMessage("ID_START_FIRST_2");
            lblWeeklySchedule2.Text = AppUtil.GetMessage("ID_START_FIRST_2_2");
            lblYearScheduleArrow.Text = AppUtil.GetMessage("ID_LEFTARROW") + " STEP3：";
            lblYearlySchedule.Text = AppUtil.GetMessage("ID_START_FIRST_3");
            lblYearlySchedule2.Text = AppUtil.GetMessage("ID_START_FIRST_3_2");
            lblBGMPlayListArrow.Text = "";
            lblBGMPlayListCreation.Text = "";
            lblSettingsArrow.Text = "";
            lblSettings.Text = "";
            lblOriginalChimeArrow.Text = "";
            lblOriginalCM.Text = "";
            lblOriginalBMGArrow.Text = "";
            lblOriginalBGM.Text = "";
            lblDeviceAccessArrow.Text = AppUtil.GetMessage("ID_LEFTARROW") + " STEP4：";
            lblDeviceAccess.Text = AppUtil.GetMessage("ID_START_FIRST_4");
            lblDeviceAccess2.Text = AppUtil.GetMessage("ID_START_FIRST_4_2");
            lblExternalControlArrow.Text = "";
            lblExternalControl.Text = "";
        }

        //  「パターン作成から」の解説
        private void ShowScheduleModify()
        {
            // Uses the same four rows and STEP numbers as ShowFirstTime but with the
            // ID_START_MODIFY messages, and leaves every second line empty.
            lblStartPageArrow.Text = "";
            lblStartPage.Text = "";
            lblPatternCreationArrow.Text = AppUtil.GetMessage("ID_LEFTARROW") + " STEP1：";
            lblPatternCreation.Text = AppUtil.GetMessage("ID_START_MODIFY_1");
            lblPatternCreation2.Text = "";		// 三行目は、空文字	
            lblWeeklyScheduleArrow.Text = AppUtil.GetMessage("ID_LEFTARROW") + " STEP2：";
            lblWeeklySchedule.Text = AppUtil.GetMessage("ID_START_MODIFY_2");
            lblWeeklySchedule2.Text = "";
            lblYearScheduleArrow.Text = AppUtil.GetMessage("ID_LEFTARROW") + " STEP3：";
            lblYearlySchedule.Text = AppUtil.GetMessage("ID_START_MODIFY_3");
            lblYearlySchedule2.Text = "";
            lblBGMPlayListArrow.Text = "";
            lblBGMPlayListCreation.Text = "";
            lblOriginalBMGArrow.Text = "";
            lblBGMPlayListCreation.Text = "";
            lblSettingsArrow.Text = "";
            lblSettings.Text = "";
            lblOriginalChimeArrow.Text = "";
            lblOriginalCM.Text = "";
            lblOriginalBMGArrow.Text = "";
            lblOriginalBGM.Text = "";
            lblDeviceAccessArrow.Text = AppUtil.GetMessage("ID_LEFTARROW") + " STEP4：";
            lblDeviceAccess.Text = AppUtil.GetMessage("ID_START_MODIFY_4");
            lblDeviceAccess2.Text = "";			// 二行目は、空文字
            lblExternalControlArrow.Text = "";
            lblExternalControl.Text = "";
        }

        //  「機器取込から」の解説
        private void ShowImportDevice()
        {
            // Arrows here carry no STEP numbers. The first message, ID_START_IMPORT_1, goes on the
            // device access row near the bottom with a second line, while ID_START_IMPORT_2 to
            // ID_START_IMPORT_4 fill the pattern, weekly and yearly rows above it.
            lblStartPageArrow.Text = "";
            lblStartPage.Text = "";
            lblPatternCreationArrow.Text = AppUtil.GetMessage("ID_LEFTARROW");
            lblPatternCreation.Text = AppUtil.GetMessage("ID_START_IMPORT_2");
            lblPatternCreation2.Text = "";		// 三行目は、空文字	
            lblWeeklyScheduleArrow.Text = AppUtil.GetMessage("ID_LEFTARROW");
            lblWeeklySchedule.Text = AppUtil.GetMessage("ID_START_IMPORT_3");
            lblWeeklySchedule2.Text = "";
            lblYearScheduleArrow.Text = AppUtil.GetMessage("ID_LEFTARROW");
            lblYearlySchedule.Text = AppUtil.GetMessage("ID_START_IMPORT_4");
            lblYearlySchedule2.Text = "";
            lblBGMPlayListArrow.Text = "";
            lblBGMPlayListCreation.Text = "";
            lblSettingsArrow.Text = "";
            lblSettings.Text = "";
            lblOriginalChimeArrow.Text = "";
            lblOriginalCM.Text = "";
            lblOriginalBMGArrow.Text = "";
            lblOriginalBGM.Text = "";
            lblDeviceAccessArrow.Text = AppUtil.GetMessage("ID_LEFTARROW");
            lblDeviceAccess.Text = AppUtil.GetMessage("ID_START_IMPORT_1");
            lblDeviceAccess2.Text = AppUtil.GetMessage("ID_START_IMPORT_1_2");
            lblExternalControlArrow.Text = "";
            lblExternalControl.Text = "";
        }

        /// <summary>
        /// grpUser is null until StartPage_Load has run, so the check skips the repaint then;
        /// afterwards the group box is redrawn each time the page becomes active.
        /// </summary>
        private void StartPage_Enter(object sender, EventArgs e)
        {
            if (grpUser != null)
            {
                grpUser.Refresh();
            }
        }

    }
}
