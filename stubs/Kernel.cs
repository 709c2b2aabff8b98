// Stand-in for the INSITE kernel (Torlalor.INSITE.Kernel.ECMServicesAPI): its interfaces, and SimulatedKernel, a simulated
// ECM read from a data file of lines: kernel|name, connection|Datalink or Simulator, trace|running or stopped, treefile|path,
// registry|name|value, filter|name|ids it resets, parameter|id|description|units|value|writable.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using ECMSERVICESAPILib;
using InSite_Util_Common_S8STFM;
using Microsoft.Win32;
using Torlalor.INSITE.CNL.Errors;
using Torlalor.INSITE.CNL.SpecialFeatures;

namespace Torlalor.INSITE.Kernel.ECMServicesAPI
{
    public interface IECMServices
    {
        string KernelName { get; }

        IECUDataService ECUDataService();
        IECUData ECU();
        ITraceHandle TraceHandle();
    }

    public interface IECUDataService
    {
    }

    public interface IECUData
    {
        void ClearFilterWithZTime(DateTime? startRange, DateTime? endRange);
    }

    public interface ITraceHandle
    {
        bool TraceActive();
        bool TraceNotRunning();
        int MainFormHandle();
        Stream OpenTreeFile();
    }

    /// <summary>
    /// A simulated ECM behind the kernel's interfaces.
    /// </summary>
    public class SimulatedKernel : IECMServices, IECUDataService, IECUData, ITraceHandle
    {
        private readonly Dictionary<string, EcmParameter> _parameters = new Dictionary<string, EcmParameter>();
        private readonly Dictionary<string, string[]> _filters = new Dictionary<string, string[]>();
        private readonly ValidationAPI _validationAPI = new ValidationAPI();
        private readonly ComputationalAPI _computationalAPI = new ComputationalAPI();
        private readonly ConnectionTypeConstants _connectionType;
        private readonly bool _traceRunning;
        private readonly string _treeFile;

        /// <summary>
        /// Loads the ECM from a data file and writes its registry values.
        /// </summary>
        public SimulatedKernel(string dataFile)
        {
            foreach (var line in File.ReadAllLines(dataFile).Where(l => l.Trim().Length > 0 && !l.StartsWith("#")))
            {
                var fields = line.Split('|');
                switch (fields[0])
                {
                    case "kernel":
                        KernelName = fields[1];
                        break;
                    case "connection":
                        _connectionType = (ConnectionTypeConstants)Enum.Parse(typeof(ConnectionTypeConstants), "ConnectionType" + fields[1]);
                        break;
                    case "trace":
                        _traceRunning = fields[1] == "running";
                        break;
                    case "treefile":
                        _treeFile = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(dataFile)), fields[1]);
                        break;
                    case "registry":
                        Registry.SetValue(ReadWriteCommonRegistrysUtil.CommonKey, fields[1], fields[2]);
                        break;
                    case "filter":
                        _filters[fields[1]] = fields[2].Split(',');
                        break;
                    case "parameter":
                        _parameters[fields[1]] = new EcmParameter { Description = fields[2], Units = fields[3], Value = fields[4], Writable = bool.Parse(fields[5]) };
                        break;
                }
            }
        }

        public string KernelName { get; }

        public IECUDataService ECUDataService() => this;

        public IECUData ECU() => this;

        public ITraceHandle TraceHandle() => this;

        public bool TraceActive() => _traceRunning;

        public bool TraceNotRunning() => !_traceRunning;

        public int MainFormHandle() => (int)Process.GetCurrentProcess().MainWindowHandle;

        public Stream OpenTreeFile() => new TreeFileStream(_treeFile);

        /// <summary>
        /// The stand-in's trace filter is the tree file's attribute, which the caller rewrites: nothing else holds it.
        /// </summary>
        public void ClearFilterWithZTime(DateTime? startRange, DateTime? endRange)
        {
        }

        /// <summary>
        /// The host's way in: hands a feature model its APIs, its toolbox and its registry path.
        /// </summary>
        public void LoadFeature(ECMPropertyPageHelper feature, string registryPath)
        {
            feature.Load(registryPath, _validationAPI, _computationalAPI, new ECMToolbox { ConnectionInterface = new ConnectionInterface { Type = _connectionType } });
        }

        internal EcmParameter Find(string parameterId)
        {
            return Validate(_parameters.TryGetValue(parameterId, out var parameter) ? parameter : null, parameterId);
        }

        internal EcmParameter FindByDescription(string description)
        {
            return Validate(_parameters.Values.FirstOrDefault(p => p.Description == description), description);
        }

        /// <summary>
        /// Runs a computational filter: each parameter it names is reset to zeros.
        /// </summary>
        internal bool RunFilter(string filterName)
        {
            if (!_filters.TryGetValue(filterName, out var parameterIds))
            {
                _computationalAPI.Raise(RunOperationEventError.StartOperationFailed);
                return false;
            }

            foreach (var parameter in parameterIds.Select(Find).Where(p => p != null))
            {
                parameter.Value = string.Join(",", parameter.Value.Split(',').Select(v => "0"));
            }

            return true;
        }

        private EcmParameter Validate(EcmParameter parameter, string name)
        {
            if (parameter == null)
            {
                _validationAPI.Raise(new FeatureError("Parameter " + name + " is not available on " + KernelName + ".", name, null,
                    ErrorTypeConstants.ErrorTypeRuntime, ErrorClassificationTypeConstants.ErrorClassificationTypeApplication, FacilityTypeConstants.FacilityTypeFeature));
            }

            return parameter;
        }

        internal class EcmParameter
        {
            public string Description { get; set; }

            public string Units { get; set; }

            public string Value { get; set; }

            public bool Writable { get; set; }
        }

        /// <summary>
        /// The tree file; the first write empties it, so that what is written replaces it whole.
        /// </summary>
        private class TreeFileStream : FileStream
        {
            private bool _written;

            public TreeFileStream(string path)
                : base(path, FileMode.Open)
            {
            }

            public override void Write(byte[] array, int offset, int count)
            {
                if (!_written)
                {
                    SetLength(0);
                    _written = true;
                }

                base.Write(array, offset, count);
            }
        }
    }
}
