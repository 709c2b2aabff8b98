/*
 * Lets the user type a new graph title and passes it to the view, together with the map type fixed
 * when the dialog was built. OK sends the text box contents to the view, sets the OK result and
 * disposes the form. Cancel only sets the Cancel result and disposes, so the view is never told.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Torlalor.INSITE.CNL.Localization;

namespace Torlalor.INSITE.DutyCycleMonitor_Ver_2
{
    public class GraphTitleChangeDialog : Form
    {
        private ILocalizedStringProvider _stringProvider;
        private IDutyCycleMonitor_Ver_2View _dutyCycleMonitor_Ver_2View;
        private string _mapType;
        private IContainer components;
        private Button okButton;
        private Button cancelButton;
        private Label label;
        private TextBox textBox;
        private GroupBox groupBox;

        public GraphTitleChangeDialog(
            ILocalizedStringProvider stringProvider,
            IDutyCycleMonitor_Ver_2View featureView, string maptype)
        {
            InitializeComponent();
            LoadUI();
            _stringProvider = stringProvider;
            _dutyCycleMonitor_Ver_2View = featureView;
            _mapType = maptype;
        }

        private void LoadUI()
        {
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            // The text is passed on unchecked, so an empty box still reaches ChangeMapTitle.
            _dutyCycleMonitor_Ver_2View.ChangeMapTitle(textBox.Text, _mapType);
            DialogResult = DialogResult.OK;
            Dispose();
        }

        private void CancelButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Dispose();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Through AcceptButton and CancelButton, Enter runs the OK handler and Esc runs the Cancel
        /// handler, both wired near the end of this method.
        /// </summary>
        private void InitializeComponent()
        {
            okButton = new Button();
            cancelButton = new Button();
            label = new Label();
            textBox = new TextBox();
            groupBox = new GroupBox();
            groupBox.SuspendLayout();
            SuspendLayout();
            okButton.Location = new Point(136, 92);
            okButton.Size = new Size(75, 23);
            okButton.Text = "OK";
            cancelButton.Location = new Point(217, 92);
            cancelButton.Size = new Size(75, 23);
            cancelButton.Text = "Cancel";
            label.Location = new Point(10, 24);
            label.Size = new Size(260, 16);
            label.Text = "New graph title:";
            textBox.Location = new Point(10, 44);
            textBox.Size = new Size(260, 20);
            groupBox.Location = new Point(12, 8);
            groupBox.Size = new Size(280, 76);
            groupBox.Text = "Graph Title";
            AcceptButton = okButton;
            CancelButton = cancelButton;
            ClientSize = new Size(304, 124);
            Text = "Change Graph Title";
            okButton.Click += new EventHandler(OkButton_Click);
            cancelButton.Click += new EventHandler(CancelButton_Click);
            groupBox.Controls.Add(label);
            groupBox.Controls.Add(textBox);
            Controls.Add(groupBox);
            Controls.Add(okButton);
            Controls.Add(cancelButton);
            groupBox.ResumeLayout(false);
            groupBox.PerformLayout();
            ResumeLayout(false);
        }
    }
}
