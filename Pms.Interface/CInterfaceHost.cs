/*
 * Declares CInterfaceHost, a public class with no members and no behavior of its own.
 */
using Pms.Interface.ResultModels;

namespace Pms.Interface
{
    public class CInterfaceHost
    { }
}
