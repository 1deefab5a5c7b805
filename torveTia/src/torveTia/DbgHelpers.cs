/*
 * Declares DbgHelpers as an internal class that has no members.
 */
using System.Runtime;

namespace torveTia {
    class DbgHelpers {
    }
}
