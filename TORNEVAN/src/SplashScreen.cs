/*
 * Shows a borderless splash form on its own background STA thread, fading it in with a WinForms
 * timer and fading it out on close. ShowSplashScreen starts the thread, ShowForm builds the form
 * and runs its message loop, and CloseForm makes the opacity step negative so the tick handler
 * fades the form to zero and closes it. The static form and thread references are shared between
 * threads under _oLock. CloseForm clears both references, so ShowForm can tell when a close came
 * before it published its form. Double-clicking the form also calls CloseForm.
 */
using System;
using System.Drawing;
using System.Threading;
using System.ComponentModel;
using System.Windows.Forms;

namespace TORNEVAN
{
    /// <summary>
    /// Splash screen for the Whole App
    /// </summary>
    public class SplashScreen : System.Windows.Forms.Form
    {
        // Constants 
        private const int TIMER_INTERVAL = 50;

        // Static variables
        private static SplashScreen _frmSplash;
        /// <summary>
        /// Identifies the current splash thread; ShowForm compares against it to learn whether
        /// CloseForm has already run.
        /// </summary>
        private static Thread _oThread;
        private static readonly object _oLock = new object();

        
        // Private variables
        private double _dblOpacityIncrement = 0.05;
        /// <summary>
        /// CloseForm and ShowForm copy the negated value into _dblOpacityIncrement; at 0.08 per 50
        /// ms tick, fading out from 1 takes about 13 ticks, roughly 650 ms.
        /// </summary>
        private double _dblOpacityDecrement = 0.08;
        private System.Windows.Forms.Timer tmrSplash;
        private System.ComponentModel.IContainer components;

        
       
        /// <summary>
        /// Constructor for splashscreen
        /// </summary>
        public SplashScreen()
        {           
            InitializeComponent();
            Opacity = 0.00;
            // At 0.05 per 50 ms tick, fading in from 0 to 1 takes 20 ticks, about one second.
            tmrSplash.Interval = TIMER_INTERVAL;
            tmrSplash.Start();
            // Runs after InitializeComponent, so the background image size replaces the ClientSize
            // loaded from resources.
            ClientSize = BackgroundImage.Size;

        }

        /// <summary>
        /// Overriden
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// InitializeComponent for SplashScreen
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(SplashScreen));
            this.tmrSplash = new System.Windows.Forms.Timer(this.components);
            this.tmrSplash.Tick += new System.EventHandler(this.tmrSplash_Tick);
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackColor = System.Drawing.Color.LightGray;
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
            this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
            this.Name = "SplashScreen";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            ShowInTaskbar = false;
            StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
            this.Text = resources.GetString("$this.Text");
            this.DoubleClick += new System.EventHandler(this.SplashScreen_DoubleClick);

        }

        /// <summary>
        /// Show the Splash Screen (Loads it in a different thread)
        /// </summary>
        public static void ShowSplashScreen()
        {
            if (_frmSplash!=null)
            {
                return;
            }           
            _oThread = new Thread(new ThreadStart(ShowForm));          
            _oThread.IsBackground = true;
            // A WinForms message loop needs a single-threaded apartment.
            _oThread.SetApartmentState(ApartmentState.STA);
            Control.CheckForIllegalCrossThreadCalls = false;
            _oThread.Start();
        }

        /// <summary>
        /// A property returns the SplashForm if any
        /// </summary>
        public static SplashScreen SplashForm
        {
            get
            {
                return _frmSplash;
            }
        }

        /// <summary>
        /// Creates the SplashScreen and besides that it also Runs
        /// </summary>
        private static void ShowForm()
        {
            SplashScreen frmSplash = new SplashScreen();
            lock (_oLock)
            {
                // If CloseForm already ran for this thread, the splash fades out straight away.
                if (_oThread == Thread.CurrentThread)
                {
                    _frmSplash = frmSplash;
                }
                else
                {
                    // Opacity is still 0 here, so the first tick takes the fade-out branch and
                    // closes the form at once.
                    frmSplash._dblOpacityIncrement = -frmSplash._dblOpacityDecrement;
                }
            }
            // Blocks this background thread until the form closes.
            Application.Run(frmSplash);
        }

        /// <summary>
        /// Closes the SplashScreen
        /// </summary>
        public static void CloseForm()
        {
            lock (_oLock)
            {
            if (_frmSplash!=null && _frmSplash.IsDisposed==false)
            {
                // Make it start going away
                _frmSplash._dblOpacityIncrement = -_frmSplash._dblOpacityDecrement;
            }
            // A cleared _oThread is what tells a ShowForm still starting up that its form has
            // already been closed.
            _oThread = null;  // we don't need these any more
            _frmSplash = null;
            }
        }

        /// <summary>
        /// Handles the Ticks
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tmrSplash_Tick(object sender, EventArgs e)
        {
            // The sign of the step picks the mode: a positive step fades in and stops once Opacity
            // reaches 1, a negative step fades out until 0.
            if (_dblOpacityIncrement > 0)
            {
                if (Opacity < 1)
                {
                    Opacity += _dblOpacityIncrement;
                }
            }
            else
            {
                if (Opacity > 0)
                {
                    Opacity += _dblOpacityIncrement;
                }
                else
                {
                    // Closing the form ends Application.Run in ShowForm, so the splash thread
                    // exits.
                    Close();
                }
            }
        }

        /// <summary>
        /// closes the Splash
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SplashScreen_DoubleClick(object sender, EventArgs e)
        {
          CloseForm();
        }
   
    }
}
