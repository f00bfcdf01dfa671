using System;
using Immutable2;

namespace CalroVex.Common.General.DataExport
{
   /// <summary>
   /// Returns an empty dictionary of field info by scalar id by bucket id.
   /// </summary>
   public sealed class EmptyDataExportFieldByScalarIdByBucketIdContainer : IDataExportFieldByScalarIdByBucketIdContainer
   {
      /// <summary>
      /// Private constructor so Instance is the only object of this type.
      /// </summary>
      private EmptyDataExportFieldByScalarIdByBucketIdContainer()
      {
         // do nothing
      }

      /// <summary>
      /// Shared singleton; safe to share because GetMapping returns an immutable empty dictionary.
      /// </summary>
      public static readonly IDataExportFieldByScalarIdByBucketIdContainer Instance =
         new EmptyDataExportFieldByScalarIdByBucketIdContainer();

      public IImmutableDictionary<Guid, IImmutableDictionary<Guid, IField>> GetMapping()
      {
         return ImmutableDictionary<Guid, IImmutableDictionary<Guid, IField>>.Empty;
      }
   }
}
