/*
 * Loads an embedded XML resource named config once, when the class is first used, and queries it
 * with XPath. InternalRelationships returns the text of every constraintSpace setting key whose
 * type is relationship and whose value is internal, in document order.
 */
using System.Xml.XPath;

using VirtualInfrastructure.Utils;

namespace EvteTo.VimServices.Search
{
	internal class ConfigSettings {
		private const string METADATA_RES_NAMESPACE = "EvteTo.VimServices.Search.Impl";
		private static System.Xml.XmlDocument _doc
			= ResourceUtils.LoadXmlResource(METADATA_RES_NAMESPACE, "config");

		public static string[] InternalRelationships
		{
			get
			{
				string searchCond
				= "value='internal' and key/@type='relationship'";
				string retPath
				= string.Format("./constraintSpace/setting[{0}]/key", searchCond);
				return LookupNodesThatSatisfy(retPath);
			}
		}

		private static string[] LookupNodesThatSatisfy(string settingSpec)
		{
			System.Xml.XmlNodeList selNodes
				= _doc.DocumentElement.SelectNodes(settingSpec);
			// When nothing matches, the result is an empty array rather than null.
			string [] nodesText = new string [selNodes.Count];
			int idx = 0;
			foreach(System.Xml.XmlNode node in selNodes)
			{
				nodesText[idx++] = node.InnerText;
			}
			return nodesText;
		}
	}
}
