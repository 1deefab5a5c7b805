/*
 * Defines four converter fault classes that extend ConverterError with extra detail, plus typed
 * list wrappers for those faults and for AgentNotFound, AgentRebootPending and
 * ConversionInProgress. Each fault keeps its detail in protected fields behind get/set properties.
 * String fields start as empty strings, while the fields behind members marked Optional start as
 * null. Each Array class sits on ArrayObject, casts elements to its element type when read, and
 * hands Append, Insert and Remove to the base class. It also accepts a plain array of its element
 * type through an implicit conversion.
 */
using System;
using VirtualInfrastructure;

namespace Dorsalix.Converter.Fault
{
   /// <summary>
   /// Typed list of ConverterError values over ArrayObject. The parameter types below fix the
   /// element type on write, and the cast in the indexer fixes it on read.
   /// </summary>
   [Serializable]
   public class ConverterErrorArray : ArrayObject
   {
      /// <summary>
      /// Leaves all setup to the parameterless ArrayObject constructor; the next two pass a
      /// starting capacity or an existing array straight through.
      /// </summary>
      public ConverterErrorArray()
      {
      }

      public ConverterErrorArray(int capacity) : base(capacity)
      {
      }

      public ConverterErrorArray(ConverterError[] c) : base(c)
      {
      }

      /// <summary>
      /// Lets a ConverterError[] be assigned or passed wherever a ConverterErrorArray is expected.
      /// For example, a method taking ConverterErrorArray can be called with new ConverterError[] {
      /// e1, e2 } and receives a new wrapper built from that array.
      /// </summary>
      public static implicit operator ConverterErrorArray(ConverterError[] rhs)
      {
         return new ConverterErrorArray(rhs);
      }

      /// <summary>
      /// Reads through GetElement and casts. An element of another type stored through the base
      /// class would make the cast throw InvalidCastException, while a null element comes back as
      /// null.
      /// </summary>
      public ConverterError this[int index] => (ConverterError) GetElement(index);

      /// <summary>
      /// Calls base.Append explicitly because an unqualified Append(item) would bind to this same
      /// typed overload and recurse without end. Insert and Remove below use base the same way.
      /// </summary>
      public void Append(ConverterError item)
      {
         base.Append(item);
      }

      public void Insert(int index, ConverterError val)
      {
         base.Insert(index, val);
      }

      public void Remove(ConverterError item)
      {
         base.Remove(item);
      }
   }

   /// <summary>
   /// Fault carrying a cause message and, optionally, a MethodFault as its cause.
   /// </summary>
   [Serializable]
   [VmodlVersion("xhm.version.version2")]
   public class ConverterServerError : ConverterError
   {
      /// <summary>
      /// Starts as an empty string, so CauseMessage reads as "" rather than null until a value is
      /// set.
      /// </summary>
      protected string mCauseMessage = "";
      /// <summary>
      /// Reachable only from within this assembly and from subclasses, unlike the public message
      /// constructor below.
      /// </summary>
      protected internal ConverterServerError()
      {
      }

      public ConverterServerError(string message) : base(message)
      {
      }

      /// <summary>
      /// Takes an inner exception. It is protected, so code outside the class hierarchy creates
      /// this fault through the message constructor.
      /// </summary>
      protected ConverterServerError(string message, Exception inner) : base(message, inner)
      {
      }

      /// <summary>
      /// Deserialization constructor for this [Serializable] type; it passes info and context
      /// unchanged to ConverterError.
      /// </summary>
      protected ConverterServerError(
         System.Runtime.Serialization.SerializationInfo info,
         System.Runtime.Serialization.StreamingContext context) : base(info, context)
      {
      }

      /// <summary>
      /// The FilteredAs argument is the property name with its first letter lowered, the pattern
      /// every property in this file follows.
      /// </summary>
      [FilteredAs("causeMessage")]
      public string CauseMessage
      {
         get => mCauseMessage;
         set => mCauseMessage = value;
      }

