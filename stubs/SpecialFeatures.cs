// Stand-in for INSITE's Torlalor.INSITE.CNL.SpecialFeatures: the feature base class, the host's event sources
// and the utilities that read parameters from the kernel.
using System;
using System.Globalization;
using System.Windows.Forms;
using ECMSERVICESAPILib;
using Torlalor.INSITE.CNL.Errors;
using Torlalor.INSITE.Kernel.ECMServicesAPI;

namespace Torlalor.INSITE.CNL.SpecialFeatures
{
    public enum RunOperationEventError
    {
        StartOperationFailed = 0,
        StopOperationFailed = 1
    }

    [Flags]
    public enum Features
    {
        All = -1
    }

    public class ValidationAPI
    {
        public event Action<FeatureError> FeatureReceivesValidationError;

        internal void Raise(FeatureError error) => FeatureReceivesValidationError?.Invoke(error);
    }

    public class ComputationalAPI
    {
        public event Action<RunOperationEventError> RunOperationEvent;

        internal void Raise(RunOperationEventError error) => RunOperationEvent?.Invoke(error);
    }

    public class ConnectionInterface
    {
        public ConnectionTypeConstants Type { get; set; }
    }

    public class ECMToolbox
    {
        public ConnectionInterface ConnectionInterface { get; set; }
    }

    /// <summary>
    /// Base of a feature model that INSITE loads.
    /// </summary>
    public abstract class ECMPropertyPageHelper
    {
        protected ECMToolbox _ecmToolbox;

        public ValidationAPI ValidationAPI { get; private set; }

        public ComputationalAPI ComputationalAPI { get; private set; }

        public string RegistryPath { get; set; }

        protected abstract void Init(string regKeyPath);

        protected abstract void UnLoad();

        internal void Load(string regKeyPath, ValidationAPI validationAPI, ComputationalAPI computationalAPI, ECMToolbox toolbox)
        {
            ValidationAPI = validationAPI;
            ComputationalAPI = computationalAPI;
            _ecmToolbox = toolbox;
            Init(regKeyPath);
        }
    }

    public class ComputationalButton
    {
        public string Name { get; set; }

        public string FilterName { get; set; }
    }

    /// <summary>
    /// Reads parameters from the kernel's data service.
    /// </summary>
    public static class DataSharingUtility
    {
        public static bool ReadWritable(IECUData ecu, IECUDataService dataService, string parameterId) => Kernel(dataService).Find(parameterId)?.Writable ?? false;

        public static string ReadParameterDescription(IECUData ecu, IECUDataService dataService, string parameterId) => Kernel(dataService).Find(parameterId)?.Description ?? string.Empty;

        public static string ReadEditUnits(IECUData ecu, IECUDataService dataService, string parameterDescription) => Kernel(dataService).FindByDescription(parameterDescription)?.Units ?? string.Empty;

        public static string ReadDisplayUnits(IECUData ecu, IECUDataService dataService, string parameterId) => Kernel(dataService).Find(parameterId)?.Units ?? string.Empty;

        /// <summary>
        /// Reads a value: the stored text, or formatted as a number with two decimals.
        /// </summary>
        public static string ReadParameterValue(IECUData ecu, IECUDataService dataService, string parameterId, bool readWrite, bool formatted = true)
        {
            var value = Kernel(dataService).Find(parameterId)?.Value ?? string.Empty;
            return formatted && value.Length > 0 ? double.Parse(value, CultureInfo.InvariantCulture).ToString("F2", CultureInfo.InvariantCulture) : value;
        }

        private static SimulatedKernel Kernel(IECUDataService dataService) => (SimulatedKernel)dataService;
    }

    /// <summary>
    /// The Win32 calls INSITE wraps.
    /// </summary>
    public static class NativeFunctions
    {
        public static void MessageBox(IntPtr hWnd, string text, string caption, int type, out int result)
        {
            // Unlike the Win32 MessageBox, which accepts icon, default-button and modality flags
            // in its style argument, this stub passes the whole type value to WinForms as the
            // button choice alone, so any value beyond the six button sets makes MessageBox.Show
            // throw an InvalidEnumArgumentException.
            result = (int)System.Windows.Forms.MessageBox.Show(Control.FromHandle(hWnd), text, caption, (MessageBoxButtons)type);
        }
    }
}
