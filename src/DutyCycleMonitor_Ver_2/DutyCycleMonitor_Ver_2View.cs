/*
 * A WinForms control for the duty cycle monitor page that holds no engine data of its own: it
 * builds its controls in code and creates a presenter, which subscribes to the view's four events.
 * The host must call Init, SetFeatureModel, setKernel and LoadUIPage in that order, because
 * setKernel reaches the model that SetFeatureModel supplied and the registry path that Init
 * supplied. The presenter then pushes text, grid cells and graph data back through the update
 * methods, and button clicks and map type changes go to the presenter. The graph is painted on
 * demand from the axis lists that DrawDCMGraphOnView stores. Titles the user enters are kept per
 * map type in this instance and override the presenter's title.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using DutyCycleMonitor_Ver_2.Properties;
using ECMSERVICESAPILib;
using Torlalor.INSITE.CNL.Errors;
using Torlalor.INSITE.CNL.Help;
using Torlalor.INSITE.CNL.Localization;

namespace Torlalor.INSITE.DutyCycleMonitor_Ver_2
{
    /// <summary>
    /// The Duty Cycle Monitor page that INSITE shows: the monitored parameters and the duty cycle map graph.
    /// </summary>
    public class DutyCycleMonitor_Ver_2View : UserControl, IDutyCycleMonitor_Ver_2View
    {
        private const string HelpTopic = "DutyCycleMonitor_Ver_2.htm";
        /// <summary>
        /// One colour per y-axis series, chosen with y % 5, so a sixth series reuses the first
        /// colour; the active bar is drawn red in every case.
        /// </summary>
        private static readonly Brush[] BarBrushes = { Brushes.SteelBlue, Brushes.SeaGreen, Brushes.Goldenrod, Brushes.SlateGray, Brushes.Orchid };
        private readonly IDutyCycleMonitor_Ver_2Presenter _presenter;
        /// <summary>
        /// Keyed by the combo box's shown text for a map type, so a title follows the localized
        /// name rather than an index; the entries last only as long as this control.
        /// </summary>
        private readonly Dictionary<string, string> _mapTitles = new Dictionary<string, string>();
        /// <summary>
        /// Last title from the presenter; it is shown when the current map type has no title of its
        /// own.
        /// </summary>
        private string _graphTitle;
        /// <summary>
        /// The x and y labels index the flat _zAxis list row by row per y: with 3 x labels, the bar
        /// at x=2, y=1 is z[1*3+2] = z[5].
        /// </summary>
        private List<string> _xAxis = new List<string>();
        private List<string> _yAxis = new List<string>();
        private List<double> _zAxis = new List<double>();
        /// <summary>
        /// An index into the flat _zAxis list, not into x or y; that bar is painted red.
        /// </summary>
        private int _activeBarIndex;
        private PictureBox pictureBox;
        private Label titleLabel;
        private Label subtitleLabel;
        private Label mapTypeLabel;
        private ComboBox mapTypeComboBox;
        private Label graphTitleLabel;
        private Panel graphPanel;
        private GroupBox monitorGroupBox;
        private C1FlexGrid monitorGrid;
        private Button helpButton;
        private Button changeGraphTitleButton;
        private Button exportButton;
        private Button printButton;
        private Button resetButton;
        private Button refreshButton;

        public event Action OnLoadUIPage;
        public event Action OnUnload;
        public event Action<IDutyCycleMonitor_Ver_2Model> SetModel;
        public event Action<string, IErrorDisplay, object> OnInit;

        public DutyCycleMonitor_Ver_2View()
        {
            InitializeComponent();
            // The presenter's constructor attaches to OnInit, SetModel, OnLoadUIPage and OnUnload,
            // so those methods do nothing until this line has run.
            _presenter = new DutyCycleMonitor_Ver_2Presenter(this);
        }

        /// <summary>
        /// Hands the page its registry path, the host's error display and the kernel.
        /// </summary>
        public void Init(string regKeyPath, IErrorDisplay errorDisplay, object kernel)
        {
            // The presenter casts errorDisplay to IErrorDisplay and keeps it for every later error
            // message.
            OnInit?.Invoke(regKeyPath, errorDisplay, kernel);
        }

        /// <summary>
        /// Hands the page its model.
        /// </summary>
        public void SetFeatureModel(IDutyCycleMonitor_Ver_2Model model)
        {
            SetModel?.Invoke(model);
        }

        /// <summary>
        /// Connects the model to the kernel.
        /// </summary>
        public void setKernel(object pKernel, string bstrConnetionId, int ModuleID)
        {
            // Called directly rather than through an event; InitModel calls into the presenter's
            // model, so SetFeatureModel must have run first or this throws a
            // NullReferenceException.
            _presenter.InitModel(pKernel, bstrConnetionId, ModuleID);
        }

        /// <summary>
        /// Fills the page from the engine.
        /// </summary>
        public void LoadUIPage()
        {
            // The presenter runs the whole load inside one error guard; if any step throws, it
            // shows the error, disables the controls and skips the remaining steps.
            OnLoadUIPage?.Invoke();
        }

        /// <summary>
        /// Lets go of the model.
        /// </summary>
        public void Unload()
        {
            // Detaches the presenter from the model's two error events; the host calls it when the
            // window closes.
            OnUnload?.Invoke();
        }

        /// <summary>
        /// The page's content as plain text.
        /// </summary>
        public string PopulateDataForTextPrint(object pKernel, string bstrConnetionId, int ModuleID)
        {
            // The presenter reconnects the model to the given kernel and returns a tab-separated
            // report of the grid and the map chosen at that moment.
            return _presenter.PopulateDataForTextPrint(pKernel, bstrConnetionId, ModuleID);
        }

        /// <summary>
        /// Stores the new data and repaints; the reset permission and the active bar are asked of
        /// the presenter again on each call, so they follow map type changes.
        /// </summary>
        public void DrawDCMGraphOnView(List<string> xAxis, List<string> yAxis, List<string> zAxis)
        {
            _xAxis = xAxis;
            _yAxis = yAxis;
            // Values are parsed with the invariant culture, and anything unparsable counts as 0:
            // "12.5" gives 12.5, while "" or "n/a" gives 0.
            _zAxis = zAxis.Select(z => double.TryParse(z, NumberStyles.Float, CultureInfo.InvariantCulture, out var value) ? value : 0).ToList();
            _activeBarIndex = _presenter.GetActiveBarIndex();
            resetButton.Enabled = _presenter.isResetAllowed();
            graphPanel.Invalidate();
        }

        public void updateGraphTitle(string graphTitle)
        {
            _graphTitle = graphTitle;
            // A title the user set for the current map type wins over the presenter's title; with
            // no entry for it, graphTitle is shown as given.
            graphTitleLabel.Text = _mapTitles.TryGetValue(mapTypeComboBox.Text, out var title) ? title : graphTitle;
        }

        public void clearMonitorGrid()
        {
            // Keeps only the header rows; SetMonitorGridCell grows the grid again as cells are
            // written.
            monitorGrid.Rows.Count = monitorGrid.Rows.Fixed;
        }

        public void UpdateMonitorGridParameterName(int row, string displayName)
        {
            // Grid columns are fixed: 0 is the name, 1 the value and 2 the unit; row counts data
            // rows, and SetMonitorGridCell offsets it past the header.
            SetMonitorGridCell(row, 0, displayName);
        }

        public void UpdateMonitorGridParameterUnit(int row, string displayUnit)
        {
            SetMonitorGridCell(row, 2, displayUnit);
        }

        public void UpdateMonitorGridParameterValue(int row, string value)
        {
            SetMonitorGridCell(row, 1, value);
        }

        public void UpdateMonitorGridHeaderColumns(int column, string value)
        {
            // Writes to grid row 0 with no offset, which is the single header row that
            // InitializeComponent sets up.
            monitorGrid[0, column] = value;
        }

        public void SetTitle(string title)
        {
            titleLabel.Text = title;
        }

        public void SetSubtitle(string subTitle)
        {
            subtitleLabel.Text = subTitle;
        }

        public void SetButtonText(string helpButtonText, string changeGraphTitleButtonText, string ExportButtonText, string printButtonText, string resetButtonText, string refreshButtonText)
        {
            helpButton.Text = helpButtonText;
            changeGraphTitleButton.Text = changeGraphTitleButtonText;
            exportButton.Text = ExportButtonText;
            printButton.Text = printButtonText;
            resetButton.Text = resetButtonText;
            refreshButton.Text = refreshButtonText;
        }

        public int SetComboboxValues(List<string> itemList)
        {
            // Detaching the handler keeps the SelectedIndex = 0 below from calling the presenter's
            // MapTypeChangedIndex while the page is still loading. An empty list makes that
            // assignment throw an ArgumentOutOfRangeException, which the presenter's error guard
            // catches.
            mapTypeComboBox.SelectedIndexChanged -= MapTypeComboBox_SelectedIndexChanged;
            mapTypeComboBox.Items.Clear();
            mapTypeComboBox.Items.AddRange(itemList.ToArray());
            mapTypeComboBox.SelectedIndex = 0;
            mapTypeComboBox.SelectedIndexChanged += MapTypeComboBox_SelectedIndexChanged;
            // Always 0 after a successful fill; the presenter stores it as its current map index.
            return mapTypeComboBox.SelectedIndex;
        }

        public void updateLabelOnView(string mapTypeLabel, string GraphTitle, string monitorGridGroupBoxName)
        {
            // The parameter has the same name as the field, hence this.; the graph title goes
            // through updateGraphTitle so that a user title still applies.
            this.mapTypeLabel.Text = mapTypeLabel;
            monitorGroupBox.Text = monitorGridGroupBoxName;
            updateGraphTitle(GraphTitle);
        }

        public void DisableUI()
        {
            // Disables the combo box and all six buttons; the grid and graph keep what they show.
            // The presenter calls this after a failed read.
            foreach (var control in new Control[] { mapTypeComboBox, helpButton, changeGraphTitleButton, exportButton, printButton, resetButton, refreshButton })
            {
                control.Enabled = false;
            }
        }

        /// <summary>
        /// Keeps a title for a map type while the page is open; an empty title keeps the one shown.
        /// </summary>
        public void ChangeMapTitle(string title, string mapType)
        {
            // A blank or whitespace title is ignored, and the existing title stays.
            if (!string.IsNullOrWhiteSpace(title))
            {
                _mapTitles[mapType] = title;
                // Re-applies the presenter's last title so that the override lookup picks up the
                // entry just stored.
                updateGraphTitle(_graphTitle);
            }
        }

        private void SetMonitorGridCell(int row, int column, string text)
        {
            // row is a data row index: with Fixed = 1, row 0 is grid row 1, and if the grid has
            // only 1 row it grows to 2.
            var gridRow = row + monitorGrid.Rows.Fixed;
            if (monitorGrid.Rows.Count <= gridRow)
            {
                monitorGrid.Rows.Count = gridRow + 1;
            }

            monitorGrid[gridRow, column] = text;
            // Runs once per cell written, so three times for each parameter row.
            monitorGrid.AutoSizeCols();
        }

        private void GraphPanel_Paint(object sender, PaintEventArgs e)
        {
            var graphics = e.Graphics;
            // Leaves 40 px on the left for the scale label, 110 px on the right for the legend and
            // 60 px below for the x labels and axis name: a 500x300 panel gives a 350x230 plot.
            var plot = new Rectangle(40, 10, graphPanel.Width - 150, graphPanel.Height - 70);
            graphics.DrawLine(Pens.Black, plot.Left, plot.Top, plot.Left, plot.Bottom);
            graphics.DrawLine(Pens.Black, plot.Left, plot.Bottom, plot.Right, plot.Bottom);
            // The axes are drawn even with no data, so an empty graph still shows its frame.
            if (_xAxis.Count == 0 || _yAxis.Count == 0)
            {
                return;
            }

            // At least 1, which avoids division by zero; if every value is 0, the maximum is 1 and
            // every bar has zero height.
            var maximum = Math.Max(1, _zAxis.DefaultIfEmpty(0).Max());
            // Each x label gets a group, split into yCount+1 slots, and the bars start half a slot
            // in. Example: width 350 with 5 x labels gives groups of 70; 2 series give bars 23.3
            // wide at offsets 11.7 and 35, leaving 11.7 px empty at each end of the group.
            var groupWidth = plot.Width / (float)_xAxis.Count;
            var barWidth = groupWidth / (_yAxis.Count + 1);
            graphics.DrawString(maximum.ToString("0.#") + " %", Font, Brushes.Black, 0, plot.Top);
            for (int x = 0; x < _xAxis.Count; x++)
            {
                for (int y = 0; y < _yAxis.Count; y++)
                {
                    var index = y * _xAxis.Count + x;
                    // Missing z values draw as 0. Heights scale to the maximum: z=50 with a
                    // maximum of 80 on a 230 px plot gives 143.75 px.
                    var height = (float)(plot.Height * (index < _zAxis.Count ? _zAxis[index] : 0) / maximum);
                    var brush = index == _activeBarIndex ? Brushes.Red : BarBrushes[y % BarBrushes.Length];
                    graphics.FillRectangle(brush, plot.Left + x * groupWidth + (y + 0.5f) * barWidth, plot.Bottom - height, barWidth, height);
                }

                // Each x label is centred under its group in a box 30 px tall.
                graphics.DrawString(_xAxis[x], Font, Brushes.Black, new RectangleF(plot.Left + x * groupWidth, plot.Bottom + 4, groupWidth, 30), new StringFormat { Alignment = StringAlignment.Center });
            }

            // The axis names come from the presenter's resources on every paint.
            graphics.DrawString(_presenter.GetAxisName("X"), Font, Brushes.Black, plot.Left + plot.Width / 2 - 40, plot.Bottom + 34);
            graphics.DrawString(_presenter.GetAxisName("Y"), Font, Brushes.Black, plot.Right + 10, plot.Top);
            // The legend has one swatch per y label in its series colour, stacked 18 px apart from
            // the plot's top right.
            for (int y = 0; y < _yAxis.Count; y++)
            {
                graphics.FillRectangle(BarBrushes[y % BarBrushes.Length], plot.Right + 10, plot.Top + 22 + y * 18, 12, 12);
                graphics.DrawString(_yAxis[y], Font, Brushes.Black, plot.Right + 26, plot.Top + 20 + y * 18);
            }
        }

        /// <summary>
        /// This fires only for user changes, because SetComboboxValues detaches it while it refills
        /// the list.
        /// </summary>
        private void MapTypeComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            _presenter.MapTypeChangedIndex(mapTypeComboBox.SelectedIndex);
        }

        private void HelpButton_Click(object sender, EventArgs e)
        {
            HelpViewer.ShowTopic(this, HelpTopic);
        }

        private void ChangeGraphTitleButton_Click(object sender, EventArgs e)
        {
            // The dialog gets this view and the current combo text, the same key that
            // updateGraphTitle uses to look up user titles.
            using (var dialog = new GraphTitleChangeDialog(FeatureLocalization.DefaultStringProvider, this, mapTypeComboBox.Text))
            {
                dialog.ShowDialog(this);
            }
        }

        private void ExportButton_Click(object sender, EventArgs e)
        {
            // Only OK writes a file; the presenter's write replaces any existing file with
            // comma-separated text.
            using (var dialog = new SaveFileDialog { Filter = "CSV (*.csv)|*.csv", DefaultExt = "csv" })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    _presenter.SaveLogDataIntoCsv(dialog.FileName);
                }
            }
        }

        private void PrintButton_Click(object sender, EventArgs e)
        {
            // Prints a copy of the grid, because PrintGridData changes the font and print header
            // of the grid it is given, and the on-screen grid should stay as it is.
            using (var preview = new PrintPreviewDialog { Document = _presenter.PrintGridData(_presenter.prepareOfflineGrid(monitorGrid)) })
            {
                preview.ShowDialog(this);
            }
        }

        private void ResetButton_Click(object sender, EventArgs e)
        {
            using (var progress = new DutyCycleMonitor_Ver_2_ProgressBarWnd(this))
            {
                // The progress window is shown and painted before the reset call, which runs on
                // the UI thread; the using block closes the window when the call returns.
                progress.Show(this);
                progress.ShowProgressBar();
                progress.Refresh();
                // The page reloads only when the reset returns Pass; any other code leaves the old
                // data on screen.
                if (_presenter.resetShortTermMap() == (int)ResponseConstants.Pass)
                {
                    _presenter.Refresh();
                }
            }
        }

        private void RefreshButton_Click(object sender, EventArgs e)
        {
            // Re-reads the grid and the graph only; the labels and titles stay as they are.
            _presenter.Refresh();
        }

        /// <summary>
        /// Fixed pixel layout for an 836x484 control. The grid starts with one fixed header row and
        /// three columns (name, value, unit). Reset starts disabled until DrawDCMGraphOnView asks
        /// the presenter whether it is allowed.
        /// </summary>
        private void InitializeComponent()
        {
            pictureBox = new PictureBox { Bounds = new Rectangle(12, 12, 48, 48), Image = Resources.adv_ecm_, SizeMode = PictureBoxSizeMode.Zoom };
            titleLabel = new Label { Bounds = new Rectangle(70, 12, 600, 26), Font = new Font(Font.FontFamily, 14F, FontStyle.Bold) };
            subtitleLabel = new Label { Bounds = new Rectangle(70, 40, 600, 20) };
            mapTypeLabel = new Label { Bounds = new Rectangle(12, 78, 90, 20) };
            mapTypeComboBox = new ComboBox { Bounds = new Rectangle(105, 75, 200, 21), DropDownStyle = ComboBoxStyle.DropDownList };
            graphTitleLabel = new Label { Bounds = new Rectangle(12, 108, 500, 20), TextAlign = ContentAlignment.MiddleCenter, Font = new Font(Font, FontStyle.Bold) };
            graphPanel = new Panel { Bounds = new Rectangle(12, 130, 500, 300), BackColor = Color.White, BorderStyle = BorderStyle.FixedSingle };
            monitorGroupBox = new GroupBox { Bounds = new Rectangle(524, 75, 300, 355) };
            monitorGrid = new C1FlexGrid { Dock = DockStyle.Fill };
            monitorGrid.Rows.Count = 1;
            monitorGrid.Rows.Fixed = 1;
            monitorGrid.Cols.Count = 3;
            helpButton = AddButton(0, HelpButton_Click);
            changeGraphTitleButton = AddButton(1, ChangeGraphTitleButton_Click);
            exportButton = AddButton(2, ExportButton_Click);
            printButton = AddButton(3, PrintButton_Click);
            resetButton = AddButton(4, ResetButton_Click);
            resetButton.Enabled = false;
            refreshButton = AddButton(5, RefreshButton_Click);
            graphPanel.Paint += GraphPanel_Paint;
            mapTypeComboBox.SelectedIndexChanged += MapTypeComboBox_SelectedIndexChanged;
            monitorGroupBox.Controls.Add(monitorGrid);
            Controls.AddRange(new Control[] { pictureBox, titleLabel, subtitleLabel, mapTypeLabel, mapTypeComboBox, graphTitleLabel, graphPanel, monitorGroupBox });
            Size = new Size(836, 484);
        }

        private Button AddButton(int index, EventHandler click)
        {
            // The buttons sit in one row 137 px apart, so index 5 spans x = 697 to 822, inside the
            // 836 px width.
            var button = new Button { Bounds = new Rectangle(12 + index * 137, 445, 125, 26) };
            button.Click += click;
            Controls.Add(button);
            return button;
        }
    }
}
