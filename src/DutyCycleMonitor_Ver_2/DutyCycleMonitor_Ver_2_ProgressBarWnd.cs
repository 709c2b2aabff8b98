/*
 * Builds a small window for the duty cycle monitor: a label and a progress bar sit in one panel.
 * The constructor lays out the controls first, then takes the default localized string provider,
 * and then stores the view it was given.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Torlalor.INSITE.CNL;
using Torlalor.INSITE.CNL.Localization;

namespace Torlalor.INSITE.DutyCycleMonitor_Ver_2
{
    public class DutyCycleMonitor_Ver_2_ProgressBarWnd : Form
    {
        IDutyCycleMonitor_Ver_2View _dutyCycleMonitor_Ver_2View;
        ILocalizedStringProvider _stringProvider;
        private IContainer components;
        private ProgressBar progressBar;
        private Label label;
        private Panel panel;
        #region INITIALIZATION CODES

        public DutyCycleMonitor_Ver_2_ProgressBarWnd(DutyCycleMonitor_Ver_2View objView)
        {
            InitializeComponent();
            LoadUI();
            _dutyCycleMonitor_Ver_2View = objView;
        }

        //Load User Interface
        public void LoadUI()
        {
            _stringProvider = FeatureLocalization.DefaultStringProvider;
        }

        //Display progress bar
        public void ShowProgressBar()
        {
            // Sets the bar to a fixed 90 within the default 0 to 100 range. No code in this class
            // changes the value after that.
            progressBar.Style = ProgressBarStyle.Blocks;
            progressBar.Value = 90;
            progressBar.Show();
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            progressBar = new ProgressBar();
            label = new Label();
            panel = new Panel();
            panel.SuspendLayout();
            SuspendLayout();
            label.Location = new Point(10, 10);
            label.Size = new Size(280, 16);
            label.Text = "Resetting the short term map...";
            progressBar.Location = new Point(10, 32);
            progressBar.Size = new Size(280, 20);
            panel.Location = new Point(0, 0);
            panel.Size = new Size(300, 64);
            ClientSize = new Size(300, 64);
            Text = "Duty Cycle Monitor";
            panel.Controls.Add(label);
            panel.Controls.Add(progressBar);
            Controls.Add(panel);
            panel.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
