using System;
using System.Collections.Generic;
using System.IO;
using Immutable2;
using Newtonsoft.Json;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General.Properties;
using CalroVex.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.General
{

   /// <summary>
   /// Stores one Boolean per point and converts it to and from every numeric type the base class
   /// exposes. Date-time, text and Guid conversions are refused with InvalidOperationException,
   /// except that text is accepted when setting with change detection.
   /// </summary>
   public class BoolValueList : ValueListBase, IReadOnlyList<bool>
   {
      #region properties
      public override Int32 Count
      {
         get
         {
            return _theValues.Count;
         }
      }

      public override Int32 Capacity
      {
         get
         {
            return _theValues.Capacity;
         }
         set
         {
            _theValues.Capacity = value;
         }
      }

      public override bool IsNumeric
      {
         get
         {
            return false;
         }
      }
      #endregion
      #region IReadOnlyList<bool>
      public bool this[int index]
      {
         get { return _theValues[index]; }
      }

      public IEnumerator<bool> GetEnumerator()
      {
         return _theValues.GetEnumerator();
      }
      #endregion
      #region IEnumerable
      System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
      {
         return GetEnumerator();
      }
      #endregion
      #region Methods

      public override void Clear()
      {
         _theValues.Clear();
      }

      /// <summary>
      /// Removes the item at the specified index.
      /// </summary>
      public override void RemoveAt(Int32 index)
      {
         _theValues.RemoveAt(index);
      }

      /// <summary>
      /// Removes a specified number of items starting at a specified index.
      /// </summary>
      public override void RemoveRange(Int32 index,
                                       Int32 numberToRemove)
      {
         _theValues.RemoveRange(index,
                                numberToRemove);
      }

      #region Inserts

      /// <summary>  
      /// Inserts the new value at the specified index.  
      /// </summary>
      public override void Insert(int index,
                                  Double newValue)
      {
         // Any nonzero value becomes true and only exactly zero becomes false, so 0.001 stores
         // true. NaN compares unequal to zero and therefore also stores true here, unlike
         // SetValues.
         _theValues.Insert(index, newValue != 0.0);
      }

      /// <summary>  
      /// Inserts the new value at the specified index.  
      /// </summary>
      public override void Insert(int index,
                                  Single newValue)
      {
         // The float is widened to double before comparing, so the same rule holds: NaN and any
         // nonzero value give true.
         _theValues.Insert(index, newValue != 0.0);
      }

      /// <summary>  
      /// Inserts the new value at the specified index.  
      /// </summary>
      public override void Insert(int index,
                                  Int64 newValue)
      {
         _theValues.Insert(index, newValue != 0);
      }

      /// <summary>  
      /// Inserts the new value at the specified index.  
      /// </summary>
      public override void Insert(int index,
                                  Boolean newValue)
      {
         _theValues.Insert(index, newValue);
      }

      /// <summary>  
      /// Inserts the new value at the specified index.  
      /// </summary>
      public override void Insert(int index,
                                  DateTime newValue)
      {
         throw new
            InvalidOperationException(ExceptionResources.NotAppropriateForSpecificType);
      }

      /// <summary>  
      /// Inserts the new value at the specified index.  
      /// </summary>
      public override void Insert(int index,
                                  String newValue)
      {
         throw new
            InvalidOperationException(ExceptionResources.NotAppropriateForSpecificType);
      }

      /// <summary>  
      /// Inserts the new value at the specified index.  
      /// </summary>
      public override void Insert(int index,
                                  Guid newValue)
      {
         throw new
            InvalidOperationException(ExceptionResources.NotAppropriateForSpecificType);
      }

      /// <summary>  
      /// Inserts the new value at the specified index.  
      /// </summary>
      public override void Insert(int index,
                                  Int32 newValue)
      {
         _theValues.Insert(index, newValue != 0);
      }

      /// <summary>  
      /// Inserts the new value at the specified index.  
      /// </summary>
      public override void Insert(int index,
                                  Int16 newValue)
      {
         _theValues.Insert(index, newValue != 0);
      }

      /// <summary>  
      /// Inserts the new value at the specified index.  
      /// </summary>
      public override void Insert(int index,
                                  Byte newValue)
      {
         _theValues.Insert(index, newValue != 0);
      }

      /// <summary>  
      /// Inserts the new value at the specified index.  
      /// </summary>
      public override void Insert(int index,
                                  UInt16 newValue)
      {
         _theValues.Insert(index, newValue != 0);
      }

      /// <summary>  
      /// Inserts the new value at the specified index.  
      /// </summary>
      public override void Insert(int index,
                                  UInt32 newValue)
      {
         _theValues.Insert(index, newValue != 0);
      }

      /// <summary>  
      /// Inserts the new value at the specified index.  
      /// </summary>
      public override void Insert(int index,
                                  UInt64 newValue)
      {
         _theValues.Insert(index, newValue != 0);
      }

      #endregion
      #region Set with change detection

      /// <summary>
      /// Sets the value at the specified index.
      /// Returns true if the set value is different from the existing value.
      /// </summary>
      public override bool SetValueWithChangeDetection(Int32 index,
                                                       Double newValue)
      {
         // NaN gives true here because NaN != 0.0 holds. Only SetValues maps NaN to false.
         return SetValueWithChangeDetection(index,
                                            newValue != 0.0);
      }

      /// <summary>
      /// Sets the value at the specified index.
      /// Returns true if the set value is different from the existing value.
      /// </summary>
      public override bool SetValueWithChangeDetection(Int32 index,
                                                       Single newValue)
      {
         return SetValueWithChangeDetection(index,
                                            newValue != 0.0);
      }

      /// <summary>
      /// Sets the value at the specified index.
      /// Returns true if the set value is different from the existing value.
      /// </summary>
      public override bool SetValueWithChangeDetection(Int32 index,
                                                       Int64 newValue)
      {
         return SetValueWithChangeDetection(index,
                                            newValue != 0);
      }

      /// <summary>
      /// Sets the value at the specified index.
      /// Returns true if the set value is different from the existing value.
      /// </summary>
      public override bool SetValueWithChangeDetection(Int32 index,
                                                       Boolean newValue)
      {
         // The old value is read first, so an index outside the list throws before anything is
         // written.
         var changed = _theValues[index] != newValue;
         _theValues[index] = newValue;
         return changed;
      }

      /// <summary>
      /// Sets the value at the specified index.
      /// Returns true if the set value is different from the existing value.
      /// </summary>
      public override bool SetValueWithChangeDetection(Int32 index,
                                                       DateTime newValue)
      {
         throw new
            InvalidOperationException(ExceptionResources.NotAppropriateForSpecificType);
      }

      /// <summary>
      /// Sets the value at the specified index.
      /// Returns true if the set value is different from the existing value.
      /// </summary>
      public override bool SetValueWithChangeDetection(Int32 index,
                                                       String newValue)
      {
         // When parsing fails, null, empty or unrecognised text leaves the value as it is, reports
         // no change and does not throw. Only "True" or "False" are accepted, in any letter case
         // and with surrounding whitespace.
         Boolean set;
         if (!Boolean.TryParse(newValue, out set))
            return false;
         return SetValueWithChangeDetection(index,
                                            set);
      }

      /// <summary>
      /// Sets the value at the specified index.
      /// Returns true if the set value is different from the existing value.
      /// </summary>
      public override bool SetValueWithChangeDetection(Int32 index,
                                                       Guid newValue)
      {
         throw new
            InvalidOperationException(ExceptionResources.NotAppropriateForSpecificType);
      }

      /// <summary>
      /// Sets the value at the specified index.
      /// Returns true if the set value is different from the existing value.
      /// </summary>
      public override bool SetValueWithChangeDetection(Int32 index,
                                                       Int32 newValue)
      {
         return SetValueWithChangeDetection(index,
                                            newValue != 0);
      }

      /// <summary>
      /// Sets the value at the specified index.
      /// Returns true if the set value is different from the existing value.
      /// </summary>
      public override bool SetValueWithChangeDetection(Int32 index,
                                                       Int16 newValue)
      {
         return SetValueWithChangeDetection(index,
                                            newValue != 0);
      }

      /// <summary>
      /// Sets the value at the specified index.
      /// Returns true if the set value is different from the existing value.
      /// </summary>
      public override bool SetValueWithChangeDetection(Int32 index,
                                                       Byte newValue)
      {
         return SetValueWithChangeDetection(index,
                                            newValue != 0);
      }

      /// <summary>
      /// Sets the value at the specified index.
      /// Returns true if the set value is different from the existing value.
      /// </summary>
      public override bool SetValueWithChangeDetection(Int32 index,
                                                       UInt16 newValue)
      {
         return SetValueWithChangeDetection(index,
                                            newValue != 0);
      }

      /// <summary>
      /// Sets the value at the specified index.
      /// Returns true if the set value is different from the existing value.
      /// </summary>
      public override bool SetValueWithChangeDetection(Int32 index,
                                                       UInt32 newValue)
      {
         return SetValueWithChangeDetection(index,
                                            newValue != 0);
      }

      /// <summary>
      /// Sets the value at the specified index.
      /// Returns true if the set value is different from the existing value.
      /// </summary>
      public override bool SetValueWithChangeDetection(Int32 index,
                                                       UInt64 newValue)
      {
         return SetValueWithChangeDetection(index,
                                            newValue != 0);
      }

      #endregion
      #region Sets

      /// <summary>
      /// Sets a range of values.
      /// </summary>
      public override void SetValues(Int32 startIndex,
                                     Int32 count,
                                     Double[] newValues)
      {
         // Only newValues[0..count-1] is read, and it is written to positions startIndex to
         // startIndex+count-1. Both ranges must already exist, because the indexer cannot grow the
         // list. For example, startIndex 5 with count 3 needs Count >= 8.
         for (var i = 0; i < count; i++)
         {
            // NaN is tested explicitly because NaN != 0 is true and would otherwise store true. A
            // missing sample is stored as false.
            if (Double.IsNaN(newValues[i]))
            {
               _theValues[startIndex + i] = false;
            }
            else
            {
               _theValues[startIndex + i] = newValues[i] != 0;
            }
         }
      }
      #endregion
      #region gets

      /// <summary>
      /// Gets a value as a double.
      /// </summary>
      public override Double GetDouble(Int32 index)
      {
         // Round trip: true maps to 1.0 and false to 0.0, so SetValues(GetDoubles(...)) gives back
         // the same flags.
         return _theValues[index] ? 1.0 : 0.0;
      }


      /// <summary>
      /// Gets a count of values as a double array.
      /// </summary>
      public override Double[] GetDoubles(Int32 index,
                                          Int32 count)
      {
         // The array has count elements, and positions index to index+count-1 must exist. If count
         // is zero, the result is an empty array.
         var ary = new Double[count];
         for (var i = 0; i < count; i++)
         {
            ary[i] = _theValues[index + i] ? 1.0 : 0.0;
         }
         return ary;
      }

      /// <summary>
      /// Gets a value as a float.
      /// </summary>
      public override Single GetFloat(Int32 index)
      {
         return _theValues[index] ? 1.0f : 0.0f;
      }

      /// <summary>
      /// Gets a value as a long.
      /// </summary>
      public override Int64 GetLong(Int32 index)
      {
         return _theValues[index] ? 1 : 0;
      }

      /// <summary>
      /// Gets a value as a bool.
      /// </summary>
      public override Boolean GetBool(Int32 index)
      {
         return _theValues[index];
      }

      /// <summary>
      /// Gets a value as a DateTime.
      /// </summary>
      public override DateTime GetDateTime(Int32 index)
      {
         throw new
            InvalidOperationException(ExceptionResources.NotAppropriateForSpecificType);
      }

      /// <summary>
      /// Gets a value as a string.
      /// </summary>
      public override String GetString(Int32 index)
      {
         // The text comes from localised resources, so the output depends on the UI culture. It is
         // not guaranteed to parse back through Boolean.TryParse in SetValueWithChangeDetection.
         return _theValues[index] ? Resources.Yes :  Resources.No;
      }

      /// <summary>
      /// Gets a value as a guid.
      /// </summary>
      public override Guid GetGuid(Int32 index)
      {
         throw new
            InvalidOperationException(ExceptionResources.NotAppropriateForSpecificType);
      }

      /// <summary>
      /// Gets a value as an int.
      /// </summary>
      public override Int32 GetInt(Int32 index)
      {
         return _theValues[index] ? 1 : 0;
      }

      /// <summary>
      /// Gets a value as a short.
      /// </summary>
      public override Int16 GetShort(Int32 index)
      {
         return _theValues[index] ? (Int16)1 : (Int16)0;
      }

      /// <summary>
      /// Gets a value as a byte.
      /// </summary>
      public override Byte GetByte(Int32 index)
      {
         return _theValues[index] ? (Byte)1 : (Byte)0;
      }

      /// <summary>
      /// Gets a value as a unsigned short.
      /// </summary>
      public override UInt16 GetUShort(Int32 index)
      {
         return _theValues[index] ? (UInt16)1 : (UInt16)0;
      }

      /// <summary>
      /// Gets a value as a unsigned int.
      /// </summary>
      public override UInt32 GetUInt(Int32 index)
      {
         return (UInt32)(_theValues[index] ? 1 : 0);
      }

      /// <summary>
      /// Gets a value as a unsigned long.
      /// </summary>
      public override UInt64 GetULong(Int32 index)
      {
         return (UInt64)(_theValues[index] ? 1 : 0);
      }

      #endregion

      /// <summary>
      /// Kind of what it says. Sets the element to zero.
      /// </summary>
      public override void MakeValueZero(Int32 index)
      {
         // For booleans, "zero" means false.
         _theValues[index] = false;
      }
      #region Copying

      /// <summary>
      /// It is required that the passed object be the same concrete type.
      /// </summary>
      public override void CopyFrom(Object o)
      {
         // A null argument and an argument of another type are both reported by CheckParameter.
         // The null test below only keeps the list untouched if those checks return without
         // throwing.
         CheckParameter.ForNull(o, nameof(o));
         var b = o as BoolValueList;
         CheckParameter.ForAsFailure(b, nameof(o));
         if (b != null)
         {
            // The list is cleared before copying, so afterwards it holds exactly the source
            // values.
            _theValues.Clear();
            _theValues.AddRange(b._theValues);
         }

      }

      public override void CopyFrom(Object o,
                                    List<Int32> indices)
      {
         CheckParameter.ForNull(o, nameof(o));
         var source = o as BoolValueList;
         CheckParameter.ForAsFailure(source, nameof(o));
         if (source != null)
         {
            // The result is rebuilt from the listed indices in their given order. Duplicates are
            // copied again, so [2,2] yields two entries. If the same instance is passed as the
            // source, it is cleared before it is read.
            _theValues.Clear();
            foreach (var i in indices)
               _theValues.Add(source.GetBool(i));
         }
      }

      public override void CopyFrom(Object o,
                                    List<PointRange> indices)
      {
         CheckParameter.ForNull(o, nameof(o));
         var source = o as BoolValueList;
         CheckParameter.ForAsFailure(source, nameof(o));
         if (source != null)
         {
            _theValues.Clear();
            foreach (var i in indices)
            {
               // Both Start and End are included in the range. For example, Start 3 and End 5
               // copies three points. If End is less than Start, nothing is copied.
               for (var j = i.Start; j <= i.End; j++)
               {
                  _theValues.Add(source.GetBool(j));
               }
            }
         }
      }
      #endregion
      #region Serialization

      public override EntityId? Write(IWriter        writer,
                                      Object         context,
                                      EntityId?      entityIdToUse  = null,
                                      Keyword        elementKeyword = null)
      {
         var ChildEntityId = writer.GetNextEntityId(entityIdToUse);
         // The count is written as its own field next to the external data block. FastRead expects
         // an Int32 count followed by exactly that many one-byte booleans.
         writer.WriteField(ChildEntityId,
                           Fields.CountInt32,
                           Count,
                           TargetFormatFlags.BinaryAll);
         writer.WriteExternalDataField(ChildEntityId,
                                          Fields.BooleanValueList,
                                          Guid.NewGuid().ToString("n"),
                                          this,
                                          (v,
                                           w) =>
                                          {
                                             // The lambda reads its count from v but reads values
                                             // from this instance. This is consistent only while v
                                             // is this list, which is what the call above passes.
                                             for (int i = 0, max = v.Count; i < max; i++)
                                             {
                                                w.Write(_theValues[i]);
                                             }
                                          },
                                          TargetFormatFlags.BinaryAll);

         return ChildEntityId;
      }
     
      
     public override bool FastRead(BinaryReader              reader,
                                    IFastSerializationLog      log,
                                    Object                     o)
      {
         CheckParameter.ForNull(reader, nameof(reader));
         // Existing contents are discarded before reading, so a read that fails partway leaves a
         // partial list rather than the old one. The log and o arguments are not used.
         _theValues.Clear();
         var count = reader.ReadInt32();
         for (int i = 0; i < count; i++)
         {
            _theValues.Add(reader.ReadBoolean());
         }
         return true;
      }
     #endregion
      #endregion
      #region Fields

      private readonly List<Boolean> _theValues = new List<Boolean>();

      #endregion
      #region Constructor
      public BoolValueList()
      {
      }
      #endregion
   }
}
