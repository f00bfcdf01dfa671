using System;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.Interfaces;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.Classes
{
   /// <summary>
   ///    <para>
   ///       Validates a response status code.
   ///    </para>
   /// </summary>
   public sealed class MultiMailboxResponseStatusCodeValidator<T> :
      IMultiMailboxStatusCodeValidator
      where T : Enum
   {
      /// <summary>
      ///    <para>
      ///       Validates a status code.
      ///    </para>
      /// </summary>
      /// <param name="statusCode">
      ///    <para>
      ///       The status code to validate.
      ///    </para>
      /// </param>
      /// <returns>
      ///    <para>
      ///       True if the status code is valid or false if the status code is not valid.
      ///    </para>
      /// </returns>
      public bool Validate(
         byte statusCode
         )
      {
         // Zero is accepted even when T defines no zero member, so success never depends on the
         // enum definition.
         if( statusCode == 0 )
         {
            //Zero is reserved to indicate success - always valid
            return true;
         }

         // Enum.IsDefined throws ArgumentException when the boxed type differs from T's underlying
         // type, so T must have byte as its underlying type.
         return Enum.IsDefined( typeof( T ), statusCode );
      }
   }
}
