/*
 * Each test writes a kernel data file into its own temporary folder, builds a SimulatedKernel from
 * it and loads the page with Program.LoadPage, passing the test itself as the error display. The
 * test then works the view's private controls and fields through reflection and checks the grid,
 * the graph values, the titles, the export, the print output and the reset. The folder is the
 * current directory, so the relative names ecm.txt, tree.xml, out.csv and the menu file all
 * resolve there. Parallel runs are turned off because every test changes the process-wide current
 * directory and HKEY_CURRENT_USER values.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using DutyCycleMonitorHost;
using ECMSERVICESAPILib;
using Torlalor.INSITE.CNL.Errors;
using Torlalor.INSITE.CNL.Localization;
using Torlalor.INSITE.DutyCycleMonitor_Ver_2;
using Torlalor.INSITE.Kernel.ECMServicesAPI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DutyCycleMonitor.Tests
{
    /// <summary>
    /// The page's jobs, through the host's calls on a stand-in kernel loaded from a data file.
    /// </summary>
    public class PageTests : IDisposable, IErrorDisplay
    {
        private const string Menu = "InSite_ComputationalMenu.cfg";
        /// <summary>
        /// This is the default data file, and tests vary it with Replace. Each replaced text occurs
        /// once: "Datalink" in the connection line, "stopped" in the trace line, "1450.5" in
        /// ENG_SPEED's value and "|FUEL_USED|" in one parameter id.
        /// </summary>
        private const string Data = "kernel|ECM\nconnection|Datalink\ntrace|stopped\ntreefile|tree.xml\nregistry|DCM_X_AXIS|Low,High\n"
            + "registry|DCM_Y_AXIS|Light,Heavy\nfilter|Duty_Cycle_Monitor|DCM_SHORT_TERM\nparameter|ENG_SPEED|Speed|rpm|1450.5|false\n"
            + "parameter|ENG_LOAD|Load|%|50|false\nparameter|ENG_HOURS|Hours|h|100|false\nparameter|FUEL_USED|Fuel|gal|5|true\n"
            + "parameter|DCM_LONG_TERM|L|%|10,20,30,40|false\nparameter|DCM_SHORT_TERM|S|%|1,2,3,4|false";
        /// <summary>
        /// These are DCM_SHORT_TERM's values. RunFilter turns each one into "0", so after a reset
        /// the tests expect new double[4].
        /// </summary>
        private static readonly double[] ShortTerm = { 1, 2, 3, 4 };
        private readonly string _startFolder = Environment.CurrentDirectory;
        private readonly List<string> _errors = new List<string>();
        private readonly Form _window = new Form();
        private DutyCycleMonitor_Ver_2View _view;
        private SimulatedKernel _kernel;

        public PageTests()
        {
            // xUnit builds a new instance for each test and disposes it afterwards, so each test
            // starts from an empty folder named by a GUID.
            Environment.CurrentDirectory = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
            // The menu maps the reset button to the Duty_Cycle_Monitor filter, and the data file
            // defines that filter to zero DCM_SHORT_TERM.
            File.WriteAllText(Menu, "Run Computational Filter|Duty_Cycle_Monitor");
        }

        /// <summary>
        /// Both properties read private view fields by name, so renaming a field in the view fails
        /// here at run time.
        /// </summary>
        private IDutyCycleMonitor_Ver_2Presenter Presenter => Field<IDutyCycleMonitor_Ver_2Presenter>("_presenter");

        private List<double> Graph => Field<List<double>>("_zAxis");

        /// <summary>
        /// Messages are kept in order so that tests can compare the exact sequence.
        /// </summary>
        void IErrorDisplay.ShowError(FeatureError error) => _errors.Add(error.Message);

        public void Dispose()
        {
            _window.Dispose();
            Directory.Delete(Environment.CurrentDirectory, true);
            Environment.CurrentDirectory = _startFolder;
        }

        /// <summary>
        /// The graph shows DCM_LONG_TERM's 10, 20, 30, 40, so the page opens on map index 0, the
        /// long-term map. ENG_SPEED's 1450.5 is shown with two decimals.
        /// </summary>
        [Fact]
        public void OpeningThePageShowsTheDataFile()
        {
            Open();
            var grid = Field<C1FlexGrid>("monitorGrid");
            Assert.Equal(new object[] { "Speed", "1450.50", "rpm", "Fuel", "gal" }, new[] { grid[1, 0], grid[1, 1], grid[1, 2], grid[4, 0], grid[4, 2] });
            Assert.Equal(new double[] { 10, 20, 30, 40 }, Graph);
            Assert.Empty(_errors);
        }

        /// <summary>
        /// The reset button is off on the long-term map. On the short-term map it turns on only for
        /// a Datalink connection.
        /// </summary>
        [Theory]
        [InlineData("Datalink", true)]
        [InlineData("Simulator", false)]
        public void TheShortTermMapIsShownAndOffersResetOnARealLink(string connection, bool resetOffered)
        {
            Open(Data.Replace("Datalink", connection));
            Assert.False(Field<Button>("resetButton").Enabled);
            ShowMap(1);
            Assert.Equal(ShortTerm, Graph);
            Assert.Equal(resetOffered, Field<Button>("resetButton").Enabled);
        }

        /// <summary>
        /// The dialog renames the long-term map to "Fleet". The blank title on the next call must
        /// leave that name in place, while the short-term map keeps its default title.
        /// </summary>
        [Fact]
        public void AChangedGraphTitleStaysWithItsMapType()
        {
            Open();
            var dialog = new GraphTitleChangeDialog(FeatureLocalization.DefaultStringProvider, _view, Field<ComboBox>("mapTypeComboBox").Text);
            dialog.Show();
            dialog.Controls[0].Controls.OfType<TextBox>().Single().Text = "Fleet";
            dialog.AcceptButton.PerformClick();
            _view.ChangeMapTitle(" ", "Long Term Map");
            ShowMap(1);
            Assert.Equal("Short Term Duty Cycle Map", Field<Label>("graphTitleLabel").Text);
            ShowMap(0);
            Assert.Equal("Fleet", Field<Label>("graphTitleLabel").Text);
        }

        /// <summary>
        /// The map rows pair the DCM_Y_AXIS labels Light and Heavy with the long-term values, two
        /// per row: Light with 10 and 20, Heavy with 30 and 40. They start at the ninth CSV line,
        /// and text print separates them with tabs.
        /// </summary>
        [Fact]
        public void ExportAndTextPrintHoldTheMonitorRowsAndTheShownMap()
        {
            Open();
            Presenter.SaveLogDataIntoCsv("out.csv");
            var csv = File.ReadAllLines("out.csv");
            Assert.Equal(new[] { "Parameter,Value,Unit", "Speed,1450.50,rpm" }, csv.Take(2));
            Assert.Equal(new[] { "Light,10,20", "Heavy,30,40" }, csv.Skip(8));
            Assert.Contains("Heavy\t30\t40", _view.PopulateDataForTextPrint(_kernel, "ECM1", 0));
        }

        [Fact]
        public void PrintDrawsTheGridBelowItsHeader()
        {
            Open();
            var document = Presenter.PrintGridData(Presenter.prepareOfflineGrid(Field<C1FlexGrid>("monitorGrid")));
            var page = new Bitmap(850, 1100);
            // The margin bounds are 60 to 790 across and 60 to 1040 down. OnPrintPage is
            // protected, so it is invoked through reflection to fire the document's PrintPage
            // handlers.
            var printPage = new PrintPageEventArgs(Graphics.FromImage(page), new Rectangle(60, 60, 730, 980), new Rectangle(0, 0, 850, 1100), null);
            typeof(PrintDocument).GetMethod("OnPrintPage", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(document, new object[] { printPage });
            // A new Bitmap starts fully transparent, so any pixel with alpha above zero in rows
            // 110 to 209 means something was drawn below the top 50 pixels of the margin.
            Assert.Contains(Enumerable.Range(110, 100), y => Enumerable.Range(60, 700).Any(x => page.GetPixel(x, y).A > 0));
        }

        [Fact]
        public void ResetEmptiesTheShortTermMap()
        {
            Open();
            ShowMap(1);
            Field<Button>("resetButton").PerformClick();
            Assert.Equal(new double[4], Graph);
        }

        [Fact]
        public void RefreshShowsChangedData()
        {
            Open();
            ShowMap(1);
            // The reset zeroes the kernel's values, but the graph keeps 1, 2, 3, 4 until Refresh
            // reads them again.
            Presenter.resetShortTermMap();
            Assert.Equal(ShortTerm, Graph);
            Field<Button>("refreshButton").PerformClick();
            Assert.Equal(new double[4], Graph);
        }

        [Fact]
        public void ResetNeedsAWellFormedMenuAndClearsATraceFilter()
        {
            Open();
            // A missing menu and a line without "|" each give -999. An unknown filter gives
            // Aborted and two errors, the second one raised by the kernel's RunFilter.
            File.Delete(Menu);
            Assert.Equal(-999, Presenter.resetShortTermMap());
            File.WriteAllText(Menu, "Run Computational Filter");
            Assert.Equal(-999, Presenter.resetShortTermMap());
            File.WriteAllText(Menu, "Other|Unknown");
            Assert.Equal((int)ResponseConstants.Aborted, Presenter.resetShortTermMap());
            Assert.Equal(new[] { "Duty cycle monitor computation failed.", "The duty cycle operation failed: StartOperationFailed" }, _errors);
            File.WriteAllText(Menu, "Run Computational Filter|Duty_Cycle_Monitor");
            // The 99 spaces make the file longer than its rewrite. So "filtered" is gone only if
            // TreeFileStream's first write empties the file before the new text goes in.
            File.WriteAllText("tree.xml", "<i xmlns=\"http://www.insite.torlalor.com/namespace\">" + new string(' ', 99) + "<trace_tree filtered=\"1\"/></i>");
            Assert.Equal((int)ResponseConstants.Pass, Presenter.resetShortTermMap());
            Assert.DoesNotContain("filtered", File.ReadAllText("tree.xml"));
        }

        [Fact]
        public void ResetDuringATraceIsAbortedAfterTheMessage()
        {
            Open(Data.Replace("stopped", "running"));
            // A running trace makes the page show a message. The timer still ticks inside that
            // modal loop and closes every form except the test window, so the call can return
            // Aborted.
            using (var timer = new Timer { Interval = 300, Enabled = true })
            {
                timer.Tick += (sender, e) => Application.OpenForms.Cast<Form>().Where(f => f != _window).ToList().ForEach(f => f.Close());
                Assert.Equal((int)ResponseConstants.Aborted, Presenter.resetShortTermMap());
            }
        }

        [Theory]
        [InlineData("|FUEL_USED|", "|FUEL|", "Parameter FUEL_USED is not available", true)]
        [InlineData("1450.5", "n/a", "Reading the engine data failed", false)]
        public void AFailedReadShowsTheError(string find, string replacement, string error, bool pageWorks)
        {
            Open(Data.Replace(find, replacement));
            Assert.StartsWith(error, _errors.First());
            Assert.Equal(pageWorks, Field<Button>("refreshButton").Enabled);
        }

        private void Open(string data = Data)
        {
            // Besides the data file, the kernel's constructor writes the registry values the page
            // reads.
            File.WriteAllText("ecm.txt", data);
            _kernel = new SimulatedKernel("ecm.txt");
            _view = Program.LoadPage(_kernel, this);
            _window.Controls.Add(_view);
            // The page's controls are created only once the window is shown.
            _window.Show();
        }

        private void ShowMap(int index) => Field<ComboBox>("mapTypeComboBox").SelectedIndex = index;

        /// <summary>
        /// GetField returns null for an unknown name, so a wrong name throws NullReferenceException
        /// here.
        /// </summary>
        private T Field<T>(string name) => (T)typeof(DutyCycleMonitor_Ver_2View).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(_view);
    }
}
