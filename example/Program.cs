// The host's part of INSITE, which can't be had: loads the stand-in kernel, makes the host's calls and shows the page.
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Torlalor.INSITE.CNL.Errors;
using Torlalor.INSITE.DutyCycleMonitor_Ver_2;
using Torlalor.INSITE.Kernel.ECMServicesAPI;

namespace DutyCycleMonitorHost
{
    public static class Program
    {
        private const string RegistryPath = @"Software\Torlalor\INSITE\DutyCycleMonitor_Ver_2";
        private const string ConnectionId = "ECM1";
        private const int ModuleId = 0;

        /// <summary>
        /// DutyCycleMonitorHost.exe DATAFILE [--text]
        /// </summary>
        [STAThread]
        public static void Main(string[] args)
        {
            var kernel = new SimulatedKernel(args[0]);
            var statusLine = new StatusLine { Dock = DockStyle.Bottom, Height = 24 };
            var view = LoadPage(kernel, statusLine);
            if (args.Contains("--text"))
            {
                Console.Write(view.PopulateDataForTextPrint(kernel, ConnectionId, ModuleId));
                return;
            }

            var window = new Form { Text = "INSITE - " + kernel.KernelName, ClientSize = new Size(view.Width, view.Height + 24) };
            window.Controls.Add(view);
            window.Controls.Add(statusLine);
            window.FormClosed += (sender, e) => view.Unload();
            Application.Run(window);
        }

        /// <summary>
        /// Makes INSITE's calls, in its order, that load the page on the kernel.
        /// </summary>
        public static DutyCycleMonitor_Ver_2View LoadPage(SimulatedKernel kernel, IErrorDisplay errorDisplay)
        {
            var model = new DutyCycleMonitor_Ver_2Model();
            kernel.LoadFeature(model, RegistryPath);
            var view = new DutyCycleMonitor_Ver_2View { Dock = DockStyle.Fill };
            view.Init(RegistryPath, errorDisplay, kernel);
            view.SetFeatureModel(model);
            view.setKernel(kernel, ConnectionId, ModuleId);
            view.LoadUIPage();
            return view;
        }

        /// <summary>
        /// The window's status line: shows the page's errors.
        /// </summary>
        private class StatusLine : Label, IErrorDisplay
        {
            public void ShowError(FeatureError error)
            {
                Text = error.Message;
                Console.Error.WriteLine(error.Message);
            }
        }
    }
}
