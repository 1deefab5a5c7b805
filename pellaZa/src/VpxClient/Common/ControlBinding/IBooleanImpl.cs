/*
 * Holds one boolean for a bound control. Setting State to a new value stores it and then raises
 * StateChanged, while setting the value it already has does nothing. Enabled always reads true.
 */
using System;

namespace VpxClient.Common.ControlBinding
{
   /// <summary>A switch that reports each change of its state.</summary>
   public class IBooleanImpl : IBoolean
   {
      private bool mState;

      public IBooleanImpl(bool state)
      {
         mState = state;
      }

      public event EventHandler StateChanged;
      public event EventHandler EnabledChanged;

      public bool State
      {
         get { return mState; }
         set
         {
            if (value == mState)
               return;
            mState = value;
            if (StateChanged != null)
               StateChanged(this, EventArgs.Empty);
         }
      }

      public bool Enabled { get { return true; } }
   }
}
