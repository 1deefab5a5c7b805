/*
 * Static creation points for the query service and the constraint source. Both constraint source
 * overloads return a new ConstraintSource_EmbeddedResourceImpl that reads embedded metadata, and
 * each call builds a fresh instance.
 */
namespace EvteTo.VimServices.Query {
   using VirtualInfrastructure;
   
public class Factory
{
   public static QueryService NewQueryService(string url) {
       QueryService rt = null;
       rt = new QueryServiceImpl(url);
       return rt;
   } 
   
   public static ConstraintSource NewConstraintSource(string filename) {
       ConstraintSource constraintSource = null;
       constraintSource = new ConstraintSource_EmbeddedResourceImpl();
       return constraintSource;
   }
   
   public static ConstraintSource NewConstraintSource() {
	 return NewConstraintSource(null);
   }
    
}   
 
}
