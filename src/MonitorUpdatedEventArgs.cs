/*
 * Defines the payloads for the monitor's events and display queries: a parameter id paired with
 * its string value, a wrapper around an operation error, and a read-only struct holding a
 * parameter's display name, units and value.
 */
using System;
using Torlalor.INSITE.CNL.Errors;
using Torlalor.INSITE.CNL.SpecialFeatures;

namespace Torlalor.INSITE.DutyCycleMonitor_Ver_2
{
    /// <summary>
    /// Both properties are set only in the constructor, so handlers receive a fixed id and value
    /// pair.
    /// </summary>
    public class MonitorUpdatedEventArgs : EventArgs
    {
        public string Value
        {
            get;
            private set;
        }
        public string ParameterId
        {
            get;
            private set;
        }

        /// <summary>
        /// MonitorUpdatedEventArgs constructor.
        /// </summary>
        /// <param name="parameterId">Parameter id.</param>
        /// <param name="value">Value.</param>
        public MonitorUpdatedEventArgs(string parameterId, string value)
            : base()
        {
            ParameterId = parameterId;
            Value = value;
        }
    }

    /// <summary>
    /// This is the payload type of the model interface's ErrorOccurredInOperation event.
    /// </summary>
    public class RunOperationEventArgs : EventArgs
    {
        public RunOperationEventError Error
        {
            get;
            private set;
        }

        public RunOperationEventArgs(RunOperationEventError error)
        {
            Error = error;
        }
    }

    /// <summary>
    /// A default ParameterDisplayInfo, built without this constructor, leaves all three strings
    /// null.
    /// </summary>
    public struct ParameterDisplayInfo
    {
        public ParameterDisplayInfo(string displayName, string displayUnits, string displayValue)
        {
            this.DisplayName = displayName;
            this.DisplayUnits = displayUnits;
            this.DisplayValue = displayValue;
        }

        public string DisplayName { get; }
        public string DisplayUnits { get; }
        public string DisplayValue { get; }
    }
}
