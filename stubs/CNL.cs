// Stand-in for INSITE's common library (Torlalor.INSITE.CNL): errors, localization and the help viewer.
using System;
using System.Windows.Forms;

namespace Torlalor.INSITE.CNL.Errors
{
    public enum ErrorTypeConstants
    {
        ErrorTypeRuntime
    }

    public enum ErrorClassificationTypeConstants
    {
        ErrorClassificationTypeApplication
    }

    public enum FacilityTypeConstants
    {
        FacilityTypeFeature
    }

    /// <summary>
    /// An error a feature reports to INSITE.
    /// </summary>
    public class FeatureError
    {
        public FeatureError(string message, string details, Exception exception, ErrorTypeConstants errorType,
            ErrorClassificationTypeConstants classification, FacilityTypeConstants facility)
        {
            Message = message;
        }

        public string Message { get; }
    }

    /// <summary>
    /// The host's display of a feature's errors.
    /// </summary>
    public interface IErrorDisplay
    {
        void ShowError(FeatureError error);
    }
}

namespace Torlalor.INSITE.CNL.Localization
{
    public interface ILocalizedStringProvider
    {
    }

    /// <summary>
    /// The host's localization.
    /// </summary>
    public static class FeatureLocalization
    {
        public static ILocalizedStringProvider DefaultStringProvider { get; } = new StringProvider();

        private class StringProvider : ILocalizedStringProvider
        {
        }
    }
}

namespace Torlalor.INSITE.CNL.Help
{
    /// <summary>
    /// The host's help viewer; the stand-in names the topic in a message box.
    /// </summary>
    public static class HelpViewer
    {
        public static void ShowTopic(IWin32Window owner, string topic)
        {
            MessageBox.Show(owner, topic, "INSITE Help");
        }
    }
}
