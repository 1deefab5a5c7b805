/*
 * Records the last time PropViewContainer created or reused a recycled PropView.
 */
using System;

namespace pellaZa
{
   internal class RecycleableViewInfo
   {
      private DateTime _lastAccessedTime;

      public DateTime LastAccessedTime
      {
         get { return _lastAccessedTime; }
         set { _lastAccessedTime = value; }
      }

      public RecycleableViewInfo()
      {
      }
   }
}