      /// <summary>
      /// Has no initializer, so Cause is null until set, and the property carries the Optional
      /// attribute.
      /// </summary>
      protected MethodFault mCause;
      [FilteredAs("cause")]
      [Optional]
      public MethodFault Cause
      {
         get => mCause;
         set => mCause = value;
      }
   }

   /// <summary>
   /// Same typed wrapper pattern as ConverterErrorArray, for ConverterServerError elements.
   /// </summary>
   [Serializable]
   public class ConverterServerErrorArray : ArrayObject
   {
      public ConverterServerErrorArray()
      {
      }

      public ConverterServerErrorArray(int capacity) : base(capacity)
      {
      }

      public ConverterServerErrorArray(ConverterServerError[] c) : base(c)
      {
      }

      public static implicit operator ConverterServerErrorArray(ConverterServerError[] rhs)
      {
         return new ConverterServerErrorArray(rhs);
      }

      public ConverterServerError this[int index] => (ConverterServerError) GetElement(index);

      public void Append(ConverterServerError item)
      {
         base.Append(item);
      }

      public void Insert(int index, ConverterServerError val)
      {
         base.Insert(index, val);
      }

      public void Remove(ConverterServerError item)
      {
         base.Remove(item);
      }
   }

   /// <summary>
   /// Fault holding two version strings, the current one and the supported one.
   /// </summary>
   [Serializable]
   [VmodlVersion("xhm.version.version2")]
   public class UnsupportedConverterVersion : ConverterError
   {
      /// <summary>
      /// Both version strings start empty, so a fault created from a message alone reports "" for
      /// each rather than null.
      /// </summary>
      protected string mCurrentVersion = "";
      protected string mSupportedVersion = "";
      protected internal UnsupportedConverterVersion()
      {
      }

      public UnsupportedConverterVersion(string message) : base(message)
      {
      }

      protected UnsupportedConverterVersion(string message, Exception inner) : base(message,
         inner)
      {
      }

      protected UnsupportedConverterVersion(
         System.Runtime.Serialization.SerializationInfo info,
         System.Runtime.Serialization.StreamingContext context) : base(info, context)
      {
      }

      /// <summary>
      /// The setter stores the value as given, including null, and replaces the empty default.
      /// </summary>
      [FilteredAs("currentVersion")]
      public string CurrentVersion
      {
         get => mCurrentVersion;
         set => mCurrentVersion = value;
      }

      [FilteredAs("supportedVersion")]
      public string SupportedVersion
      {
         get => mSupportedVersion;
         set => mSupportedVersion = value;
      }
   }

   /// <summary>
   /// Typed wrapper for UnsupportedConverterVersion elements, built the same way as the other Array
   /// classes here.
   /// </summary>
   [Serializable]
   public class UnsupportedConverterVersionArray : ArrayObject
   {
      public UnsupportedConverterVersionArray()
      {
      }

      public UnsupportedConverterVersionArray(int capacity) : base(capacity)
      {
      }

      public UnsupportedConverterVersionArray(UnsupportedConverterVersion[] c) : base(c)
      {
      }

      /// <summary>
      /// Example: UnsupportedConverterVersionArray list = new UnsupportedConverterVersion[0];
      /// compiles through this operator and yields a wrapper over a zero-length array.
      /// </summary>
      public static implicit operator UnsupportedConverterVersionArray(
         UnsupportedConverterVersion[] rhs)
      {
         return new UnsupportedConverterVersionArray(rhs);
      }

      public UnsupportedConverterVersion this[int index] =>
         (UnsupportedConverterVersion) GetElement(index);

      public void Append(UnsupportedConverterVersion item)
      {
         base.Append(item);
      }

      public void Insert(int index, UnsupportedConverterVersion val)
      {
         base.Insert(index, val);
      }

      public void Remove(UnsupportedConverterVersion item)
      {
         base.Remove(item);
      }
   }

   /// <summary>
   /// Typed wrapper for AgentNotFound elements, following the same pattern.
   /// </summary>
   [Serializable]
   public class AgentNotFoundArray : ArrayObject
   {
      public AgentNotFoundArray()
      {
      }

