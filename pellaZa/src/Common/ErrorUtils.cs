/*
 * Replaces selected converter fault exceptions with new exceptions of the same type whose message
 * comes from the service's localized message catalog. FixXHMErrors offers the exception to each
 * entry of a fixed table in order. The first entry that matches the exception's type loads its
 * catalog message, substitutes a placeholder with a value read from the original fault when the
 * entry has one, and builds the new exception from that text. Exceptions that no entry matches are
 * returned unchanged.
 */
using System;

namespace pellaZa.Common
{
    internal class ErrorUtils
    {
        #region FixXHMErrors

        public static Exception FixXHMErrors(Exception e, VmomiSupport.Service svc)
        {
            // The first match wins, and matching also accepts derived types, so a more specific
            // fault must be listed before any of its base types.
            foreach (ErrorEntry entry in TranslatedErrors)
            {
                Exception hax = entry.Trasnlate(e, svc);
                if (hax != null)
                    return hax;
            }
            return e;
        }

        /// <summary>
        /// Entries with a placeholder and an extractor insert the fault's own detail into the
        /// message; the two-argument entries use the catalog text as it stands.
        /// </summary>
        private static readonly ErrorEntry[] TranslatedErrors = new ErrorEntry[]
         {
            new TypedErrorEntry<Dorsalix.Converter.Fault.UnsupportedConverterVersion>(
               "com.evteto.xhm.converter.fault.UnsupportedConverterVersion.summary",
               "[data.currentVersion]",
               e => e.CurrentVersion,
               d => new Dorsalix.Converter.Fault.UnsupportedConverterVersion(d)),
            new TypedErrorEntry<Dorsalix.Converter.Fault.ConversionInProgress>(
               "com.evteto.xhm.converter.fault.ConversionInProgress.summary",
               d => new Dorsalix.Converter.Fault.ConversionInProgress(d)),
            new TypedErrorEntry<Dorsalix.Converter.Fault.ConverterServerError>(
               "com.evteto.xhm.converter.fault.ConverterServerError.summary",
               "[data.causeMessage]",
               e => e.CauseMessage,
               d => new Dorsalix.Converter.Fault.ConverterServerError(d)),
            new TypedErrorEntry<Dorsalix.Converter.Fault.ConverterConnectionError>(
               "com.evteto.xhm.converter.fault.ConverterConnectionError.summary",
               "[data.connectionErrorMessage]",
               e => e.ConnectionErrorMessage,
               d => new Dorsalix.Converter.Fault.ConverterConnectionError(d)),
            new TypedErrorEntry<Dorsalix.Converter.Fault.ConverterError>(
               "com.evteto.xhm.converter.fault.ConverterError.summary",
               d => new Dorsalix.Converter.Fault.ConverterError(d)),
         };

        // Classes for translating errors 

        private abstract class ErrorEntry
        {
            public readonly string MsgKey;
            public readonly string MsgRep;
            protected abstract bool IsHandled(Exception e);
            protected abstract string GetDataMessage(Exception e);
            protected abstract Exception Create(string message);
            public ErrorEntry(string msgKey, string msgRep)
            {
               MsgKey = msgKey;
               MsgRep = msgRep;
            }
            public Exception Trasnlate(Exception e, VmomiSupport.Service svc)
            {
               if (IsHandled(e))
               {
                  string hax = svc.CatalogManager.LocalizedMessageFor(MsgKey, null);
                  // This check keeps GetDataMessage from being called on entries built without an
                  // extractor.
                  if (MsgRep != null)
                  {
                     // For example, catalog text "Server error: [data.causeMessage]" and a
                     // CauseMessage of "disk full" give "Server error: disk full".
                     hax = hax.Replace(MsgRep, GetDataMessage(e));
                  }
                  return Create(hax);
               }
               // Null tells FixXHMErrors to try the next entry.
               return null;
            }
        }

        private delegate string ErrorToMessage<T>(T e);

        private delegate T MessageToError<T>(string message);

        private class TypedErrorEntry<T> : ErrorEntry where T : Exception
        {
            private readonly ErrorToMessage<T> _getData;
            private readonly MessageToError<T> _creator;

            public TypedErrorEntry(string msgKey, string msgRep, ErrorToMessage<T> extractor, MessageToError<T> creator)
               : base(msgKey, msgRep)
            {
               _getData = extractor;
               _creator = creator;
            }

            /// <summary>
            /// Passes a null placeholder and a null extractor, which the MsgRep check in Trasnlate
            /// relies on.
            /// </summary>
            public TypedErrorEntry(string msgKey, MessageToError<T> creator)
               : this(msgKey, null, null, creator)
            {
            }

            protected override bool IsHandled(Exception e)
            {
               // IsAssignableFrom makes the entry match T and any exception type derived from it.
               return typeof(T).IsAssignableFrom(e.GetType());
            }

            protected override string GetDataMessage(Exception e)
            {
               return _getData((T) e);
            }

            protected override Exception Create(string message)
            {
               return _creator(message);
            }
        }
        #endregion // FixXHMErrors
    }
}
