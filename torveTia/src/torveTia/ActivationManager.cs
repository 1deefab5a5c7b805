using vi2 = VirtualInfrastructure;
using Log = VirtualInfrastructure.Utils.Logger;
using Threading = System.Threading;
using Generic = System.Collections.Generic;


namespace torveTia
{
   /// <summary>
   /// This class operates as a state machine and is controlled via the public
   /// methods: Open, Dispose, Active, Inactive.  When these calls are made the
   /// state machine will encounter an implicit transition, based on the state
   /// it's currently in, via InitiateTransition.  The actual execution of a
   /// state transition takes place in a thead, similar to a Timer, via the
   /// call TransistionTick.  To coordinate concurrency a lock is used for all
   /// state transition activities.
   /// </summary>
   class ActivationManager
   {
      // Time spent in the Sleeping state
      const int TIME_TO_SLEEP_SECs = 90;

      // Time spent in the sleping state before hibernating
      const int TIME_TO_HIBERNAT_SECs = 900;


      readonly ServiceDetailsImpl _service;
      /// <summary>
      /// Handlers are called in registration order on every visible state change and are cleared on
      /// Dispose.
      /// </summary>
      readonly Generic::List<ActivationChangedHandler> _handlers;

      Threading::Timer _transitionTimer;
      System.DateTime _lastTransitionUtc;
      /// <summary>
      /// SleepPending is internal only; observers see it as Active through State.
      /// </summary>
      ActivationState _state;


      public ActivationManager(ServiceDetailsImpl service)
      {
         _service = service;
         _handlers = new Generic::List<ActivationChangedHandler>();
         _state = ActivationState.Uninitialized;
      }


      /// <summary>
      /// Because the Activation manager is managing soap connections toward
      /// a target server there is a need to signal when those connections
      /// have been terminated and then restored.  Of course the context of
      /// this is the entire VI client.
      /// </summary>
      public event System.EventHandler Opened;


      public ActivationState State
      {
         get
         {
            // If a sleep transition is pending then return Active
            return _state == ActivationState.SleepPending ? 
               ActivationState.Active : _state;
         }
      }


      public bool Active
      {
         get { return State == ActivationState.Active; }
         set
         {
            if (value)
               Activate();
            else
               Deactivate();
         }
      }


      public void RegisterService(ActivationChangedHandler service)
      {
         _handlers.Add(service);
      }


      public void Open()
      {
         if (_state == ActivationState.Uninitialized)
         {
            // Callbacks are posted to the sync context, so TransitionTick runs on the same context
            // as the public calls rather than on a pool thread.
            _transitionTimer = new Threading::Timer(
               c => _service.SyncContext.Post(TransitionTick, null),
               null, Threading::Timeout.Infinite, Threading::Timeout.Infinite);
            // Starts in Sleep without notifying handlers, so from here a direct move to Hibernate
            // after 900 seconds is possible.
            _state = ActivationState.Sleep;

            // Since no new should be pending readonly the last transition time
            _lastTransitionUtc = System.DateTime.UtcNow;

            // Wake up in 15 minutes and check if we can hibernate
            ArmTimer(TimeToHibernate);
            // Raised only on the first Open; later calls while initialized do nothing.
            if (Opened != null)
               Opened(this, System.EventArgs.Empty);
         }
      }


      public void Dispose()
      {
         // Disposing before Open has no timer to release, so it only marks the state.
         if (_state == ActivationState.Uninitialized)
         {
            _state = ActivationState.Disposed;
         }
         else
         {
            if (_state != ActivationState.Disposed)
            {
               _transitionTimer.Dispose();
               _transitionTimer = null;
               // Handlers get the Disposed notification before the list is cleared, so they can
               // release their own timers.
               TransitionToState(ActivationState.Disposed);
               _handlers.Clear();
            }
         }
      }


      #region Transitions between primary states
      bool Operable
      {
         get
         {
            return _state != ActivationState.Uninitialized && 
                   _state != ActivationState.Disposed;
         }
      }


      void Activate()
      {
         // Disarming stops a pending sleep or hibernate tick that would otherwise demote the state
         // just activated.
         if (Operable && _state != ActivationState.Active)
         {
            DisarmTimer();
            TransitionToState(ActivationState.Active);
         }
      }


      void Deactivate()
      {
         if (Operable && _state == ActivationState.Active)
         {
            // The timer is armed before the state change so a deactivation always has a tick
            // scheduled to finish the move to Sleep.
            ArmTimer(TimeToSleep);
            TransitionToState(ActivationState.SleepPending);
         }
      }


      void TransitionToState(ActivationState activetionState)
      {
         // Record the time of every transition, even ones of the same state
         _lastTransitionUtc = System.DateTime.UtcNow;

         // Capture transition state, SleepPending is faked to be Active
         ActivationState oldState = State;
         _state = activetionState;
         ActivationState newState = State;

         // Handlers only see real changes; Active to SleepPending reports nothing because both
         // read as Active.
         if (oldState != newState)
         {
            foreach (ActivationChangedHandler ah in _handlers)
               ah(oldState, newState);
         }
      }
      #endregion

      #region Centeral timed transition code
      void TransitionTick(object unused /* state */)
      {
         System.TimeSpan required;
         System.TimeSpan extra;
         ActivationState next;

         switch (_state)
         {
            // After going to Sleep, the timer is rearmed for the full 900 seconds, so hibernation
            // follows 90 + 900 seconds after deactivation.
            case ActivationState.SleepPending:
               required = TimeToSleep;
               extra = TimeToHibernate;
               next = ActivationState.Sleep;
               break;

            case ActivationState.Sleep:
               required = TimeToHibernate;
               extra = System.TimeSpan.Zero;
               next = ActivationState.Hibernate;
               break;

            default:
               // pick up for Uninitialized, Active, Hybernate, and Disposed
               return;
         }

         System.DateTime now = System.DateTime.UtcNow;
         System.TimeSpan quiet = now - _lastTransitionUtc;

         // A negative span means the clock went backwards; the transition is taken rather than
         // waiting an unknown time.
         if (quiet.Ticks < 0 || quiet >= required)
         {
            if (extra != System.TimeSpan.Zero)
               ArmTimer(extra);
            TransitionToState(next);
         }
         else
         {
            // Wait again for some time
            System.TimeSpan redelay = required - quiet;
            ArmTimer(redelay);
         }
      }


      // Arm timer to wake up after "duePeriod" (System.TimeSpan)
      void ArmTimer(System.TimeSpan duePeriod)
      {
         // One-shot: period -1 means every wake-up is rearmed explicitly.
         _transitionTimer.Change((long)duePeriod.TotalMilliseconds, -1);
      }


      void DisarmTimer()
      {
         _transitionTimer.Change(
            System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
      }


      static System.TimeSpan TimeToSleep
      {
         get { return new System.TimeSpan(0, 0, TIME_TO_SLEEP_SECs); }
      }


      static System.TimeSpan TimeToHibernate
      {
         get { return new System.TimeSpan(0, 0, TIME_TO_HIBERNAT_SECs); }
      }

      #endregion
   }
}
