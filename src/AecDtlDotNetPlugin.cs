/// <summary>
/// Loads an assembly from a file path and, in loadAndExecute, searches its exported types for a
/// public static method with the given name that takes exactly one object parameter. The first such
/// method is called with the host application's COM dispatch object, and the search stops there.
/// Methods with other signatures are skipped, and if nothing matches, nothing runs and no error is
/// raised.
/// </summary>
class AecDtlDotNetPlugin
{
    public static System.Reflection.Assembly load(string fnameDll)
    {
        return System.Reflection.Assembly.LoadFrom(fnameDll);
    }

    public static unsafe void loadAndExecute(string fnameDll,
                    string funcName)
    {
        System.Reflection.Assembly assembly = System.Reflection.Assembly.LoadFrom(fnameDll);

        System.Type[] exportedAssemblyTypes =  // accessible outside assembly
            assembly.GetExportedTypes();

        for (int fileNum = 0; fileNum < exportedAssemblyTypes.Length; ++fileNum)
        {
            System.Reflection.MemberInfo[] mi = exportedAssemblyTypes[fileNum].FindMembers(
				System.Reflection.MemberTypes.Method,
				System.Reflection.BindingFlags.Static |
				System.Reflection.BindingFlags.Public,
				System.Type.FilterName,
				funcName );

	        for( int ndx=0; ndx < mi.Length; ndx++ )
	        {
               System.Reflection.MethodInfo  mthdInfo = mi[ndx] as System.Reflection.MethodInfo;

		        System.Reflection.ParameterInfo[] pi = mthdInfo.GetParameters();

		        if( pi.Length != 1 ||
                    pi[0].ParameterType != typeof(object)
                    )
		        {
			        continue;;
		        }

		        // AcadGetIDispatch(true) returns a native interface pointer as a number; it is
		        // wrapped in an IntPtr and turned into a runtime-callable wrapper so it can be
		        // passed as the object argument.
		        System.IntPtr thedisp = new System.IntPtr( NativeMethods.AcadGetIDispatch( true ) );
                object dispAcad = System.Runtime.InteropServices.Marshal.GetObjectForIUnknown(thedisp);
                object[] mi2Params = new object[1];
                mi2Params[0] = dispAcad;
            
                // The target is null because only static methods were searched; an exception
                // thrown by the plugin method reaches the caller wrapped in
                // TargetInvocationException.
                mthdInfo.Invoke(null, mi2Params );
                return;
	        }
        }

    }
}
