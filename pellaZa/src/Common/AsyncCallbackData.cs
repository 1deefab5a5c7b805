using System;

namespace pellaZa.Common
{
    /// <summary>
    /// The outcome of an asynchronous query: its result or its error, and the caller's data that
    /// tells which request it answers.
    /// </summary>
    internal class AsyncCallbackData<T>
    {
        public T Result;
        public Exception Error;
        public object AuxData;
    }

    internal static class AsyncCallbackData
    {
        public static AsyncCallbackData<T> Error<T>(Exception error)
        {
            AsyncCallbackData<T> data = new AsyncCallbackData<T>();
            data.Error = error;
            return data;
        }

        public static AsyncCallbackData<T> Result<T>(T result, object auxData)
        {
            AsyncCallbackData<T> data = new AsyncCallbackData<T>();
            data.Result = result;
            data.AuxData = auxData;
            return data;
        }
    }
}
