/*
 * Connection description whose one member, Credentials, is required and typed as the empty base
 * VimCredentials, so it can carry any subclass. SessionVimCredentials is the subclass defined here
 * and adds a single optional Cookie string. Readers must check the runtime type of Credentials and
 * cast to reach the cookie. Each of the three types has a typed ArrayObject list wrapper.
 */
using System;
using System.Collections.Generic;
using VirtualInfrastructure;

namespace Dorsalix.Converter
{
   [Serializable, VmodlVersion("xhm.version.version2")]
   public class VimConnectionSpec : Vmomi.DynamicData
   {
      /// <summary>
      /// This type declares no members of its own and is the declared type of Credentials, so any
      /// subclass can be stored there.
      /// </summary>
      [Serializable, VmodlVersion("xhm.version.version2")]
      public class VimCredentials : Vmomi.DynamicData
      {

         public static VimCredentials NewInstance()
         {
            // Uses DataObject.New with this exact type, so call SessionVimCredentials.NewInstance
            // to get the subclass.
            return (VimCredentials)VirtualInfrastructure.DataObject.New(typeof(Dorsalix.Converter.VimConnectionSpec.VimCredentials));
         }
      }
      [Serializable]
      public class VimCredentialsArray : ArrayObject
      {
         public VimCredentialsArray() { }
         public VimCredentialsArray(int capacity) : base(capacity) { }
         public VimCredentialsArray(Dorsalix.Converter.VimConnectionSpec.VimCredentials[] c) : base(c) { }
         /// <summary>
         /// Implicit conversion from VimCredentials[] through the array constructor.
         /// </summary>
         public static implicit operator Dorsalix.Converter.VimConnectionSpec.VimCredentialsArray(Dorsalix.Converter.VimConnectionSpec.VimCredentials[] rhs)
         {
            return new Dorsalix.Converter.VimConnectionSpec.VimCredentialsArray(rhs);
         }

         public Dorsalix.Converter.VimConnectionSpec.VimCredentials this[int index]
         {
            // Get-only indexer that casts each stored object back to VimCredentials, so subclass
            // instances come out typed as the base.
            get { return (Dorsalix.Converter.VimConnectionSpec.VimCredentials)GetElement(index); }
         }
         public void Append(Dorsalix.Converter.VimConnectionSpec.VimCredentials item)
         {
            base.Append(item);
         }

         public void Insert(int index, Dorsalix.Converter.VimConnectionSpec.VimCredentials val)
         {
            base.Insert(index, val);
         }

         public void Remove(Dorsalix.Converter.VimConnectionSpec.VimCredentials item)
         {
            base.Remove(item);
         }
      }
      /// <summary>
      /// Adds only the Cookie field to the base credentials.
      /// </summary>
      [Serializable, VmodlVersion("xhm.version.version2")]
      public class SessionVimCredentials : Dorsalix.Converter.VimConnectionSpec.VimCredentials
      {

         /// <summary>
         /// Optional and uninitialized, so null means no cookie was supplied, and the setter stores
         /// any string as given.
         /// </summary>
         protected string mCookie;

         public static SessionVimCredentials NewInstance()
         {
            // Factory creation through DataObject.New for this exact type, and the cast expects a
            // SessionVimCredentials back.
            return (SessionVimCredentials)VirtualInfrastructure.DataObject.New(typeof(Dorsalix.Converter.VimConnectionSpec.SessionVimCredentials));
         }

         [FilteredAs("cookie"), Optional]
         public string Cookie
         {
            get { return mCookie; }
            set { mCookie = value; }
         }
      }
      [Serializable]
      public class SessionVimCredentialsArray : ArrayObject
      {
         public SessionVimCredentialsArray() { }
         public SessionVimCredentialsArray(int capacity) : base(capacity) { }
         public SessionVimCredentialsArray(Dorsalix.Converter.VimConnectionSpec.SessionVimCredentials[] c) : base(c) { }
         public static implicit operator Dorsalix.Converter.VimConnectionSpec.SessionVimCredentialsArray(Dorsalix.Converter.VimConnectionSpec.SessionVimCredentials[] rhs)
         {
            return new Dorsalix.Converter.VimConnectionSpec.SessionVimCredentialsArray(rhs);
         }

         public Dorsalix.Converter.VimConnectionSpec.SessionVimCredentials this[int index]
         {
            // Get-only indexer that returns each element cast to SessionVimCredentials.
            get { return (Dorsalix.Converter.VimConnectionSpec.SessionVimCredentials)GetElement(index); }
         }
         public void Append(Dorsalix.Converter.VimConnectionSpec.SessionVimCredentials item)
         {
            base.Append(item);
         }

         public void Insert(int index, Dorsalix.Converter.VimConnectionSpec.SessionVimCredentials val)
         {
            base.Insert(index, val);
         }

         public void Remove(Dorsalix.Converter.VimConnectionSpec.SessionVimCredentials item)
         {
            base.Remove(item);
         }
      }

      /// <summary>
      /// This member is required in the data model but starts as null. It can hold a VimCredentials
      /// or any subclass of it, such as SessionVimCredentials.
      /// </summary>
      protected Dorsalix.Converter.VimConnectionSpec.VimCredentials mCredentials;

      public static VimConnectionSpec NewInstance()
      {
         return (VimConnectionSpec)VirtualInfrastructure.DataObject.New(typeof(Dorsalix.Converter.VimConnectionSpec));
      }

      /// <summary>
      /// FilteredAs gives the data-model name credentials, and with no Optional attribute this
      /// member is marked as required.
      /// </summary>
      [FilteredAs("credentials")]
      public Dorsalix.Converter.VimConnectionSpec.VimCredentials Credentials
      {
         get { return mCredentials; }
         set { mCredentials = value; }
      }
   }
   [Serializable]
   public class VimConnectionSpecArray : ArrayObject
   {
      public VimConnectionSpecArray() { }
      public VimConnectionSpecArray(int capacity) : base(capacity) { }
      public VimConnectionSpecArray(Dorsalix.Converter.VimConnectionSpec[] c) : base(c) { }
      /// <summary>
      /// Implicit conversion from VimConnectionSpec[] through the array constructor.
      /// </summary>
      public static implicit operator Dorsalix.Converter.VimConnectionSpecArray(Dorsalix.Converter.VimConnectionSpec[] rhs)
      {
         return new Dorsalix.Converter.VimConnectionSpecArray(rhs);
      }

      public Dorsalix.Converter.VimConnectionSpec this[int index]
      {
         get { return (Dorsalix.Converter.VimConnectionSpec)GetElement(index); }
      }
      public void Append(Dorsalix.Converter.VimConnectionSpec item)
      {
         base.Append(item);
      }

      public void Insert(int index, Dorsalix.Converter.VimConnectionSpec val)
      {
         base.Insert(index, val);
      }

      public void Remove(Dorsalix.Converter.VimConnectionSpec item)
      {
         base.Remove(item);
      }
   }
}
