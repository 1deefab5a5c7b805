using System;
using System.Windows.Forms;
using System.Collections;
using VpxClientCommon;
using Util = VpxClientCommon.Util;
using VirtualInfrastructure.Utils;

namespace pellaZa.Permissions
{
        public class ActiveDirectoryValidator
        {
            public delegate void CompletedHandler(ActiveDirectoryValidator validator);

            private int mNumProcessed;
            private NameWorker[] mNames;
            private String mDomain;
            private CompletedHandler mValidationCompleted;
            private String[] mFailedList;
            private Hashtable mExceptionOccurranceCount;
            private String mExceptionMessage;


            /// <summary>
            /// Nulls and empty strings are dropped here, so Total counts only real names; with none
            /// left, BeginProcessing completes at once.
            /// </summary>
            private ActiveDirectoryValidator(String domain, String[] users, String[] groups)
            {
                mDomain = domain;
                // Capacity is the upper bound of users plus groups; entries skipped below only
                // leave it partly used.
                ArrayList nameList = new ArrayList(((users == null) ? 0 : users.Length) + ((groups == null) ? 0 : groups.Length));
                if (users != null)
                    foreach (String name in users)
                    {
                        if (name != null && name.Length > 0)
                            nameList.Add(new NameWorker(this, name, false));
                    }
                
                if (groups != null)
                    foreach (String name in groups)
                    {
                        if (name != null && name.Length > 0)
                            nameList.Add(new NameWorker(this, name, true));
                    }
                    
                // Users come first, then groups, so FailedList and the error report keep that
                // order.
                mNames =(NameWorker[])nameList.ToArray(typeof(NameWorker));
            }


            /// <summary>
            /// Starts the process of asynchronously validating a string of user and group names.  When the
            /// validation process has completed the provided callback will be invoked.
            /// </summary>
            /// <param name="users">This is a string which contains a list of all potential user names
            ///  that are to be validated.  Semicolons will be used to separate the names in the string.
            ///  If null or empty the no validation will occur.</param>
            /// <param name="groups">This is a string which contains a list of all potential group names.
            ///  Semicolons will be used to separate the names in the string.</param>
            /// <param name="callback">The method to be invoked once all the names have been processed.</param>
            /// <returns>The context object of the validation process.  The callback provided will be called with this object as 
            ///  the callback object.  The return value from this method is usefull when using multiple validators
            ///  when it is necessary to disambiguate which validator completed based on a call to the handler.</returns>
            public static ActiveDirectoryValidator BeginValidate(String users, String groups, String domain, VmomiSupport.Service service, CompletedHandler callback)
            {
                // Splitting by UniqueNameList happens before the array overload, so repeated names
                // in one string are queried once.
                return BeginValidate(UniqueNameList.ToArray(users), UniqueNameList.ToArray(groups), domain, service, callback);
            }

            /// <summary>
            /// Starts the process of asynchronously validating an array of user and group names.  When the
            /// validation process has completed the provided callback will be invoked.
            /// </summary>
            /// <param name="users">This is an array of names of one or more users to validate.  
            /// Nulls and empty strings will be ignored.  
            /// If null or there are no names specified then the no validation will occur.</param>
            /// <param name="groups">This is an array of names of of one or more groups to validate.  
            /// Nulls and empty strings will be ignored.
            ///  If null or there are no names specified then the no validation will occur.</param>
            /// <param name="callback">The method to be invoked once all the names have been processed.</param>
            /// <returns>The context object of the validation process.  The callback provided will be called with this object as 
            ///  the callback object.  The return value from this method is usefull when using multiple validators
            ///  when it is necessary to disambiguate which validator completed based on a call to the handler.</returns>
            public static ActiveDirectoryValidator BeginValidate(String[] users, String[] groups, String domain, VmomiSupport.Service service, CompletedHandler callback)
            {
                VpxDebug.Assert(callback != null, "A callback is required");

                // The callback is assigned before processing starts because a validator with no
                // names, or calls that fail synchronously, can complete inside BeginProcessing.
                ActiveDirectoryValidator validator = new ActiveDirectoryValidator(domain, users, groups);
                validator.ValidationCompleted = callback;
                validator.BeginProcessing(service);
                return validator;
            }


            /// <summary>
            /// Validates a single user name from the Active Directory.
            /// This method will not return until validation occurrs.
            /// The handler will not be called if this method is used.
            /// </summary>
            public static bool ValidateUserName(String name, String domain, VmomiSupport.Service service)
            {
                return ValidateName(name, false, domain, service);
            }

