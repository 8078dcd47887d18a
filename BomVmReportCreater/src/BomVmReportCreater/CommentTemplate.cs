/*
 * Reads an XML settings file into two string maps keyed by each element's key attribute: Objection
 * elements under Objections fill ObjectionMap and Style elements under Styles fill StyleMap, each
 * value being the element's inner text. Only a top-level VMwareReportSetting element is searched,
 * and other elements at each level are passed over. The maps are never cleared, so entries from
 * several Load calls accumulate.
 */
using System.Collections.Generic;
using System.Xml;

namespace BomVmReportCreater
{
  class CommentTemplate
  {
    /**************************************************************************
     * プロパティ変数                                                         *
     **************************************************************************/
    #region プロパティ変数
    /// <summary>
    /// オブジェクション
    /// </summary>
    public Dictionary<string, string> ObjectionMap { get; private set; }

    /// <summary>
    /// スタイル
    /// </summary>
    public Dictionary<string, string> StyleMap { get; private set; }
    #endregion


    /**************************************************************************
     * コンストラクタ                                                         *
     **************************************************************************/
    #region コンストラクタ
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public CommentTemplate()
    {
      ObjectionMap = new Dictionary<string, string>();
      StyleMap = new Dictionary<string, string>();
    }
    #endregion


    /**************************************************************************
     * 処理AP                                                                 *
     **************************************************************************/
    #region 処理AP
    public void Load(string filepath)
    {
      XmlDocument xmldoc = new XmlDocument();
      xmldoc.Load(filepath);

      // Enumerating the document visits its top-level nodes, such as a declaration, comments and
      // the root element, hence the element and name check.
      foreach (var xmlEl in xmldoc)
      {
        XmlElement xmlElement = xmlEl as XmlElement;
        if ((xmlElement == null) || (xmlElement.Name != "VMwareReportSetting"))
          continue;

        foreach (XmlElement xmlElement2 in xmlElement)
        {
          // map and nodeName choose which dictionary this section fills and which child element
          // name the inner loop accepts.
          Dictionary<string, string> map = null;
          string nodeName = null;
          if (xmlElement2.Name == "Objections")
          {
            map = ObjectionMap;
            nodeName = "Objection";
          }
          else if (xmlElement2.Name == "Styles")
          {
            map = StyleMap;
            nodeName = "Style";
          }
          else
            continue;

          foreach (var xmlEl2 in xmlElement2.ChildNodes)
          {
            XmlElement xmlElement3 = xmlEl2 as XmlElement;
            if ((xmlElement3 == null) || (xmlElement3.Name != nodeName))
              continue;

            string key = xmlElement3.GetAttribute("key");
            string value = xmlElement3.InnerText;
            // Dictionary.Add throws ArgumentException on a repeated key, whether it is repeated
            // within one file or was already loaded by an earlier call.
            map.Add(key, value);
          }
        }
      }
    }
    #endregion
  }
}
