/*
 * Drives the duty cycle monitor page: it attaches to the view's events, reads the engine through
 * the model and pushes localized text and data back into the view. The host's order matters: Init
 * stores the registry path and error display, SetModel stores the model and attaches to its error
 * events, InitModel connects the model to the kernel, and LoadUIPage fills the page. _mapIndex,
 * the map type currently chosen, decides which raw map parameter is read, which title is shown,
 * what the report contains and whether reset is allowed. Reads go through TryRead, which turns any
 * exception into a message and disables the view. All text comes from resources by key.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Text;
using C1.Win.C1FlexGrid;
using DutyCycleMonitor.Printing;
using DutyCycleMonitor_Ver_2.Properties;
using Torlalor.INSITE.CNL.Errors;

namespace Torlalor.INSITE.DutyCycleMonitor_Ver_2
{
    /// <summary>
    /// Presenter of the Duty Cycle Monitor page: reads the engine through the model and fills the view.
    /// </summary>
    public class DutyCycleMonitor_Ver_2Presenter : IDutyCycleMonitor_Ver_2Presenter
    {
        /// <summary>
        /// Passed to the model's Read_DCM_Axis to get the graph's x and y labels.
        /// </summary>
        private const string XAxisId = "DCM_X_AXIS";
        private const string YAxisId = "DCM_Y_AXIS";
        /// <summary>
        /// Must stay the position of the short-term entry in both MapParameterIds and MapTypes.
        /// </summary>
        private const int ShortTermMapIndex = 1;
        /// <summary>
        /// This order is the row order in both the grid and the report.
        /// </summary>
        private static readonly string[] MonitoredParameterIds = { "ENG_SPEED", "ENG_LOAD", "ENG_HOURS", "FUEL_USED" };
        /// <summary>
        /// MapParameterIds and MapTypes are parallel arrays indexed by _mapIndex. MapTypes holds
        /// resource keys used as combo items, in the same order, so a combo index maps straight to
        /// both arrays; with "Title" appended, they give the graph title keys.
        /// </summary>
        private static readonly string[] MapParameterIds = { "DCM_LONG_TERM", "DCM_SHORT_TERM" };
        private static readonly string[] MapTypes = { "LongTermMap", "ShortTermMap" };
        private readonly IDutyCycleMonitor_Ver_2View _view;
        /// <summary>
        /// Null until SetModel runs; InitModel, Unload and every read throw before then.
        /// </summary>
        private IDutyCycleMonitor_Ver_2Model _model;
        private IErrorDisplay _errorDisplay;
        private string _registryPath;
        /// <summary>
        /// Starts at 0 (long-term), and is then set from the combo box's index.
        /// </summary>
        private int _mapIndex;

        public DutyCycleMonitor_Ver_2Presenter(IDutyCycleMonitor_Ver_2View view)
        {
            _view = view;
            _view.OnInit += Init;
            _view.SetModel += SetModel;
            _view.OnLoadUIPage += LoadUIPage;
            _view.OnUnload += Unload;
        }

        public void Init(string regKeyPath, object errorDisplayValue, object kernel)
        {
            _registryPath = regKeyPath;
            // A value that is not an IErrorDisplay throws an InvalidCastException here; a null one
            // is stored and fails later, the first time an error is shown.
            _errorDisplay = (IErrorDisplay)errorDisplayValue;
        }

        public void SetModel(IDutyCycleMonitor_Ver_2Model featureModel)
        {
            _model = featureModel;
            // Each call attaches the handlers; Unload detaches them only from the model held at
            // that time.
            _model.ErrorOccurred += Model_ErrorOccurred;
            _model.ErrorOccurredInOperation += Model_ErrorOccurredInOperation;
        }

        public void InitModel(object pKernel, string bstrConnetionId, int ModuleID)
        {
            // Uses the registry path from Init, so Init must come first.
            _model.setKernel(_registryPath, pKernel, bstrConnetionId, ModuleID);
        }

        public void LoadUIPage()
        {
            // One guard around the whole load: the first step that throws skips the rest. For
            // example, a failing grid read leaves the labels and graph unfilled, and the controls
            // disabled.
            TryRead(() =>
            {
                _view.SetTitle(GetText("Title"));
                _view.SetSubtitle(GetText("Subtitle"));
                _view.SetButtonText(GetText("HelpButton"), GetText("ChangeGraphTitleButton"), GetText("ExportButton"), GetText("PrintButton"), GetText("ResetButton"), GetText("RefreshButton"));
                // The view returns 0 here without raising MapTypeChangedIndex, so the stored index
                // and the combo box start out in step.
                _mapIndex = _view.SetComboboxValues(MapTypes.Select(GetText).ToList());
                // The header comes before the rows and the labels before the graph. DrawDCMGraph
                // makes the view call back GetActiveBarIndex and isResetAllowed, which both read
                // the state set above.
                SetGridHeader();
                PopulateMonitorGrid();
                updateLabelOnView();
                DrawDCMGraph();
            });
        }

        public void Unload()
        {
            _model.ErrorOccurred -= Model_ErrorOccurred;
            _model.ErrorOccurredInOperation -= Model_ErrorOccurredInOperation;
        }

        public void SetGridHeader()
        {
            _view.UpdateMonitorGridHeaderColumns(0, GetText("ParameterColumn"));
            _view.UpdateMonitorGridHeaderColumns(1, GetText("ValueColumn"));
            _view.UpdateMonitorGridHeaderColumns(2, GetText("UnitColumn"));
        }

        public void PopulateMonitorGrid()
        {
            // The grid is cleared before the reads, so if a parameter read throws, the grid stays
            // empty or partly filled.
            _view.clearMonitorGrid();
            var parameters = MonitoredParameterIds.Select(_model.GetParameterDisplayInfo).ToList();
            for (int row = 0; row < parameters.Count; row++)
            {
                _view.UpdateMonitorGridParameterName(row, parameters[row].DisplayName);
                _view.UpdateMonitorGridParameterValue(row, parameters[row].DisplayValue);
                _view.UpdateMonitorGridParameterUnit(row, parameters[row].DisplayUnits);
            }
        }

        public void DrawDCMGraph()
        {
            // Both axes come from the model's axis reads and the bar values from the raw value of
            // the chosen map.
            _view.DrawDCMGraphOnView(_model.Read_DCM_Axis(XAxisId), _model.Read_DCM_Axis(YAxisId), ReadShownMap());
        }

        public void MapTypeChangedIndex(int selectedIndex)
        {
            // Stored before the read, so _mapIndex follows the combo box even when the read fails.
            _mapIndex = selectedIndex;
            TryRead(() =>
            {
                updateLabelOnView();
                DrawDCMGraph();
            });
        }

        public void updateLabelOnView()
        {
            // The title key is built from the map type: index 1 gives "ShortTermMapTitle".
            _view.updateLabelOnView(GetText("MapTypeLabel"), GetText(MapTypes[_mapIndex] + "Title"), GetText("MonitorGroupBox"));
        }

        public string GetAxisName(string axis)
        {
            // "X" gives the key "XAxisName".
            return GetText(axis + "AxisName");
        }

        public int GetActiveBarIndex()
        {
            return _model.ReadActiveBarIndex();
        }

        public void Refresh()
        {
            TryRead(() =>
            {
                PopulateMonitorGrid();
                DrawDCMGraph();
            });
        }

        public bool isResetAllowed()
        {
            // Reset is offered only for the short-term map, and never on a simulator connection.
            return _mapIndex == ShortTermMapIndex && !_model.IsSimulatorConnection();
        }

        public int resetShortTermMap()
        {
            // The model returns its response code through the out parameter; the view compares it
            // with ResponseConstants.Pass.
            _model.ExecuteOperation(out var responseCode);
            return responseCode;
        }

        public void SaveLogDataIntoCsv(string filePath)
        {
            // Not wrapped in TryRead, so a failed write throws out to the button's handler. Fields
            // are joined with commas as they are, without quoting.
            File.WriteAllText(filePath, Report(","));
        }

        public string PopulateDataForTextPrint(object pKernel, string bstrConnetionId, int ModuleID)
        {
            // Reconnects before reporting, so this works on a page that was only set up, and it
            // reports the map at the current _mapIndex, which is the long-term map unless the user
            // switched.
            InitModel(pKernel, bstrConnetionId, ModuleID);
            return Report("\t");
        }

        /// <summary>
        /// An off-screen copy of the monitor grid, for printing.
        /// </summary>
        public C1FlexGrid prepareOfflineGrid(C1FlexGrid MonitorGrid)
        {
            // Copies the size, font, row and column counts and every cell value, but not the
            // column widths.
            var offlineGrid = new C1FlexGrid { Size = MonitorGrid.Size, Font = MonitorGrid.Font };
            offlineGrid.Rows.Count = MonitorGrid.Rows.Count;
            offlineGrid.Rows.Fixed = MonitorGrid.Rows.Fixed;
            offlineGrid.Cols.Count = MonitorGrid.Cols.Count;
            offlineGrid.Cols.Fixed = MonitorGrid.Cols.Fixed;
            for (int row = 0; row < MonitorGrid.Rows.Count; row++)
            {
                for (int col = 0; col < MonitorGrid.Cols.Count; col++)
                {
                    offlineGrid[row, col] = MonitorGrid[row, col];
                }
            }

            return offlineGrid;
        }

        /// <summary>
        /// An off-screen copy of the monitor grid with each column sized to its text, for drawing as a picture.
        /// </summary>
        public C1FlexGrid prepareOfflineGridForImage(C1FlexGrid monitorGrid)
        {
            var offlineGrid = prepareOfflineGrid(monitorGrid);
            // Columns are sized on the copy only, so the on-screen grid keeps its layout.
            offlineGrid.AutoSizeCols();
            return offlineGrid;
        }

        public PrintDocument PrintGridData(C1FlexGrid offlineGrid)
        {
            var settings = new PrintSettings
            {
                DocumentName = GetText("Title"),
                ReportTitle = GetText("Title"),
                ReportHeader = GetText("MonitorGroupBox"),
                ReportFooter = string.Format(GetText("PrintFooter"), DateTime.Now),
                PrintFont = new Font("Arial", 10),
                PrintMargins = new Margins(60, 60, 60, 60)
            };
            // The grid's own print document is returned, so printing it draws this grid with the
            // header and footer set below.
            var document = offlineGrid.PrintParameters.PrintDocument;
            document.DocumentName = settings.DocumentName;
            document.DefaultPageSettings.Margins = settings.PrintMargins;
            // The font is set on the grid itself, which is why callers pass a copy rather than the
            // grid on screen.
            offlineGrid.Font = settings.PrintFont;
            offlineGrid.PrintParameters.Header = settings.ReportTitle + Environment.NewLine + settings.ReportHeader;
            offlineGrid.PrintParameters.Footer = settings.ReportFooter;
            return document;
        }

        /// <summary>
        /// The monitored parameters, then the shown map as a table, separated by the given text.
        /// </summary>
        private string Report(string separator)
        {
            var report = new StringBuilder();
            report.AppendLine(string.Join(separator, GetText("ParameterColumn"), GetText("ValueColumn"), GetText("UnitColumn")));
            foreach (var parameter in MonitoredParameterIds.Select(_model.GetParameterDisplayInfo))
            {
                report.AppendLine(string.Join(separator, parameter.DisplayName, parameter.DisplayValue, parameter.DisplayUnits));
            }

            var xAxis = _model.Read_DCM_Axis(XAxisId);
            var yAxis = _model.Read_DCM_Axis(YAxisId);
            var map = ReadShownMap();
            report.AppendLine().AppendLine(GetText(MapTypes[_mapIndex] + "Title"));
            // The header row is "Y name / X name" followed by the x labels.
            report.AppendLine(GetAxisName("Y") + " / " + GetAxisName("X") + separator + string.Join(separator, xAxis));
            for (int y = 0; y < yAxis.Count; y++)
            {
                // The flat map is sliced by row: x = a,b,c with y = p,q and map "1,2,3,4,5,6"
                // gives the rows p,1,2,3 and q,4,5,6; a shorter map gives shorter rows.
                report.AppendLine(yAxis[y] + separator + string.Join(separator, map.Skip(y * xAxis.Count).Take(xAxis.Count)));
            }

            return report.ToString();
        }

        private List<string> ReadShownMap()
        {
            // An empty raw value splits into one empty item, which the view draws as 0; a null
            // value throws, which the load paths catch in TryRead.
            return _model.GetParameterRawValue(MapParameterIds[_mapIndex]).Split(',').ToList();
        }

        private void TryRead(Action read)
        {
            try
            {
                read();
            }
            catch (Exception ex)
            {
                ShowError(GetText("ReadFailed") + " " + ex.Message);
                _view.DisableUI();
            }
        }

        private void ShowError(string message)
        {
            // The same text is used as both the message and the detail of the error.
            _errorDisplay.ShowError(new FeatureError(message, message, null, ErrorTypeConstants.ErrorTypeRuntime,
                ErrorClassificationTypeConstants.ErrorClassificationTypeApplication, FacilityTypeConstants.FacilityTypeFeature));
        }

        private void Model_ErrorOccurred(object sender, ErrorOccurredEventArgs e)
        {
            // Model errors pass to the host's display unchanged.
            _errorDisplay.ShowError(e.Error);
        }

        private void Model_ErrorOccurredInOperation(object sender, RunOperationEventArgs e)
        {
            // Operation errors get the localized OperationFailed prefix and go through the same
            // path as read failures, but do not disable the view.
            ShowError(GetText("OperationFailed") + " " + e.Error);
        }

        private static string GetText(string name)
        {
            // ResourceManager.GetString returns null for a missing key; in concatenation that null
            // reads as an empty string.
            return Resources.ResourceManager.GetString(name);
        }
    }
}