            /// <summary>
            /// Validates a single group name from the Active Directory.
            /// This method will not return until validation occurrs.
            /// The handler will not be called if this method is used.
            /// </summary>
            public static bool ValidateGroupName(String name, String domain, VmomiSupport.Service service)
            {
                return ValidateName(name, true, domain, service);
            }


            /// <summary>
            /// Reads back the Domain property to which this validator will make all 
            /// Active Directory queries.
            /// </summary>
            public String Domain
            {
                get { return mDomain; }
            }

            /// <summary>
            /// Indicates whether the validation process has completed.  This property will be true
            /// when all the names have been processed.
            /// </summary>
            public bool IsDone
            {
                // With no names Total is zero, so the validator counts as done from the start.
                get { return NumProcessed >= Total; }
            }


            /// <summary>
            /// Returns an indication as to whether the failed list has at least one entry or not.
            /// Note: This call will throw an exception if called prior to the validation being 
            /// completed.  Therefore calls should only be made after the handler has been fired.
            /// </summary>
            public bool ValidationFailed
            {
                get { return FailedList.Length > 0; }
            }


            /// <summary>
            /// Returns an array of all the names that failed to be validated.  If all the names
            /// were successfully validated this list will be zero length.
            /// Note: This call will throw an exception if called prior to the validation being 
            /// completed.  Therefore calls should only be made after the handler has been fired.
            /// </summary>
            public String[] FailedList
            {
                get
                {
                    VpxDebug.Assert(IsDone, "This call can only be made when all names have been processed");

                    // The failed list is built once and cached; it is only correct after every
                    // worker has reported, which is why IsDone is asserted.
                    if (mFailedList == null)
                    {
                        ArrayList list = new ArrayList();
                        foreach (NameWorker worker in mNames)
                        {
                            // A name counts as failed both when the directory returned nothing and
                            // when the query threw, so failures and errors overlap here.
                            if (!worker.Found)
                                list.Add(worker.Name);
                        }

                        mFailedList = (String[])list.ToArray(typeof(String));
                    }
                    return mFailedList;
                }
            }

            /// <summary>
            /// Reads back a string that reports the validation failure.  This is in contrast to the FailedList
            /// property which provides a list of the actual names.  This property returns a 
            /// forumlated string that is appropriate for display to the user to indicate the
            /// problem.  This included any unexpected exceptions that were encountered.
            /// Note: This call will throw an exception if called prior to the validation being 
            /// completed.  Therefore calls should only be made after the handler has been fired.
            /// </summary>
            /// <returns>A user displayable message</returns>
            public String FailedAddString
            {
                get
                {
                    return GetErrorString(PluginResource.ActiveDirectoryValidator_ErrorMessage_Format);
                }
            }

            /// <summary>
            /// Reads back a string that reports the validation failure.  This is in contrast to the FailedList
            /// property which provides a list of the actual names.  This property returns a 
            /// forumlated string that is appropriate for display to the user to indicate the
            /// problem.  This included any unexpected exceptions that were encountered.
            /// Note: This call will throw an exception if called prior to the validation being 
            /// completed.  Therefore calls should only be made after the handler has been fired.
            /// </summary>
            /// <returns>A user displayable message</returns>
            public String FailedVerifyString
            {
                get
                {
                    return GetErrorString(PluginResource.ActiveDirectoryValidator_VerifyErrorMessage_Format);
                }
            }

            /// <summary>
            /// Terminates the process of checking the names.  This will clear the delegate so NO CALLBACKS will be
            /// made.  This method will return as soon as the requests are terminated.  However, if the validation
            /// completes just as the method is being called there is no guarantee that the callback won't be called.
            /// Only use this method, if not callback is expected in the near future or at all.
            /// </summary>
            public void Abort()
            {
                // Aborting only turns off notification for calls already issued; NumProcessed
                // stops advancing for those, so IsDone may never become true afterwards.
                foreach (NameWorker worker in mNames)
                {
                    worker.Abort();
                }

                // Clearing the handler after the workers stops any completion that still arrives
                // from invoking the caller.
                mValidationCompleted = null;
            }

            /// <summary>
            /// Returns an indication as whether one or more group names was not validated.
            /// </summary>
            public bool IsFailedGroupPresented
            {
                get
                {
                    return IsFailedValidation(true);
                }
            }

            /// <summary>
            /// Returns an indication as whether one or more user names was not validated.
            /// </summary>
            public bool IsFailedUsernamePresented
            {
                get
                {
                    return IsFailedValidation(false);
                }
            }

            private static Vmomi.UserDirectory GetUserDir(VmomiSupport.Service svc)
            { 
                return torveTia.XHMService.FromVIService(svc).ExtensionSC.UserDirectory;
            }

