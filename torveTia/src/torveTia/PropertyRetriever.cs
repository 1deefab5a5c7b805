/*
 * Fetches chosen properties of one managed object through the property collector of the service
 * that object belongs to, either blocking or with a callback. Each static entry point builds a
 * private instance, gets the collector from GetPC and a one-object filter from GetFilterSpec, then
 * calls RetrieveContents. SetResult keeps only the property set of the first returned object
 * content. Callers then read values by property path through the indexer or Has, which scan that
 * set linearly and find nothing when no result was stored. A failure is kept in Error, except in
 * GetSync.
 */
using System;
using VirtualInfrastructure;
using Vmomi;
using Se = Vmomi.Core.PropertyCollector;
using Xhm = Dorsalix;

namespace torveTia
{
  ///<summary>
  /// Retrieves properties of a managed object through the property collector of its service.
  ///</summary>
  public class PropertyRetriever
  {
    readonly ManagedObject _mo;
    readonly Action<PropertyRetriever> _callBack;
    Exception _error;
    DynamicPropertyArray _result;

    #region Properties
    public Exception Error { get { return _error; } }
    public ManagedObject MO { get { return _mo; } }
    /// <summary>
    /// Returns null both when the path was not retrieved and when its value is null; Has tells
    /// these two cases apart.
    /// </summary>
    public object this[PropertyPath pp] {
      get {
        DynamicProperty prop = FindResult(pp);
        return prop != null ? prop.Val : null;
      }
    }
    #endregion

    public bool Has(PropertyPath pp) {
      return FindResult(pp) != null;
    }

    /// <summary>
    /// GetPC and GetFilterSpec run outside any try, so their exceptions reach the caller; only a
    /// throw from starting RetrieveContents is caught, which calls the handler at once with Error
    /// set.
    /// </summary>
    public static void GetAsync(Action<PropertyRetriever> handler, ManagedObject mo, params PropertyPath[] pp) {
      PropertyRetriever pr = new PropertyRetriever(handler, mo);
      pr.CallPCAsync(GetPC(mo), GetFilterSpec(mo, pp));
    }

    /// <summary>
    /// Collector exceptions propagate to the caller, and Error stays null.
    /// </summary>
    public static PropertyRetriever GetSync(ManagedObject mo, params PropertyPath[] pp) {
      PropertyRetriever pr = new PropertyRetriever(null, mo);
      pr.CallPCSync(GetPC(mo), GetFilterSpec(mo, pp), false);
      return pr;
    }

    /// <summary>
    /// Any collector exception is stored in Error and the result stays empty, so the indexer then
    /// returns null and Has returns false.
    /// </summary>
    public static PropertyRetriever GetSyncNoThrow(ManagedObject mo, params PropertyPath[] pp) {
      PropertyRetriever pr = new PropertyRetriever(null, mo);
      pr.CallPCSync(GetPC(mo), GetFilterSpec(mo, pp), true);
      return pr;
    }

    #region Constructors and Helpers
    private PropertyRetriever(Action<PropertyRetriever> handler, ManagedObject mo) {
      _callBack = handler;
      _mo = mo;
    }

    void CallPCAsync(Vmomi.Core.PropertyCollector pc, Se.FilterSpecArray filter) {
      try {
        pc.RetrieveContents(filter, RetrieveAsyncComplete);
      } catch (Exception x) {
        _error = x;
        _callBack(this);
      }
    }

    /// <summary>
    /// Sets either Error or the result, never both, before handing the retriever to the callback.
    /// </summary>
    void RetrieveAsyncComplete(MethodInvocation mi) {
      if (mi.Error != null) {
        _error = mi.Error;
      } else {
        SetResult((Se.ObjectContentArray)mi.ReturnValue);
      }
      _callBack(this);
    }
    
    void CallPCSync(Vmomi.Core.PropertyCollector pc, Se.FilterSpecArray filter, bool catchXcpt) {
      if (catchXcpt) {
        try {
          SetResult(pc.RetrieveContents(filter));
        } catch (Exception x) {
          _error = x;
        }
      } else {
        SetResult(pc.RetrieveContents(filter));
      }
    }

    /// <summary>
    /// The filter names a single object, so only the first content is read; an empty array leaves
    /// _result null.
    /// </summary>
    void SetResult(Se.ObjectContentArray oca) {
      if ((oca.Count != 0)) {
        _result = oca[0].PropSet;
      }
    }

    DynamicProperty FindResult(PropertyPath pp) {
      if (_result != null) {
        for (int i = 0; i < _result.Count; i++) {
          if (_result[i].Name == pp) {
            return _result[i];
          }
        }
      }
      return null;
    }
    #endregion

    #region Static Helpers
    static Vmomi.Core.PropertyCollector GetPC(ManagedObject mo) { 
      ServiceDetails xhmService = XHMService.FromEntity(mo);
      Vmomi.Core.PropertyCollector pc = xhmService.ExtensionSC.PropertyCollector;
      return pc;
    }

    /// <summary>
    /// Skip = false keeps the object itself in the result, and All = false limits retrieval to the
    /// listed paths.
    /// </summary>
    static Se.FilterSpecArray GetFilterSpec(ManagedObject mo, params PropertyPath[] pp) {
      #region ObjectSpec
      Se.ObjectSpec oSpec = Se.ObjectSpec.NewInstance();
        oSpec.Obj = mo;
        oSpec.Skip = false;
        #endregion
      
      #region PropertySpec
      Se.PropertySpec pSpec = VirtualInfrastructure.Utils.PropertyCollectorOps.ToPropertySpec(pp);
      pSpec.All = false;
      #endregion
     
      #region FilterSpec
      Se.FilterSpec fSpec = Se.FilterSpec.NewInstance();
        fSpec.ObjectSet.Append(oSpec);
        fSpec.PropSet.Append(pSpec);
        #endregion
      
      Se.FilterSpecArray fsArray = new Se.FilterSpecArray();
      fsArray.Append(fSpec);
      return fsArray;
      
    }
    #endregion
  }
}