      public AgentNotFoundArray(int capacity) : base(capacity)
      {
      }

      public AgentNotFoundArray(AgentNotFound[] c) : base(c)
      {
      }

      public static implicit operator AgentNotFoundArray(AgentNotFound[] rhs)
      {
         return new AgentNotFoundArray(rhs);
      }

      public AgentNotFound this[int index] => (AgentNotFound) GetElement(index);

      public void Append(AgentNotFound item)
      {
         base.Append(item);
      }

      public void Insert(int index, AgentNotFound val)
      {
         base.Insert(index, val);
      }

      public void Remove(AgentNotFound item)
      {
         base.Remove(item);
      }
   }

   /// <summary>
   /// Typed wrapper for AgentRebootPending elements, with the same casting indexer and
   /// base-forwarding methods.
   /// </summary>
   [Serializable]
   public class AgentRebootPendingArray : ArrayObject
   {
      public AgentRebootPendingArray()
      {
      }

      public AgentRebootPendingArray(int capacity) : base(capacity)
      {
      }

      public AgentRebootPendingArray(AgentRebootPending[] c) : base(c)
      {
      }

      public static implicit operator AgentRebootPendingArray(AgentRebootPending[] rhs)
      {
         return new AgentRebootPendingArray(rhs);
      }

      public AgentRebootPending this[int index] => (AgentRebootPending) GetElement(index);

      public void Append(AgentRebootPending item)
      {
         base.Append(item);
      }

      public void Insert(int index, AgentRebootPending val)
      {
         base.Insert(index, val);
      }

      public void Remove(AgentRebootPending item)
      {
         base.Remove(item);
      }
   }

   /// <summary>
   /// Typed wrapper for ConversionInProgress elements.
   /// </summary>
   [Serializable]
   public class ConversionInProgressArray : ArrayObject
   {
      public ConversionInProgressArray()
      {
      }

      public ConversionInProgressArray(int capacity) : base(capacity)
      {
      }

      public ConversionInProgressArray(ConversionInProgress[] c) : base(c)
      {
      }

      public static implicit operator ConversionInProgressArray(ConversionInProgress[] rhs)
      {
         return new ConversionInProgressArray(rhs);
      }

      /// <summary>
      /// This indexer has no setter, so in this class elements change through Append, Insert and
      /// Remove.
      /// </summary>
      public ConversionInProgress this[int index] => (ConversionInProgress) GetElement(index);

      public void Append(ConversionInProgress item)
      {
         base.Append(item);
      }

      public void Insert(int index, ConversionInProgress val)
      {
         base.Insert(index, val);
      }

      public void Remove(ConversionInProgress item)
      {
         base.Remove(item);
      }
   }

   /// <summary>
   /// Fault about SSL verification of a conversion source. It carries the host name and a
   /// thumbprint string as plain strings, plus two optional details.
   /// </summary>
   [Serializable]
   [VmodlVersion("xhm.version.version2")]
   public class ConversionSourceSSLVerification : ConverterError
   {
      protected string mHostname = "";
      protected string mSslThumbprint = "";
      /// <summary>
      /// Nullable, so three states exist: null when not reported, and true or false otherwise.
      /// </summary>
      protected bool? mSelfSigned;
      /// <summary>
      /// Null until set. As an SSLCertificateDataArray, it can hold several certificate entries.
      /// </summary>
      protected SSLCertificateDataArray mSslCertificate;
      protected internal ConversionSourceSSLVerification()
      {
      }

      public ConversionSourceSSLVerification(string message) : base(message)
      {
      }

      protected ConversionSourceSSLVerification(string message, Exception inner) : base(message,
         inner)
      {
      }

      protected ConversionSourceSSLVerification(
         System.Runtime.Serialization.SerializationInfo info,
         System.Runtime.Serialization.StreamingContext context) : base(info, context)
      {
      }

      [FilteredAs("hostname")]
      public string Hostname
      {
         get => mHostname;
         set => mHostname = value;
      }

