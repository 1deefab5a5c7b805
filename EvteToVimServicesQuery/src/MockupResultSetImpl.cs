/*
 * Result set backed by one resultset XML element, serving its item children as matches in pages.
 * The items are wrapped once at construction. GetMatches hands out pages from the front and
 * removes them, so the set is used up as it is read.
 */
using System;
using System.Xml;
using System.Collections.Generic;

namespace EvteTo.VimServices.Query
{
	/// <summary>
	/// Result set answered by the mockup query service.
	/// </summary>
	internal class MockupResultSetImpl : ResultSet {
		
		XmlElement m_resultSet;
		List<Match> m_itemList;
		
		internal MockupResultSetImpl(XmlElement resultSet) {
			m_resultSet = resultSet;
			m_itemList = extractItemList(resultSet);
		}
		
		List<Match> extractItemList(XmlElement resultSet) {
					
			const string ITEM_TAG = "./item";
			XmlNodeList itemNodeList = resultSet.SelectNodes(ITEM_TAG);
			if(itemNodeList == null) {
				return null;
			}
			List<Match> rt = new List<Match>(itemNodeList.Count);
			foreach (XmlElement itemElement in itemNodeList)
			{
				rt.Add(new MatchImpl(itemElement));
			}
			return rt;	
		}

		/// <summary>
		/// Reads totalResults in any namespace by local name; returns -1 when absent, and a
		/// non-numeric value makes Int32.Parse throw FormatException.
		/// </summary>
		int TotalResults {
			get {
				const string TTL_RES_TAG = "./*[local-name()='totalResults']";
				XmlElement node = (XmlElement) m_resultSet.SelectSingleNode(TTL_RES_TAG);
				if(node == null) {
					return -1;
				}
				return Int32.Parse(node.InnerText);
			}
		}

			/// <summary>
			/// Takes up to max items from the front. With 5 items, GetMatches(2) returns two and
			/// leaves three, GetMatches(10) then returns three, and a further call returns null. A
			/// negative max throws from the List constructor.
			/// </summary>
			public MatchedResults GetMatches(int max) {
				List<Match> matchList = new List<Match>(max);
				int i; 
				for(i = 0;(i < max) && (i < m_itemList.Count); ++i) {
					matchList.Add(m_itemList[i]);
				}
				if(i > 0) {
					m_itemList.RemoveRange(0, i);
					return new MatchedResultsImpl(matchList, null);
				}
				return null; 
			
		}
	}
}
