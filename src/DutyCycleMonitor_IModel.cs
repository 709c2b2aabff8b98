/*
 * Declares the COM-visible contract for the duty cycle monitor model. Implementations raise error
 * events, read raw values, display info and axis lists by parameter id, run an operation that
 * returns a response code, and report the active bar index and connection type.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using Torlalor.INSITE.CNL.SpecialFeatures;
using Torlalor.INSITE.DutyCycleMonitor_Ver_2;


namespace Torlalor.INSITE.DutyCycleMonitor_Ver_2
{

    /// <summary>
    /// The fixed Guid gives COM clients a stable interface identifier, so changing it breaks
    /// already-registered clients.
    /// </summary>
    [ComVisible(true)]
    [Guid("636A59BA-31B8-45d0-838E-C6ABBFBC3ED3")]

    public interface IDutyCycleMonitor_Ver_2Model
    {

              event EventHandler<ErrorOccurredEventArgs> ErrorOccurred;

              event EventHandler<RunOperationEventArgs> ErrorOccurredInOperation;

              int ReadActiveBarIndex();

              /// <summary>
              /// Because responseCode is an out parameter, every implementation must assign it
              /// before returning.
              /// </summary>
              void ExecuteOperation(out int responseCode);

              bool IsSimulatorConnection();

              ParameterDisplayInfo GetParameterDisplayInfo(string parameterId);

              string GetParameterRawValue(string parameterId);

              List<string> Read_DCM_Axis(string parameterId);

              void setKernel(string registryPath, object kernel, string bstrConnetionId, int ModuleID);

              ECMSERVICESAPILib.ConnectionTypesEnum ConnectionType();

   }
}
