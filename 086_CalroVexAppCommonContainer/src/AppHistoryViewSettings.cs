/*
 * Holds settings for the Mercury history view, links them to a live view, and serializes only a
 * header and footer with no content. Read and Write both use the same type id and version, and
 * FastReadContent consumes nothing, which matches the empty payload that Write produces.
 */
using System.IO;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Utils;


namespace CalroVex.AppCommonContainer
{
   public class AppHistoryViewSettings : AppViewSettingsBase
   {
      #region Public Constructors

      public AppHistoryViewSettings()
         : base( (int)AppViewType.MercuryHistory )
      {
      }
      #endregion Public Constructors

      #region public Functions
      #region Member Variable Get/Set

      public void ConnectView( IAppView tab )
      {
         // Only the reference is stored; DisconnectView sets it back to null.
         PhysicalView = tab;
      }

      public void DisconnectView()
      {
         PhysicalView = null;
      }
      #endregion Member Variable Get/Set
      #region Binary Serialization
      /// <summary>
      /// Read and Write both use this id and Version, so a change to either applies to both sides.
      /// </summary>
      private short ObjectTypeId { get { return 13572; } }
      private byte Version { get { return 1; } }
      public override bool Read( BinaryReader reader, IFastSerializationLog log, object o )
      {
         lock ( Key )
         {
            FastSerializationReadHelper2 readHelper = new FastSerializationReadHelper2( ObjectTypeId, Version, reader, log, this );
            byte contentVersion;
            int contentByteCount;
            // Content is read and PostRead is called only when PreRead succeeds; the PreRead
            // result is returned either way.
            bool result = readHelper.PreRead( out contentVersion, out contentByteCount );
            if ( result )
            {
               FastReadContent( reader, log, contentVersion, contentByteCount, o );
               readHelper.PostRead();
            }
            return result;
         }
      }

      public override EntityId? Write( IWriter writer, object context, EntityId? entityIdToUse = default( EntityId? ), Immutable2.Keyword elementKeyword = null )
      {
         lock ( Key )
         {
            // Writes only the legacy header and footer, which matches FastReadContent reading
            // nothing.
            return Common.General.EAVDataFormat.Functions.WriteLegacyObjectHeaderAndFooterOnly( writer, ObjectTypeId, Version, context );
         }
      }

      private bool FastReadContent( BinaryReader reader, IFastSerializationLog log, byte thisVersion, int thisByteCount, object o )
      {         
         // Reads nothing and reports success, because Write stores no content.
         return true;
      }

      private void FastWriteContent( BinaryWriter writer, object o )
      {
      }
      #endregion Binary Serialization

      #endregion Public Functions
   }
}
