// Stand-in for INSITE's shared utilities: the computational menu's button handler and the common registry reader.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using Torlalor.INSITE.CNL.SpecialFeatures;
using Torlalor.INSITE.Kernel.ECMServicesAPI;

namespace Util_KFTStatusAndMonitorTool
{
    /// <summary>
    /// Reads the computational menu (InSite_ComputationalMenu.cfg: a line "button name|filter name" per button) and runs its filters.
    /// </summary>
    public class ComputationalButtonHandler
    {
        private const string ConfigurationFile = "InSite_ComputationalMenu.cfg";

        public ComputationalButton ConfigButtonToBeAdded { get; set; }

        public static bool IsConfigurationFileExist() => File.Exists(ConfigurationFile);

        public List<ComputationalButton> LoadComputationalButtonConfiguration(string kernelName, string configurationFile, bool mainProgram)
        {
            var buttons = new List<ComputationalButton>();
            foreach (var line in File.ReadAllLines(configurationFile).Where(l => l.Trim().Length > 0))
            {
                var fields = line.Split('|');
                if (fields.Length != 2)
                {
                    throw new FormatException("Malformed computational button in " + configurationFile + ": " + line);
                }

                buttons.Add(new ComputationalButton { Name = fields[0].Trim(), FilterName = fields[1].Trim() });
            }

            return buttons;
        }

        /// <summary>
        /// Writes the dynamic run to the feature's registry key.
        /// </summary>
        public void SaveComputationDynamicRun(string filterName, string kernelName, string vehicleBuildDate, bool mainProgram, ECMPropertyPageHelper feature)
        {
            using (var key = Registry.CurrentUser.CreateSubKey(feature.RegistryPath + @"\ComputationalRun"))
            {
                key.SetValue("Button", ConfigButtonToBeAdded.Name);
                key.SetValue("Filter", filterName);
                key.SetValue("Kernel", kernelName);
                key.SetValue("VehicleBuildDate", vehicleBuildDate);
            }
        }

        /// <summary>
        /// Has the kernel run the button's filter; true when it ran.
        /// </summary>
        public static bool RunComputation(ComputationalButton button, bool dynamicRun, int windowHandle, IECMServices kernel)
        {
            return ((SimulatedKernel)kernel).RunFilter(button.FilterName);
        }
    }
}

namespace InSite_Util_Common_S8STFM
{
    /// <summary>
    /// Reads INSITE's common values under HKEY_CURRENT_USER\Software\Torlalor\INSITE.
    /// </summary>
    public class ReadWriteCommonRegistrysUtil
    {
        internal const string CommonKey = @"HKEY_CURRENT_USER\Software\Torlalor\INSITE";

        public enum AvailableRegistry
        {
            VehicleBuildDate
        }

        public ReadWriteCommonRegistrysUtil(int toolId, string operation)
        {
        }

        public string ProcessNameForReadWrite { get; set; }

        public string ReadReg(AvailableRegistry registry)
        {
            return (string)Registry.GetValue(CommonKey, registry.ToString(), null) ?? string.Empty;
        }

        /// <summary>
        /// The comma-separated list stored under a key.
        /// </summary>
        public static List<string> ReadKeyFromClassicRegistry(string key)
        {
            var value = (string)Registry.GetValue(CommonKey, key, null) ?? string.Empty;
            return value.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();
        }
    }
}