            /// <summary>
            /// This does the work of validating the names.  However, it is synchronous.  It runs on whatever thread
            /// it get called on.  The routine will return once the validation is complete.
            /// </summary>
            private static bool ValidateName(String name, bool isGroup, String domain, VmomiSupport.Service service)
            {
                try
                {
                    // A null or blank name returns false without a directory query and without
                    // showing an error dialog.
                    name = (name == null) ? String.Empty : name.Trim();
                    if (name.Length == 0)
                        return false;
                        
                    // The last two flags select users or groups; exactly one is set, so a user
                    // name never matches a group and vice versa.
                    Vmomi.UserSearchResultArray result = GetUserDir(service).RetrieveUserGroups(domain, name, null, null, true, !isGroup, isGroup);
                    if (result.Count > 0)
                        return true;
                }
                catch (Exception ex)
                {
                    // The synchronous path reports errors itself with a dialog, so callers only
                    // see false and must not show their own message for the same failure.
                    Util.Dialogs.ShowException(ex, PluginResource.ActiveDirectoryValidator_Caption);
                    return false;
                }
                return false;
            }

            /// <summary>
            /// Determines whether the validation failed for all users or all groups.  This method does not indicate
            /// whether at least some of the specified users/groups were actually present on the target.  This method
            /// simply indicates whether the user and group entries were correctly validated.
            /// </summary>
            /// <param name="group">The type of name whose failed validation is being asked for.</param>
            /// <returns>true when at least one name of the specified type was not validated, otherwise false.</returns>
            private bool IsFailedValidation(bool group)
            {
                bool failed = false;
            
                foreach (NameWorker worker in mNames)
                {
                    if (worker.IsGroup == group && !worker.Found)
                    {
                        failed = true;
                        break;
                    }
                }
                
                return failed;
            }
        
        
            private int Total
            {
                get { return mNames.Length; }
            }

            private int NumProcessed
            {
                get { return mNumProcessed; }
            }

            private void IncProcessed()
            {
                mNumProcessed++;
                // More completions than names points to a callback firing twice; it is only
                // logged, and the handler is not invoked again because it was cleared after the
                // first call.
                if (NumProcessed > Total)
                    Log.Trace(String.Format("ActiveDirectoryValidator.IsDone - NumProcessed ({0}) exceeded the Total {1} the callback fired too many times.", NumProcessed, Total),
                        Log.TraceType.DEBUG);

                // Completion fires on whichever thread delivers the last result, so the handler
                // must marshal to the UI thread itself if needed.
                if (IsDone)
                    OnValidationCompleted();
            }


            private CompletedHandler ValidationCompleted
            {
                get { return mValidationCompleted; }
                set { mValidationCompleted = value; }
            }

            private void OnValidationCompleted()
            {
            
                if (mValidationCompleted != null)
                {
                    // The handler is cleared after it returns, so a reentrant IncProcessed during
                    // the callback could invoke it a second time.
                    mValidationCompleted(this);

                    // Prevent a second invocation
                    mValidationCompleted = null;
                }
            }


            private void BeginProcessing(VmomiSupport.Service service)
            {
                if (Total == 0)
                {
                    // With nothing to query no asynchronous call would ever finish, so completion
                    // is signalled directly.
                    OnValidationCompleted();
                    return;
                }

                foreach (NameWorker nameWoker in mNames)
                {
                    nameWoker.BeginValidate(service);
                }
            }


            private String GetErrorString(String formatString)
            {
                // ExceptionString is read first because it consumes and clears the occurrence
                // table; later reads return the cached text.
                String exceptionString = ExceptionString;

                String[] badNames = FailedList;
                // With no failed names only the error text is returned, which is null when no
                // exception occurred.
                if (badNames == null || badNames.Length == 0)
                    return exceptionString;

                String failedNames = String.Join(", ", badNames);
                String message = String.Format(formatString, failedNames);

                if (exceptionString != null)
                    message += Environment.NewLine + Environment.NewLine + exceptionString;

                return message;
            }

            private void IncErrorCount(String errorMessage)
            {
                int count = 0;

                // The first error creates the table; later errors with the same message text add
                // to one shared count.
                if (mExceptionOccurranceCount == null)
                    mExceptionOccurranceCount = new Hashtable();
                else
                {
                    Object countObject = mExceptionOccurranceCount[errorMessage];
                    if (countObject != null)
                        count = (int)countObject;
                }

                // Counting by message text lets identical errors from many names collapse into one
                // line, e.g. three workers with the same message give a count of 3.
                mExceptionOccurranceCount[errorMessage] = count + 1;
            }

