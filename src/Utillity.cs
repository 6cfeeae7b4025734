using System.Diagnostics;
using System.Reflection;
using System.Runtime.CompilerServices;

public class Utillity
{
    /// <summary>
    /// Names the method that calls this one as "Class_Method", the form used for log locations.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string GetCurrentMethod()
    {
        MethodBase method = new StackTrace().GetFrame(1).GetMethod();
        return string.Format("{0}_{1}", method.DeclaringType.Name, method.Name);
    }
}
