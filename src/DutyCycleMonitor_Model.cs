using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using Torlalor.INSITE.CNL.Errors;
using Torlalor.INSITE.CNL.SpecialFeatures;
using Torlalor.INSITE.Kernel.ECMServicesAPI;
using System.Linq;
using System.Xml.Linq;
using ECMSERVICESAPILib;


namespace Torlalor.INSITE.DutyCycleMonitor_Ver_2
{
    [Guid("EC242563-2107-4586-95B7-AA878A03C5E3")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    [ProgId("Torlalor.DutyCycleMonitor_Ver_2Model.1")]
    public class DutyCycleMonitor_Ver_2Model : ECMPropertyPageHelper, IDutyCycleMonitor_Ver_2Model, CONMANEVENTSLib.IConnectionLostEvents
    {
        private EventHandler<ErrorOccurredEventArgs> ErrorOccurredHandler;
        private EventHandler<RunOperationEventArgs> ErrorOccurredInOperationHandler;
        private object connectedActivateSubscriptionLock = new object();
        private bool isConnectionActive = false;
        IECUDataService ecmDataService;
        private IECMServices ECMServicesAPI;

        public event EventHandler<ErrorOccurredEventArgs> ErrorOccurred
        {
            add
            {
                // The validation event is hooked only when the first handler arrives. If
                // ValidationAPI is null then, it stays unhooked until all handlers are removed and
                // one is added again.
                if (ErrorOccurredHandler == null)
                {
                    if (ValidationAPI != null)
                    {
                        ValidationAPI.FeatureReceivesValidationError += ReceivingError;
                    }
                }

                ErrorOccurredHandler += value;
            }
            remove
            {
                ErrorOccurredHandler -= value;

                // Unhooked only when the last handler leaves, so the validation source holds one
                // subscription at most.
                if (ErrorOccurredHandler == null)
                {
                    if (ValidationAPI != null)
                    {
                        ValidationAPI.FeatureReceivesValidationError -= ReceivingError;
                    }
                }
            }
        }

        public event EventHandler<RunOperationEventArgs> ErrorOccurredInOperation
        {
            add
            {
                // Same first-in, last-out hookup as ErrorOccurred, for the computational run
                // event.
                if (ErrorOccurredInOperationHandler == null)
                {
                    if (ComputationalAPI != null)
                    {
                        ComputationalAPI.RunOperationEvent += ComputationalAPI_RunOperationEvent;
                    }
                }
                ErrorOccurredInOperationHandler += value;
            }
            remove
            {
                ErrorOccurredInOperationHandler -= value;

                if (ErrorOccurredInOperationHandler == null)
                {
                    if (ComputationalAPI != null)
                    {
                        ComputationalAPI.RunOperationEvent -= ComputationalAPI_RunOperationEvent;
                    }
                }
            }
        }

        /// <summary>
        /// Handler for when errors occur.
        /// </summary>
        private void ReceivingError(FeatureError error)
        {
            // With no subscribers the error is dropped.
            ErrorOccurredHandler?.Invoke(this, new ErrorOccurredEventArgs(error));
        }

        /// <summary>
        /// Handler for errors occured in Operations
        /// </summary>
        /// <param name="error"></param>
       void ComputationalAPI_RunOperationEvent(RunOperationEventError error)
        {
            ErrorOccurredInOperationHandler?.Invoke(this, new RunOperationEventArgs(error));
        }

        #region IFeatureModelBase Members

        /// <summary>
        /// The connection type
        /// </summary>
        public ECMSERVICESAPILib.ConnectionTypesEnum ConnectionType()
        {
            return (ECMSERVICESAPILib.ConnectionTypesEnum)Features.All; // this should be the bitwise 'OR' of all of your features.
                                                                        //e.g. Features.WriteCalibration | Features.WriteSoftware
        }


        /// <summary>
        /// Initializes with registry path but has been depreciated for INSITE 7.0 .NET 2.0 Framework. THIS CANNOT BE REMOVED OR REFACTORED, AS IT IS REQUIRED BY THE CORE KERNEL
        /// </summary>
        /// <param name="regKeyPath">Registry key path.</param>
        protected override void Init(string regKeyPath)
        {
            // Only the path is stored here; the kernel interfaces arrive later through setKernel.
            RegistryPath = regKeyPath; // this is the only way to get the registry path though a reference must be stored if
            //Features where used. It is best to use another form of Init otherwise. Changes
            //Can be made in the C++ library to allow the Registrypath to be passed into Init along with Kernel.
        }

        /// <summary>
        /// Pass the kernel reference by com reference.
        /// </summary>
        public void setKernel(string registryPath, object kernel, string bstrConnetionId, int ModuleID) //THIS IS A NEW KERNELAPI REQUIREMENT
        {
            // Capture the ECMServicesAPI interface
            ECMServicesAPI = (IECMServices)kernel;

            // Capture the ECM Data Service interface
            ecmDataService = ECMServicesAPI.ECUDataService();
        }


        /// <summary>
        /// Unload occurs when the calling model exits.
        /// </summary>
        protected override void UnLoad()
        {
        }
        #endregion

        public int ReadActiveBarIndex()
        {
            // Always returns the first bar.
            return 0;
        }

        public void ExecuteOperation(out int responseCode)
        {
            // Stays -999 when the configuration file is missing, loading fails, or the list is
            // empty, since the loop then never assigns it.
            responseCode = -999;
            List<ComputationalButton> cblist;
            Util_KFTStatusAndMonitorTool.ComputationalButtonHandler cbh;

            try
            {
                string ConfFilePath = @"InSite_ComputationalMenu.cfg";

                // Check if the configuration file exists before attempting to open it.  If it does not exist then there is no
                // computational configuration given to us for supporting this feature.
                if (Util_KFTStatusAndMonitorTool.ComputationalButtonHandler.IsConfigurationFileExist().Equals(false))
                {
                    return;
                }

                // Instantiate a shared computational button handler that we need for dynamic computational buttons
                cbh = new Util_KFTStatusAndMonitorTool.ComputationalButtonHandler();

                // Collect all of the computational buttons as defined by the computational menu configuration
                cblist = cbh.LoadComputationalButtonConfiguration(ECMServicesAPI.KernelName, ConfFilePath, false);
            }
            catch (Exception ex)
            {
                FeatureError error = new FeatureError("Duty cycle monitor computation failed.", "Duty cycle monitor computation failed.", ex,
                   ErrorTypeConstants.ErrorTypeRuntime, ErrorClassificationTypeConstants.ErrorClassificationTypeApplication, FacilityTypeConstants.FacilityTypeFeature);// Exception
                ReceivingError(error);
                return;
            }


            bool treeFiltered = false;
            IntPtr handle;
            int result;

            // Determine if a tree filter is currently applied, it is not possible to run a computational button when a filter is on
            treeFiltered = CheckTreeFiltering();
            if (treeFiltered.Equals(true))
            {
                // Clear the filter
                IECUData ecu;
                DateTime? startRange = null;
                DateTime? endRange = null;
                ecu = ECMServicesAPI.ECU();
                // Runs only when CheckTreeFiltering found and removed the filtered attribute; both
                // time bounds are passed as null.
                ecu.ClearFilterWithZTime(startRange, endRange);
            }

            // If a trace is in process, we need to ask for abort
            var TraceHndl = this.ECMServicesAPI.TraceHandle();
            var active = TraceHndl.TraceActive();
            var notRunning = TraceHndl.TraceNotRunning();
            // Either flag blocks the run: a trace that is active, or one not reported as not
            // running.
            if (active.Equals(true) || (notRunning.Equals(false)))
            {
                // Ask for abort
                handle = (IntPtr)TraceHndl.MainFormHandle();
                // The box offers no choice that is acted on; once a trace is found the result is
                // always Aborted.
                NativeFunctions.MessageBox(handle, "A trace is currently in progress.", "Trace", 0, out result);
                responseCode = (int)ResponseConstants.Aborted;
                return;
            }

            // The result is Pass only if every button that runs succeeds; the first failure sets
            // Aborted and stops the rest. Skipped buttons leave the code unchanged.
            for (int i = 0; i <= cblist.Count - 1; i++)
            {
                // A new registry helper is built per button so the process name used for the build
                // date read matches this button.
                InSite_Util_Common_S8STFM.ReadWriteCommonRegistrysUtil utilReg = new InSite_Util_Common_S8STFM.ReadWriteCommonRegistrysUtil(3, "RunFilter");
                utilReg.ProcessNameForReadWrite = cblist[i].Name;

                // Buttons with other names run directly without the dynamic setup below.
                if (cblist[i].Name == "Run Computational Filter")
                {
                    // Check if the computational filter is for duty cycle monitor, if not we just skip it
                    if (cblist[i].FilterName != "Duty_Cycle_Monitor")
                    {
                        continue;
                    }

                    // Tell computational button handler that we are doing a dynamic button
                    cbh.ConfigButtonToBeAdded = cblist[i];

                    // Write computation dyanamic information to the registry.  We need to do this before the trace occurs
                    cbh.SaveComputationDynamicRun(cblist[i].FilterName, ECMServicesAPI.KernelName,
                       utilReg.ReadReg(InSite_Util_Common_S8STFM.ReadWriteCommonRegistrysUtil.AvailableRegistry.VehicleBuildDate),
                       false, this); // this is not the main program, so false to mainProgram
                }

                // The window handle is cast to int before being passed to the handler.
                if (Util_KFTStatusAndMonitorTool.ComputationalButtonHandler.RunComputation(cblist[i], true, (int)System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle, ECMServicesAPI))
                {
                    responseCode = (int)ResponseConstants.Pass;
                }
                else
                {
                    responseCode = (int)ResponseConstants.Aborted;
                    break;
                }
            }

        }

        /// <summary>
        /// Used for Checking if Trace is in Filter mode
        /// </summary>
        /// <returns></returns>
        private bool CheckTreeFiltering()
        {
            bool TreeFiltered = false;
            XNamespace ns = "http://www.insite.torlalor.com/namespace";
            XDocument doc;

            try
            {
                // Despite its name this method also edits the tree file: it reads it here and, if
                // the filtered attribute exists, removes it and writes the file back through a
                // second open.
                using (var fstream = ECMServicesAPI.TraceHandle().OpenTreeFile())
                {
                    doc = XDocument.Load(fstream);
                }

                // The trace_tree element must be a direct child of the root in this namespace, or
                // the tree is treated as unfiltered.
                XElement trace_tree = doc.Root.Element(ns + "trace_tree");

                if (trace_tree != null)
                {
                    var attr = trace_tree.Attribute("filtered");

                    if (attr != null)
                    {
                        // Only the attribute's presence matters; its value is never read.
                        attr.Remove();

                        // Save the document
                        try
                        {
                            using (var fstream = ECMServicesAPI.TraceHandle().OpenTreeFile())
                            {
                                doc.Save(fstream);
                            }

                            // True only after the save succeeds; if the save throws, the attribute
                            // is gone in memory but the method reports false.
                            TreeFiltered = true;
                        }
                        catch { }
                    }
                }
            }
            catch { }

            return TreeFiltered;
        }

        public ParameterDisplayInfo GetParameterDisplayInfo(string parameterId)
        {
            // Refreshes the cached data service, which GetParameterRawValue then reuses instead of
            // fetching its own.
            ecmDataService = ECMServicesAPI.ECUDataService();
            var ecu = ECMServicesAPI.ECU();

            // Determine if the specified parameter is writeable or not
            var readWrite = DataSharingUtility.ReadWritable(ecu, ecmDataService, parameterId);
            var parameterDescription = DataSharingUtility.ReadParameterDescription(ecu, ecmDataService, parameterId);
            // Writable parameters take edit units looked up by description; read-only ones take
            // display units looked up by id.
            var parameterUnits = readWrite ? DataSharingUtility.ReadEditUnits(ecu, ecmDataService, parameterDescription) : DataSharingUtility.ReadDisplayUnits(ecu, ecmDataService, parameterId);
            var parameterValue = DataSharingUtility.ReadParameterValue(ecu, ecmDataService, parameterId, readWrite);

            return new ParameterDisplayInfo(parameterDescription, parameterUnits, parameterValue);
        }



        public bool IsSimulatorConnection()
        {
            bool isSim = false;
            // Without a toolbox or connection interface the connection is reported as not
            // simulated.
            if (_ecmToolbox != null && _ecmToolbox.ConnectionInterface != null)
            {
                isSim = _ecmToolbox.ConnectionInterface.Type.Equals(ConnectionTypeConstants.ConnectionTypeSimulator);
            }
            return isSim;
        }

        public string GetParameterRawValue(string parameterId)
        {
            // Determine if the specified parameter is writeable or not
            var ecu = ECMServicesAPI.ECU();
            var readWrite = DataSharingUtility.ReadWritable(ecu, ecmDataService, parameterId);

            return DataSharingUtility.ReadParameterValue(ecu, ecmDataService, parameterId, readWrite, false);
        }

        /// <summary>
        /// Read_DCM_Axis - Reads the axis unit titles from the registry and fills into the model bar chart.
        /// </summary>
        public List<string> Read_DCM_Axis(string parameterId)
        {
            return InSite_Util_Common_S8STFM.ReadWriteCommonRegistrysUtil.ReadKeyFromClassicRegistry(parameterId);
        }
        #region IConnectionLostEvents Members

        /// <summary>
        /// Method used for receiving notified about disconnect event
        /// </summary>
        public void ConnectionInterrupted()
        {
            isConnectionActive = false;
        }

        /// <summary>
        /// Method used for receiving notified about reconnect event
        /// </summary>
        public void ConnectionRestored()
        {
            isConnectionActive = true;
        }
        #endregion


    }
}
