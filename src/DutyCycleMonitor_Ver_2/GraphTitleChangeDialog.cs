using System;
using System.ComponentModel;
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

        private void InitializeComponent()
        {
            okButton = new Button();
            cancelButton = new Button();
            label = new Label();
            textBox = new TextBox();
            groupBox = new GroupBox();
            groupBox.SuspendLayout();
            SuspendLayout();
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
