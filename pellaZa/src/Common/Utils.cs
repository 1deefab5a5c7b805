/*
 * Declares a generic callback that takes one AsyncCallbackData<T> argument.
 */
namespace pellaZa.Common {
    using VirtualInfrastructure;
    using torveTia;

    internal delegate void AsyncCallbackHandler<T>(AsyncCallbackData<T> data);
}
