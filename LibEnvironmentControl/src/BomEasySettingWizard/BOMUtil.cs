using System.IO;

namespace BomEasySettingWizard
{
    /// <summary>
    /// Where the pages find their default settings: application.smtp.xml and application.snmp.xml
    /// (config XML as BomXml writes it) beside the assembly. A missing file means no defaults.
    /// </summary>
    internal class BOMUtil
    {
        private static readonly BOMUtil _instance = new BOMUtil();

        public static BOMUtil Instance
        {
            get { return _instance; }
        }

        private readonly string _folder = Path.GetDirectoryName(typeof(BOMUtil).Assembly.Location);

        public string SMTPFile
        {
            get { return Path.Combine(_folder, "application.smtp.xml"); }
        }

        public string SNMPFile
        {
            get { return Path.Combine(_folder, "application.snmp.xml"); }
        }
    }
}
