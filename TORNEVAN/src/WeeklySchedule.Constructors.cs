/*
 * Gives WeeklySchedule two constructors, with or without a frame for the PatternCreation base;
 * each builds its controls through InitializeComponent.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

#region Framework and File Management

using FileManager;
using Framework;
using Framework.Controls.ControlListView;

#endregion
namespace TORNEVAN
{
    /// <summary>
    /// Summary description for WeeklySchedule.
    /// </summary>
    public partial class WeeklySchedule : PatternCreation
    {
        public WeeklySchedule(Framework.Controls.Frame wFrame) : base(wFrame)
        {
            //
            // Required for Windows Form Designer support
            //
            try
            {
                InitializeComponent();
            }
            catch (Exception ex)
            {
                // An exception while building controls goes to HandleException instead of leaving
                // the constructor, so the object is still created.
                HandleException(ex);
            }
        }
        public WeeklySchedule():base()
        {
            //
            // Required for Windows Form Designer support
            //
            try
            {
                InitializeComponent();
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }
    }
}
