/*
 * Declares the contracts between the duty cycle monitor screen and its presenter. The view raises
 * lifecycle events for loading, unloading, init and model assignment. It also exposes setters for
 * titles, button captions, combobox items, monitor grid cells and the graph. The presenter exposes
 * matching handlers plus export, print, reset and refresh operations. Printing and image export
 * pass C1FlexGrid instances into and out of the presenter's prepareOfflineGrid methods.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Windows;
using System.Windows.Threading;
using System.Windows.Controls;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Security;
using System.Security.Permissions;
using System.Security.Policy;
using Torlalor.INSITE.CNL;
using ECMSERVICESAPILib;
using Torlalor.INSITE.CNL.Errors;
using Torlalor.INSITE.CNL.Help;
using Torlalor.INSITE.CNL.Localization;
using Torlalor.INSITE.CNL.SpecialFeatures;
namespace Torlalor.INSITE.DutyCycleMonitor_Ver_2
{
	/// <summary>
	/// The events carry requests out of the screen, and the methods carry display values into it.
	/// </summary>
	public interface IDutyCycleMonitor_Ver_2View
	{
		event Action OnLoadUIPage;
		event Action OnUnload;
		event Action<IDutyCycleMonitor_Ver_2Model> SetModel;
		/// <summary>
		/// The string, IErrorDisplay and object arguments line up in order with the presenter's
		/// Init parameters.
		/// </summary>
		event Action<string, IErrorDisplay, object> OnInit;
		/// <summary>
		/// Takes three parallel string lists, one per axis of the graph.
		/// </summary>
		void DrawDCMGraphOnView(List<string> xAxis, List<string> yAxis, List<string> zAxis);
		void updateGraphTitle(string graphTitle);
		void clearMonitorGrid();
		/// <summary>
		/// Name, unit and value of a grid row are set by three separate calls that share the same
		/// row index.
		/// </summary>
		void UpdateMonitorGridParameterName(int row, string displayName);
		void UpdateMonitorGridParameterUnit(int row, string displayUnit);
		void UpdateMonitorGridParameterValue(int row, string value);
		void UpdateMonitorGridHeaderColumns(int column, string value);
		void SetTitle(string title);
		void SetSubtitle(string subTitle);
		void SetButtonText(string helpButtonText, string changeGraphTitleButtonText, string ExportButtonText, string printButtonText, string resetButtonText, string refreshButtonText);
		int SetComboboxValues(List<string> itemList);
		void updateLabelOnView(string mapTypeLabel, string GraphTitle, string monitorGridGroupBoxName);
		void DisableUI();
		void ChangeMapTitle(string title, string mapType);
	}
	public interface IDutyCycleMonitor_Ver_2Presenter
	{
		void Init(string regKeyPath, object errorDisplayValue, object kernel);
		void LoadUIPage();
		void SetModel(IDutyCycleMonitor_Ver_2Model featureModel);
		void Unload();
		void SaveLogDataIntoCsv(string filePath);
		int resetShortTermMap();
		bool isResetAllowed();
		int GetActiveBarIndex();
		void DrawDCMGraph();
		/// <summary>
		/// Returns a PrintDocument built from the given grid, leaving it to the caller to print or
		/// preview.
		/// </summary>
		PrintDocument PrintGridData(C1.Win.C1FlexGrid.C1FlexGrid offlineGrid);
		void MapTypeChangedIndex(int selectedIndex);
		void InitModel(object pKernel, string bstrConnetionId, int ModuleID);
		void SetGridHeader();
		void PopulateMonitorGrid();
		C1.Win.C1FlexGrid.C1FlexGrid prepareOfflineGrid(C1.Win.C1FlexGrid.C1FlexGrid MonitorGrid);
		C1.Win.C1FlexGrid.C1FlexGrid prepareOfflineGridForImage(C1.Win.C1FlexGrid.C1FlexGrid monitorGrid);
		string PopulateDataForTextPrint(object pKernel, string bstrConnetionId, int ModuleID);
		void Refresh();
		string GetAxisName(string axis);
		/// <summary>
		/// This parameterless form sits beside the view's three-argument updateLabelOnView, which
		/// takes the label texts.
		/// </summary>
		void updateLabelOnView();
	}
}
