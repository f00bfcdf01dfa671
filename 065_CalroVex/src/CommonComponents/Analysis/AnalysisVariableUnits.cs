/*
 * Holds one integer unit code per analysis axis, loaded from XML, copied via Clone and saved or
 * restored through fast serialization. Load reads axis elements, and Clone starts from a default
 * instance and calls CopyFrom. Write passes FastWriteContent to a shared helper. Read checks the
 * header with PreRead, then FastReadContent must consume the same fields in the order
 * FastWriteContent wrote them: axes type, item count, then each unit value.
 */
using System.IO;
using System.Xml.XPath;

using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General.FastSerialization;

using Keyword = Immutable2.Keyword;
using Field = Immutable2.Field<long>;
using Fields = CalroVex.Common.LegacyTriFileFormat.Fields;

namespace CalroVex.CommonComponents.Analysis
{
	public class AnalysisVariableUnits : AnalysisAxesAttributes<int>, System.ICloneable, IWritable, ILegacyFormatReadable
	{
		public AnalysisVariableUnits()
		{
		}

		public AnalysisVariableUnits(AnalysisAxesType type)
			: base(type)
		{
		}

		public AnalysisVariableUnits(AnalysisVariableUnits source)
			: base(source)
		{
		}

		/// <summary>
		/// The navigator must sit on the parent element. After scanning the children it moves back
		/// to the parent, so the caller's position is unchanged on the normal path. Elements with
		/// other names are ignored.
		/// </summary>
		public void Load(XPathNavigator navigator)
		{
			if (!navigator.HasChildren)
				return;

			if (!navigator.MoveToFirstChild())
				return;

			do
			{
				if (navigator.Name == "XVariable")
				{
					LoadAxis(navigator, 0);
				}
				else if (navigator.Name == "YVariable")
				{
					// YVariable and Y1Variable both fill axis 1, so if both appear, the later one
					// wins.
					LoadAxis(navigator, 1);
				}
				else if (navigator.Name == "Y1Variable")
				{
					LoadAxis(navigator, 1);
				}
				else if (navigator.Name == "Y2Variable")
				{
					LoadAxis(navigator, 2);
				}
				else
				{
				}
			} while (navigator.MoveToNext());
			navigator.MoveToParent();
		}

		private void LoadAxis(XPathNavigator navigator, int index)
		{
			this[index] = AnalysisXMLHelper.LoadVariableUnit(navigator);
		}

		public object Clone()
		{
			AnalysisVariableUnits result = new AnalysisVariableUnits();
			result.CopyFrom(this);
			return result;
		}

		#region FastSerialization read/write support
        public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
			// Takes the id offered by entityIdToUse or the writer's next one, and returns it to
			// the caller.
			EntityId entityId = writer.GetNextEntityId(entityIdToUse);

			FastSerializationWriteHelperV2.Write(writer, entityId, ObjectTypeId, Version, FastWriteContent, context);
            EntityId? retVal = entityId;

			return retVal;
        }

		public bool Read(BinaryReader reader, IFastSerializationLog log, object o)
		{
			FastSerializationReadHelper2 readHelper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
			// The header values PreRead reports are discarded. Content is read and PostRead is
			// called only when the header check succeeds.
			bool succeeded = readHelper.PreRead(out byte _, out int _);
			if (succeeded)
			{
				FastReadContent(reader);
				readHelper.PostRead();
			}

			return succeeded;
		}

		private void FastWriteContent(IWriter writer, EntityId entityId, object context)
		{
			writer.WriteEnumField(entityId, Fields.AnalysisAxesType, typeof(AnalysisAxesType), typeof(CalroVex.Common.LegacyTriFileFormat.AnalysisAxesType), (int)Type, TargetFormatFlags.FORMAT_FLAGS_TRIOS2009 | TargetFormatFlags.FORMAT_FLAGS_TRIOSLAB);

			int itemCount = TheItems.Count;

			writer.WriteField(entityId, Fields.CountInt32, itemCount, TargetFormatFlags.FORMAT_FLAGS_TRIOS2009 | TargetFormatFlags.FORMAT_FLAGS_TRIOSLAB);

			// Each write names the external data block with a fresh GUID, and the lambda writes
			// the items one Int32 at a time in list order.
			writer.WriteExternalDataField(entityId, Fields.Units, System.Guid.NewGuid().ToString("n"), TheItems, (s, w) =>
				{
					foreach (int value in s)
						w.Write(value);
				}, TargetFormatFlags.FORMAT_FLAGS_TRIOS2009 | TargetFormatFlags.FORMAT_FLAGS_TRIOSLAB);
		}

		private void FastReadContent(BinaryReader reader)
		{
			// The values are assigned by index into TheItems, so it must already hold at least
			// itemCount entries.
			Type = (AnalysisAxesType)reader.ReadInt32();
			int itemCount = reader.ReadInt32();
			for (int i = 0; i < itemCount; ++i)
			{
				int value = reader.ReadInt32();
				TheItems[i] = value;
			}
		}

		#region Version and Type Identification
		/// <summary>
		/// Version and ObjectTypeId are given to both the write and read helpers, so the two sides
		/// must agree on these values.
		/// </summary>
		byte Version
		{
			get
			{
				return 1;
			}
		}

		short ObjectTypeId
		{
			get
			{
				return 12076;
			}
		}
		#endregion
		#endregion
	}
}
