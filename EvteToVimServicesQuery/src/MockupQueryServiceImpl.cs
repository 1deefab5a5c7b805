/*
 * Stands in for a QueryService by answering from embedded XML instead of a server. The constructor
 * loads constraints.xml and mockup-responses.xml from the executing assembly's manifest resources,
 * wrapping each constraint and resultset element. Query ignores its arguments and returns the
 * first loaded result set, so every call hands back the same object. The other members return
 * fixed values: ping succeeds, diagnostics and cookie are null, and event subscriptions are
 * discarded.
 */
using System;
using System.IO;
using System.Net;
using System.Xml;
using System.Reflection;
using System.Collections.Generic;

namespace EvteTo.VimServices.Query
{
   using VirtualInfrastructure;

   internal class MockupQueryServiceImpl : QueryService, IDisposable {
      
      static readonly string sRsrcNamespace = "QueryService.Impl.Data.";
      static readonly string sConstraintXmlName = "constraints.xml";
      static readonly string sResponseXmlName = "mockup-responses.xml";
      
      List<Constraint> mConstraintElements;
      List<ResultSet> mResponseElements;

      public MockupQueryServiceImpl() {         
         mConstraintElements = new List<Constraint>();
         mResponseElements = new List<ResultSet>();
         
         Init();
      }
      
      void Init() {
                  
         // Resource names are the namespace prefix plus the file name; GetManifestResourceStream
         // returns null for a name that is not embedded, and Load then throws.
         Assembly assem = Assembly.GetExecutingAssembly();
         Stream constraintStream = assem.GetManifestResourceStream(sRsrcNamespace + sConstraintXmlName);
         XmlDocument constraintDoc = new XmlDocument();
         constraintDoc.Load(constraintStream);
         XmlNodeList constraintNodeList = constraintDoc.DocumentElement.SelectNodes("./constraint");
         foreach(XmlElement constraintElement in constraintNodeList) {
            mConstraintElements.Add(new ConstraintImpl(constraintElement));
         }
         { 
            Stream responseStream = assem.GetManifestResourceStream(sRsrcNamespace + sResponseXmlName);
            constraintDoc = new XmlDocument();
            constraintDoc.Load(responseStream);
            XmlNodeList responseNodeList = constraintDoc.DocumentElement.SelectNodes("./resultset");
            foreach(XmlElement responseElement in responseNodeList) {
               mResponseElements.Add(new MockupResultSetImpl(responseElement));
            }
         }
      }

      public LoginSpec LoginSpec {
         get {
            return new LoginSpec();
         }
      }

      /// <summary>
      /// The first result set is shared, and its GetMatches removes the items it returns, so
      /// successive queries see fewer items. A responses file with no resultset makes the index
      /// throw ArgumentOutOfRangeException.
      /// </summary>
      public ResultSet Query(string query, int maxResult, LanguageId method) {
         return mResponseElements[0];
      } 

      public bool PingServer() {
         return true; 
      }

      public VirtualInfrastructure.Utils.Diagnostics Diagnostics {
         get { 
            return null;
         }
         set {
            
         }
      }

      public Cookie SessionCookie {
         get {
            return null;
         }
      }     

      public string ResourceByQueryString(string query) {
         return String.Empty;
      }

      #region IDisposable
       	
      public void Dispose() {
      }
      #endregion
      
      #region QueryService

      /// <summary>
      /// Handlers are neither stored nor invoked, so subscribers never receive events.
      /// </summary>
      public event VirtualInfrastructure.NotifyHandler<ServiceEventArgs> EventListeners {
         add{
         } 
         remove {
         }
      }

      #endregion      
   }

}
