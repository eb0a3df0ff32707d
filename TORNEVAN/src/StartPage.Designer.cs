namespace TORNEVAN
{
    partial class StartPage
    {
        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StartPage));
            this.tblCaptions = new System.Windows.Forms.TableLayoutPanel();
            this.lblStartPage = new System.Windows.Forms.Label();
            this.lblPatternCreation = new System.Windows.Forms.Label();
            this.lblYearlySchedule = new System.Windows.Forms.Label();
            this.lblWeeklySchedule = new System.Windows.Forms.Label();
            this.lblYearlySchedule2 = new System.Windows.Forms.Label();
            this.lblStartPageArrow = new System.Windows.Forms.Label();
            this.lblPatternCreation2 = new System.Windows.Forms.Label();
            this.lblWeeklySchedule2 = new System.Windows.Forms.Label();
            this.lblBGMPlayListCreation = new System.Windows.Forms.Label();
            this.lblSettings = new System.Windows.Forms.Label();
            this.lblOriginalCM = new System.Windows.Forms.Label();
            this.lblOriginalBGM = new System.Windows.Forms.Label();
            this.lblDeviceAccess = new System.Windows.Forms.Label();
            this.lblPatternCreationArrow = new System.Windows.Forms.Label();
            this.lblWeeklyScheduleArrow = new System.Windows.Forms.Label();
            this.lblYearScheduleArrow = new System.Windows.Forms.Label();
            this.lblBGMPlayListArrow = new System.Windows.Forms.Label();
            this.lblSettingsArrow = new System.Windows.Forms.Label();
            this.lblOriginalChimeArrow = new System.Windows.Forms.Label();
            this.lblOriginalBMGArrow = new System.Windows.Forms.Label();
            this.lblDeviceAccessArrow = new System.Windows.Forms.Label();
            this.lblExternalControlArrow = new System.Windows.Forms.Label();
            this.lblExternalControl = new System.Windows.Forms.Label();
            this.lblDeviceAccess2 = new System.Windows.Forms.Label();
            this.btnBGMPlaylist = new System.Windows.Forms.Button();
            this.btnImport = new System.Windows.Forms.Button();
            this.btnModify = new System.Windows.Forms.Button();
            this.btnFirst = new System.Windows.Forms.Button();
            this.btnShowCaption = new System.Windows.Forms.Button();
            this.lblStartCaption = new System.Windows.Forms.Label();
            this.tblCaptions.SuspendLayout();
            this.SuspendLayout();
            // 
            // tblCaptions
            // 
            resources.ApplyResources(this.tblCaptions, "tblCaptions");
            this.tblCaptions.Controls.Add(this.lblStartPage, 2, 0);
            this.tblCaptions.Controls.Add(this.lblPatternCreation, 2, 2);
            this.tblCaptions.Controls.Add(this.lblYearlySchedule, 2, 6);
            this.tblCaptions.Controls.Add(this.lblWeeklySchedule, 2, 4);
            this.tblCaptions.Controls.Add(this.lblYearlySchedule2, 1, 7);
            this.tblCaptions.Controls.Add(this.lblStartPageArrow, 0, 0);
            this.tblCaptions.Controls.Add(this.lblPatternCreation2, 1, 3);
            this.tblCaptions.Controls.Add(this.lblWeeklySchedule2, 1, 5);
            this.tblCaptions.Controls.Add(this.lblBGMPlayListCreation, 1, 8);
            this.tblCaptions.Controls.Add(this.lblSettings, 1, 10);
            this.tblCaptions.Controls.Add(this.lblOriginalCM, 1, 12);
            this.tblCaptions.Controls.Add(this.lblOriginalBGM, 1, 14);
            this.tblCaptions.Controls.Add(this.lblDeviceAccess, 1, 16);
            this.tblCaptions.Controls.Add(this.lblPatternCreationArrow, 0, 2);
            this.tblCaptions.Controls.Add(this.lblWeeklyScheduleArrow, 0, 4);
            this.tblCaptions.Controls.Add(this.lblYearScheduleArrow, 0, 6);
            this.tblCaptions.Controls.Add(this.lblBGMPlayListArrow, 0, 8);
            this.tblCaptions.Controls.Add(this.lblSettingsArrow, 0, 10);
            this.tblCaptions.Controls.Add(this.lblOriginalChimeArrow, 0, 12);
            this.tblCaptions.Controls.Add(this.lblOriginalBMGArrow, 0, 14);
            this.tblCaptions.Controls.Add(this.lblDeviceAccessArrow, 0, 16);
            this.tblCaptions.Controls.Add(this.lblExternalControlArrow, 0, 18);
            this.tblCaptions.Controls.Add(this.lblExternalControl, 1, 18);
            this.tblCaptions.Controls.Add(this.lblDeviceAccess2, 1, 17);
            this.tblCaptions.Name = "tblCaptions";
            // 
            // lblStartPage
            // 
            resources.ApplyResources(this.lblStartPage, "lblStartPage");
            this.lblStartPage.Name = "lblStartPage";
            // 
            // lblPatternCreation
            // 
            resources.ApplyResources(this.lblPatternCreation, "lblPatternCreation");
            this.lblPatternCreation.Name = "lblPatternCreation";
            // 
            // lblYearlySchedule
            // 
            resources.ApplyResources(this.lblYearlySchedule, "lblYearlySchedule");
            this.lblYearlySchedule.Name = "lblYearlySchedule";
            // 
            // lblWeeklySchedule
            // 
            resources.ApplyResources(this.lblWeeklySchedule, "lblWeeklySchedule");
            this.lblWeeklySchedule.Name = "lblWeeklySchedule";
            // 
            // lblYearlySchedule2
            // 
            resources.ApplyResources(this.lblYearlySchedule2, "lblYearlySchedule2");
            this.lblYearlySchedule2.Name = "lblYearlySchedule2";
            // 
            // lblStartPageArrow
            // 
            resources.ApplyResources(this.lblStartPageArrow, "lblStartPageArrow");
            this.lblStartPageArrow.Name = "lblStartPageArrow";
            // 
            // lblPatternCreation2
            // 
            resources.ApplyResources(this.lblPatternCreation2, "lblPatternCreation2");
            this.lblPatternCreation2.Name = "lblPatternCreation2";
            // 
            // lblWeeklySchedule2
            // 
            resources.ApplyResources(this.lblWeeklySchedule2, "lblWeeklySchedule2");
            this.lblWeeklySchedule2.Name = "lblWeeklySchedule2";
            // 
            // lblBGMPlayListCreation
            // 
            resources.ApplyResources(this.lblBGMPlayListCreation, "lblBGMPlayListCreation");
            this.lblBGMPlayListCreation.Name = "lblBGMPlayListCreation";
            // 
            // lblSettings
            // 
            resources.ApplyResources(this.lblSettings, "lblSettings");
            this.lblSettings.Name = "lblSettings";
            // 
            // lblOriginalCM
            // 
            resources.ApplyResources(this.lblOriginalCM, "lblOriginalCM");
            this.lblOriginalCM.Name = "lblOriginalCM";
            // 
            // lblOriginalBGM
            // 
            resources.ApplyResources(this.lblOriginalBGM, "lblOriginalBGM");
            this.lblOriginalBGM.Name = "lblOriginalBGM";
            // 
            // lblDeviceAccess
            // 
            resources.ApplyResources(this.lblDeviceAccess, "lblDeviceAccess");
            this.lblDeviceAccess.Name = "lblDeviceAccess";
            // 
            // lblPatternCreationArrow
            // 
            resources.ApplyResources(this.lblPatternCreationArrow, "lblPatternCreationArrow");
            this.lblPatternCreationArrow.Name = "lblPatternCreationArrow";
            // 
            // lblWeeklyScheduleArrow
            // 
            resources.ApplyResources(this.lblWeeklyScheduleArrow, "lblWeeklyScheduleArrow");
            this.lblWeeklyScheduleArrow.Name = "lblWeeklyScheduleArrow";
            // 
            // lblYearScheduleArrow
            // 
            resources.ApplyResources(this.lblYearScheduleArrow, "lblYearScheduleArrow");
            this.lblYearScheduleArrow.Name = "lblYearScheduleArrow";
            // 
            // lblBGMPlayListArrow
            // 
            resources.ApplyResources(this.lblBGMPlayListArrow, "lblBGMPlayListArrow");
            this.lblBGMPlayListArrow.Name = "lblBGMPlayListArrow";
            // 
            // lblSettingsArrow
            // 
            resources.ApplyResources(this.lblSettingsArrow, "lblSettingsArrow");
            this.lblSettingsArrow.Name = "lblSettingsArrow";
            // 
            // lblOriginalChimeArrow
            // 
            resources.ApplyResources(this.lblOriginalChimeArrow, "lblOriginalChimeArrow");
            this.lblOriginalChimeArrow.Name = "lblOriginalChimeArrow";
            // 
            // lblOriginalBMGArrow
            // 
            resources.ApplyResources(this.lblOriginalBMGArrow, "lblOriginalBMGArrow");
            this.lblOriginalBMGArrow.Name = "lblOriginalBMGArrow";
            // 
            // lblDeviceAccessArrow
            // 
            resources.ApplyResources(this.lblDeviceAccessArrow, "lblDeviceAccessArrow");
            this.lblDeviceAccessArrow.Name = "lblDeviceAccessArrow";
            // 
            // lblExternalControlArrow
            // 
            resources.ApplyResources(this.lblExternalControlArrow, "lblExternalControlArrow");
            this.lblExternalControlArrow.Name = "lblExternalControlArrow";
            // 
            // lblExternalControl
            // 
            resources.ApplyResources(this.lblExternalControl, "lblExternalControl");
            this.lblExternalControl.Name = "lblExternalControl";
            // 
            // lblDeviceAccess2
            // 
            resources.ApplyResources(this.lblDeviceAccess2, "lblDeviceAccess2");
            this.lblDeviceAccess2.Name = "lblDeviceAccess2";
            // 
            // btnBGMPlaylist
            // 
            resources.ApplyResources(this.btnBGMPlaylist, "btnBGMPlaylist");
            this.btnBGMPlaylist.Name = "btnBGMPlaylist";
            this.btnBGMPlaylist.UseVisualStyleBackColor = true;
            this.btnBGMPlaylist.Click += new System.EventHandler(this.btnBGMPlaylist_Click);
            // 
            // btnImport
            // 
            resources.ApplyResources(this.btnImport, "btnImport");
            this.btnImport.Name = "btnImport";
            this.btnImport.UseVisualStyleBackColor = true;
            this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
            // 
            // btnModify
            // 
            resources.ApplyResources(this.btnModify, "btnModify");
            this.btnModify.Name = "btnModify";
            this.btnModify.UseVisualStyleBackColor = true;
            this.btnModify.Click += new System.EventHandler(this.btnModify_Click);
            // 
            // btnFirst
            // 
            resources.ApplyResources(this.btnFirst, "btnFirst");
            this.btnFirst.Name = "btnFirst";
            this.btnFirst.UseVisualStyleBackColor = true;
            this.btnFirst.Click += new System.EventHandler(this.btnFirst_Click);
            // 
            // btnShowCaption
            // 
            resources.ApplyResources(this.btnShowCaption, "btnShowCaption");
            this.btnShowCaption.Name = "btnShowCaption";
            this.btnShowCaption.UseVisualStyleBackColor = true;
            this.btnShowCaption.Click += new System.EventHandler(this.btnShowCaption_Click);
            // 
            // lblStartCaption
            // 
            resources.ApplyResources(this.lblStartCaption, "lblStartCaption");
            this.lblStartCaption.Name = "lblStartCaption";
            // 
            // StartPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tblCaptions);
            this.Controls.Add(this.btnBGMPlaylist);
            this.Controls.Add(this.btnImport);
            this.Controls.Add(this.btnModify);
            this.Controls.Add(this.btnFirst);
            this.Controls.Add(this.btnShowCaption);
            this.Controls.Add(this.lblStartCaption);
            this.Name = "StartPage";
            this.Load += new System.EventHandler(this.StartPage_Load);
            this.Enter += new System.EventHandler(this.StartPage_Enter);
            this.tblCaptions.ResumeLayout(false);
            this.tblCaptions.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Label lblStartCaption;
        private System.Windows.Forms.Label lblStartPage;
        private System.Windows.Forms.Label lblPatternCreation;
        private System.Windows.Forms.Label lblWeeklySchedule;
        private System.Windows.Forms.Label lblYearlySchedule;
        private System.Windows.Forms.Label lblBGMPlayListCreation;
        private System.Windows.Forms.Label lblSettings;
        private System.Windows.Forms.Label lblOriginalCM;
        private System.Windows.Forms.Label lblOriginalBGM;
        private System.Windows.Forms.Label lblDeviceAccess;
        private System.Windows.Forms.Label lblExternalControl;
        private System.Windows.Forms.Button btnShowCaption;
        private System.Windows.Forms.Button btnFirst;
        private System.Windows.Forms.Button btnModify;
        private System.Windows.Forms.Button btnImport;
        private System.Windows.Forms.Button btnBGMPlaylist;
        private System.Windows.Forms.TableLayoutPanel tblCaptions;
        private System.Windows.Forms.Label lblStartPageArrow;
        private System.Windows.Forms.Label lblYearlySchedule2;
        private System.Windows.Forms.Label lblPatternCreation2;
        private System.Windows.Forms.Label lblWeeklySchedule2;
        private System.Windows.Forms.Label lblPatternCreationArrow;
        private System.Windows.Forms.Label lblWeeklyScheduleArrow;
        private System.Windows.Forms.Label lblYearScheduleArrow;
        private System.Windows.Forms.Label lblBGMPlayListArrow;
        private System.Windows.Forms.Label lblSettingsArrow;
        private System.Windows.Forms.Label lblOriginalChimeArrow;
        private System.Windows.Forms.Label lblOriginalBMGArrow;
        private System.Windows.Forms.Label lblDeviceAccessArrow;
        private System.Windows.Forms.Label lblExternalControlArrow;
        private System.Windows.Forms.Label lblDeviceAccess2;
    }
}
