/*
 * One row of the recipient grid (instance, machine, addressee and honorific) for the export and
 * import of FormCustomerInfo. SaveXml writes a list of rows to an XML file and LoadXml reads such
 * a file back; only this class reads the format it writes.
 */
using System.Collections.Generic;
using System.Xml;

namespace ReportWizard
{
    /// <summary>
    /// 宛先情報
    /// </summary>
    internal class CustomerInfo
    {
        private const string ElementList = "CustomerInfoList";
        private const string ElementItem = "CustomerInfo";

        /// <summary>
        /// インスタンス名
        /// </summary>
        public string InstanceName { get; private set; }

        /// <summary>
        /// 監視元コンピューター名
        /// </summary>
        public string MachineName { get; private set; }

        /// <summary>
        /// 宛先
        /// </summary>
        public string CustomerName { get; set; }

        /// <summary>
        /// 敬称
        /// </summary>
        public string Honorific { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CustomerInfo(string instanceName, string machineName)
        {
            InstanceName = instanceName;
            MachineName = machineName;
            CustomerName = "";
            Honorific = "";
        }

        /// <summary>
        /// 宛先情報リストを XML ファイルに保存します。
        /// </summary>
        public static void SaveXml(List<CustomerInfo> list, string path)
        {
            XmlDocument document = new XmlDocument();
            document.AppendChild(document.CreateXmlDeclaration("1.0", "utf-8", null));
            XmlElement root = document.CreateElement(ElementList);
            document.AppendChild(root);
            foreach (CustomerInfo info in list)
            {
                XmlElement item = document.CreateElement(ElementItem);
                item.SetAttribute("InstanceName", info.InstanceName);
                item.SetAttribute("MachineName", info.MachineName);
                item.SetAttribute("CustomerName", info.CustomerName);
                item.SetAttribute("Honorific", info.Honorific);
                root.AppendChild(item);
            }
            document.Save(path);
        }

        /// <summary>
        /// XML ファイルから宛先情報リストを読み込みます。
        /// </summary>
        public static List<CustomerInfo> LoadXml(string path)
        {
            XmlDocument document = new XmlDocument();
            document.Load(path);
            if (document.DocumentElement == null || document.DocumentElement.Name != ElementList)
            {
                throw new XmlException(path);
            }
            List<CustomerInfo> list = new List<CustomerInfo>();
            foreach (XmlElement item in document.DocumentElement.GetElementsByTagName(ElementItem))
            {
                CustomerInfo info = new CustomerInfo(item.GetAttribute("InstanceName"), item.GetAttribute("MachineName"));
                info.CustomerName = item.GetAttribute("CustomerName");
                info.Honorific = item.GetAttribute("Honorific");
                list.Add(info);
            }
            return list;
        }
    }
}