            private String ExceptionString
            {

                get
                {
                    // The message is built once; after that the occurrence table is gone, so the
                    // cached string is the only source.
                    if (mExceptionMessage != null)
                        return mExceptionMessage;

                    if (mExceptionOccurranceCount == null)
                        return null;

                    System.Text.StringBuilder builder = new System.Text.StringBuilder();
                    builder.Append(PluginResource.ActiveDirectoryValidator_CheckNameError);
                    String formattableErrorItem = PluginResource.ActiveDirectoryValidator_CheckNameErrorItem;
                    String errorItemString = PluginResource.ActiveDirectoryValidator_MultiplePeople;

                    int reportedCount = 0;
                    foreach (NameWorker nameWorker in mNames)
                    {
                        String errorMessage = nameWorker.ErrorMessage;
                        if (errorMessage != null)
                        {

                            Object occuranceCount = mExceptionOccurranceCount[errorMessage];
                            if (occuranceCount != null)
                            {

                                // A message seen more than once is attributed to the
                                // multiple-people label instead of the first name that hit it.
                                if ((int)occuranceCount > 1)
                                    builder.AppendFormat(formattableErrorItem, errorItemString, errorMessage);
                                else
                                    builder.AppendFormat(formattableErrorItem, nameWorker.Name, errorMessage);

                                // This guarantees that each error message is only reported once.
                                mExceptionOccurranceCount[errorMessage] = null;
                            }
                        }
                        // The counter advances for every worker, with or without an error, so only
                        // errors among the first five names are reported.
                        reportedCount++;
                        if (reportedCount >= 5)
                            break;
                    }
                    // Dropping the table after building makes the cached string final even if more
                    // errors were counted later.
                    mExceptionOccurranceCount = null;
                    mExceptionMessage = builder.ToString();
                    return mExceptionMessage;
                }
            }



            /// <summary>
            /// Each worker holds one name and its result; it reports back to the validator exactly
            /// once through IncProcessed.
            /// </summary>
            private class NameWorker
            {
                private ActiveDirectoryValidator mValidator;
                private String mName;
                private bool mIsGroup;
                private bool mFound;
                private VirtualInfrastructure.MethodInvocation mCall;
                private String mErrorMessage;

                public NameWorker(ActiveDirectoryValidator validator, String name, bool isGroup)
                {
                    VpxDebug.Assert(validator != null && name != null && name != String.Empty);
                    mValidator = validator;
                    mName = name;
                    mIsGroup = isGroup;

                }

                public String Name
                {
                    get { return mName; }
                }

                public String ErrorMessage
                {
                    get { return mErrorMessage; }
                    set { mErrorMessage = value; }
                }

                public bool IsGroup
                {
                    get { return mIsGroup; }
                }

                public bool Found
                {
                    get { return mFound; }
                }

                public void Abort()
                {

                    // if Call is null then don't consider this as aborted so as to ensure that all
                    // entries get checked and completion gets called.
                    if (mCall != null)
                    {
                        mCall.ReturnNotificationEnabled = false;
                        mCall = null;
                    }
                }

                public void BeginValidate(VmomiSupport.Service service)
                {
                    try
                    {
                        Vmomi.UserDirectory dir = GetUserDir(service);
                        // Storing the call lets Abort disable its return notification later.
                        mCall = dir.RetrieveUserGroups(mValidator.Domain, Name, null, null, true, !IsGroup, IsGroup, OnSingleValidationCompleted);
                    }
                    catch (Exception ex)
                    {
                        // A synchronous failure still counts as processed, otherwise IsDone would
                        // never be reached and the callback would not fire.
                        HandleException(ex);
                        mValidator.IncProcessed();
                    }
                }


                private void OnSingleValidationCompleted(VirtualInfrastructure.MethodInvocation mi)
                {
                    try
                    {
                        Vmomi.UserSearchResultArray result = mi.ReturnValue as Vmomi.UserSearchResultArray;
                        // A returned array with entries means found; an empty result with no error
                        // leaves the name as not found without an error message.
                        if (result != null && result.Count > 0)
                        {
                            mFound = true;
                        }
                        else if (mi.Error != null)
                        {
                            HandleException(mi.Error);
                        }

                    }

                    finally
                    {
                        // Counting in finally guarantees progress even if reading the result
                        // throws, so completion is never lost.
                        mValidator.IncProcessed();
                    }
                }

                public void HandleException(Exception exp)
                {
                    Log.Trace(exp, "ActiveDir");
                    // The message text is the key used to merge identical errors across workers in
                    // the report.
                    ErrorMessage = exp.Message;
                    mValidator.IncErrorCount(ErrorMessage);
                }
            }
        }   
}
