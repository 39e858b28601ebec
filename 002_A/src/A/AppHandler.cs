using System;

namespace A
{
    /// <summary>
    /// The handler that OU hands out for AppHandlerTypes.AppHandler. The program calls none of its
    /// members, so it holds none.
    /// </summary>
    internal class AppHandler : MarshalByRefObject
    {
    }
}
