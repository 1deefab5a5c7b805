/*
 * Declares a serializable, version-attributed server fault whose constructors pass the message,
 * inner exception or serialization data straight to the base fault.
 */
using System;
using System.Runtime.Serialization;

using VirtualInfrastructure;

using Dorsalix.Fault;

namespace Dorsalix.Converter.Fault
{
    #region VI V2
    [Serializable]
    [VmodlVersion("xhm.version.version2")]
    public class ConverterError : XhmServerFault
    {
        protected internal ConverterError() { }

        public ConverterError (String message) : base (message) { }

        protected ConverterError (String message, Exception inner) : base (message, inner) { }

        /// <summary>
        /// Deserialization calls this constructor to rebuild an instance from its serialized data.
        /// </summary>
        protected ConverterError (SerializationInfo info, StreamingContext context) : base (info, context) { }
    }
    #endregion
}
