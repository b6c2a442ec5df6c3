/*
 * Internal reporting node tag constants; each value equals its member name through nameof, so
 * renaming a member also changes the string it stands for.
 */
namespace Lordetro.Em2s.Application.Reporting
{
    internal static class ReportingNodeTags
    {
        public const string ListReports = nameof(ListReports);
        public const string GenerateReports = nameof(GenerateReports);
        public const string EditReports = nameof(EditReports);
        public const string GenerateDynamicReports = nameof(GenerateDynamicReports);
        public const string EditDynamicReports = nameof(EditDynamicReports);
    }
}
