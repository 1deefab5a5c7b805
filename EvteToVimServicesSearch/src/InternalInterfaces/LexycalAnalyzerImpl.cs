using System;
using System.Collections.Generic;

namespace EvteTo.VimServices.Search.InternalInterfaces {

   /// <summary>
   /// Translates source text into a list of text tokens that can be used to construct related constraints.
   /// </summary>
   interface LexycalAnalyzer {
      /// <summary>
      /// Analyzes source text and converts it into a list of tokens that can be used to construct queries during downstream execution.
      /// </summary>
      /// <param name="sourceText">The source text to be analyzed.</param>
      /// <returns>The list of tokens resulting in the analysis of the source text.</returns>
      Token[] Analyze(string sourceText);
   }

   /// <summary>
   /// Defines the basic characterstics of a state machine state.
   /// </summary>
   interface State {
      event EventHandler<EventArgs> OnEnterState;

      event EventHandler<EventArgs> OnExitState;

      Token Token { get; }

      /// <summary>
      /// Receives the whole source text and the position to read from, not a single character, so a
      /// state can look at the symbols around it.
      /// </summary>
      void ReadSymbol(string text, int currentIndex);

      void Enter();

      void Exit();
   }

   /// <summary>
   /// A state machine that performs state transitions.
   /// </summary>
   interface StateMachine {
      /// <summary>
      /// A collection of states registered with the state machine.
      /// </summary>
      IDictionary<TokenType, State> States { get; }

      /// <summary>
      /// Transitions the state machine to the specified state.
      /// </summary>
      /// <param name="state">The state to be transitioned to.</param>
      void TransitionTo(State state);
   }

   interface Token {
      /// <summary>
      /// Enumerates the token type.
      /// </summary>
      TokenType TokenType { get; }

      /// <summary>
      /// Provides text that the token represents.
      /// </summary>
      string Text { get; }
   }

   /// <summary>
   /// Each value keys at most one state in StateMachine.States, because that dictionary holds one
   /// entry per token type.
   /// </summary>
   enum TokenType {
      Quoted = 0,
      Regular = 1,
   }
}
