using System;
using Torlalor.INSITE.CNL.Errors;

namespace Torlalor.INSITE.DutyCycleMonitor_Ver_2
{
    public class ErrorOccurredEventArgs : EventArgs
    {     
        /// <summary>
        /// Gets the error.
        /// </summary>
        public FeatureError Error
        {
            get;
            private set;
        }

        /// <summary>
        /// ErrorOccurredEventArgs constructor.
        /// </summary>
        /// <param name="error">Error.</param>
        public ErrorOccurredEventArgs(FeatureError error)
        {
            Error = error;
        }
    }
}
