/*
 * Carries printer, paper, font, margin and report-text options as plain settable properties with
 * no defaults, validation or logic of its own; every value stays null or zero until a caller
 * assigns it.
 */
namespace DutyCycleMonitor.Printing
{
    /// <summary>
    /// Class for settting up custom printing from C1FlexGrid
    /// </summary>
    internal class PrintSettings
    {
        public int PrintFontSize { get; set; }

        public string PrinterName { get; set; }

        public string DocumentName { get; set; }

        public string ReportTitle { get; set; }

        public string ReportHeader { get; set; }

        public string ReportFooter { get; set; }

        public string FontName { get; set; }

        public int PaperSize { get; set; }

        public int PaperSource { get; set; }

        public int Orientation { get; set; }

        /// <summary>
        /// Independent of FontName and PrintFontSize; nothing here builds this font from them or
        /// keeps the three in step.
        /// </summary>
        public global::System.Drawing.Font PrintFont { get; set; }

        public global::System.Drawing.Printing.Margins PrintMargins { get; set; }
    }
}