      [FilteredAs("sslThumbprint")]
      public string SslThumbprint
      {
         get => mSslThumbprint;
         set => mSslThumbprint = value;
      }

      /// <summary>
      /// Reading .Value while this is null throws InvalidOperationException, so test HasValue
      /// first.
      /// </summary>
      [Optional]
      [FilteredAs("selfSigned")]
      public bool? SelfSigned
      {
         get => mSelfSigned;
         set => mSelfSigned = value;
      }

      [FilteredAs("sslCertificate")]
      [Optional]
      public SSLCertificateDataArray SslCertificate
      {
         get => mSslCertificate;
         set => mSslCertificate = value;
      }
   }

   /// <summary>
   /// Typed wrapper for ConversionSourceSSLVerification elements.
   /// </summary>
   [Serializable]
   public class ConversionSourceSSLVerificationArray : ArrayObject
   {
      public ConversionSourceSSLVerificationArray()
      {
      }

      public ConversionSourceSSLVerificationArray(int capacity) : base(capacity)
      {
      }

      public ConversionSourceSSLVerificationArray(ConversionSourceSSLVerification[] c) : base(c)
      {
      }

      public static implicit operator ConversionSourceSSLVerificationArray(
         ConversionSourceSSLVerification[] rhs)
      {
         return new ConversionSourceSSLVerificationArray(rhs);
      }

      public ConversionSourceSSLVerification this[int index] =>
         (ConversionSourceSSLVerification) GetElement(index);

      public void Append(ConversionSourceSSLVerification item)
      {
         base.Append(item);
      }

      public void Insert(int index, ConversionSourceSSLVerification val)
      {
         base.Insert(index, val);
      }

      public void Remove(ConversionSourceSSLVerification item)
      {
         base.Remove(item);
      }
   }

   /// <summary>
   /// Fault holding the text of a connection error as a separate string property.
   /// </summary>
   [Serializable]
   [VmodlVersion("xhm.version.version2")]
   public class ConverterConnectionError : ConverterError
   {
      /// <summary>
      /// Empty by default, so a fault built with only a message still returns a non-null
      /// ConnectionErrorMessage.
      /// </summary>
      protected string mConnectionErrorMessage = "";
      protected internal ConverterConnectionError()
      {
      }

      public ConverterConnectionError(string message) : base(message)
      {
      }

      protected ConverterConnectionError(string message, Exception inner) : base(message, inner)
      {
      }

      protected ConverterConnectionError(
         System.Runtime.Serialization.SerializationInfo info,
         System.Runtime.Serialization.StreamingContext context) : base(info, context)
      {
      }

      [FilteredAs("connectionErrorMessage")]
      public string ConnectionErrorMessage
      {
         get => mConnectionErrorMessage;
         set => mConnectionErrorMessage = value;
      }
   }

   /// <summary>
   /// Typed wrapper for ConverterConnectionError elements.
   /// </summary>
   [Serializable]
   public class ConverterConnectionErrorArray : ArrayObject
   {
      public ConverterConnectionErrorArray()
      {
      }

      public ConverterConnectionErrorArray(int capacity) : base(capacity)
      {
      }

      public ConverterConnectionErrorArray(ConverterConnectionError[] c) : base(c)
      {
      }

      public static implicit operator ConverterConnectionErrorArray(
         ConverterConnectionError[] rhs)
      {
         return new ConverterConnectionErrorArray(rhs);
      }

      /// <summary>
      /// Casts on read as in the other wrappers; a null slot yields null.
      /// </summary>
      public ConverterConnectionError this[int index] =>
         (ConverterConnectionError) GetElement(index);

      public void Append(ConverterConnectionError item)
      {
         base.Append(item);
      }

      public void Insert(int index, ConverterConnectionError val)
      {
         base.Insert(index, val);
      }

      /// <summary>
      /// Forwards to base.Remove. What happens when item is absent is decided by ArrayObject.
      /// </summary>
      public void Remove(ConverterConnectionError item)
      {
         base.Remove(item);
      }
   }

}
