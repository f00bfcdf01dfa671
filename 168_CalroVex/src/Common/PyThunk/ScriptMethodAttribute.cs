using System;

namespace CalroVex.Common.PyThunk
{
   /// <summary>
   /// Marks a method that scripts can call, with the JSON signature of its arguments (each
   /// argument named "argN" after its position) and of its return value.
   /// </summary>
   [AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
   public sealed class ScriptMethodAttribute : Attribute
   {
      /// <summary>
      /// JSON object mapping each argument name to its position, e.g. {"Name" : "arg0"}.
      /// </summary>
      public string JsonSignature { get; set; }
   }
}
