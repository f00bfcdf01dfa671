using System;
using CalroVex.XmlRpc.Properties;

namespace CalroVex.XmlRpc
{
    /// <summary>
    /// Common functions for checking arguments.
    /// </summary>
    public sealed class CheckArgument
    {
        /// <summary>
        /// Ensures that the specified being checked are not null.
        /// If any of the arguments are null it will throw argument
        /// null exception.
        /// </summary>
		///
		/// <param name="args"> Arguments to check.</param>
        public static void EnsureNotNull(params object[] args)
        {
            if(args == null)
                return;

            for(int index = 0; index < args.Length; index++)
            {
                if(args[index] != null)
                    continue;

                System.Diagnostics.StackFrame frame = new System.Diagnostics.StackFrame(1);
                System.Reflection.MethodBase objM = frame.GetMethod();
                System.Reflection.ParameterInfo objParam = objM.GetParameters()[index];
                string strFmt = string.Format(Resources.NullArgumentDetectedFormat,
                                              objParam.Name, objM.ReflectedType, objM.Name);
                throw new ArgumentNullException(objParam.Name, strFmt);
            }
        } // End: EnsureNotNull

        /// <summary>
        /// Ensures that all out and in arguments are not null.
        /// If any of the arguments are null it will throw argument
        /// null exception.
        /// </summary>
        ///
        /// <exception cref="ArgumentNullException">
        /// Thrown when one or more required arguments are null.
        /// </exception>
        public static void EnsureAllNotNull()
        {
            System.Diagnostics.StackFrame frame = new System.Diagnostics.StackFrame(1);
            System.Reflection.MethodBase objM = frame.GetMethod();
            System.Reflection.ParameterInfo[] objParams = objM.GetParameters();
            for(int index = 0; index < objParams.Length; index++)
            {
                if(objParams[index].Attributes == System.Reflection.ParameterAttributes.Out
                || objParams[index] != null)
                {
                    continue;
                }

                System.Reflection.ParameterInfo objParam = objM.GetParameters()[index];
                string strFmt = string.Format(Resources.NullArgumentDetectedFormat,
                                              objParam.Name, objM.ReflectedType, objM.Name);
                throw new ArgumentNullException(objParam.Name, strFmt);
            }
        } // End: EnsureAllNotNull
    }//End -class
}//End - namespace
