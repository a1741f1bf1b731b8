/*
 * Exposes the invariant culture as a static field inside System.Web.Util.
 */
#region Using Directives

using System.Globalization;

#endregion

namespace System.Web.Util
{
    internal class Helpers
    {
        public static readonly CultureInfo InvariantCulture = CultureInfo.InvariantCulture;
    }

}
