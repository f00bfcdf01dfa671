using System.IO;

namespace CalroVex.CommonComponents.General.FastSerialization;

internal enum ObjectTypeIds: short
{
    /// <summary>
    /// Ids zero and one are reserved as markers, and real object ids start at 0x2002.
    /// </summary>
    None = 0,
    EndOfObject = 1,

    /// <summary>
    /// The ids are written as a short, so every value must fit within 16 bits and no two members
    /// may share an id.
    /// </summary>
    Scalar              = 0x2002,
    Value               = 0x2003,
    ISerializable       = 0x2004,
    SuperList			= 0x2005,
    ValueList			= 0x2006,
    SuperValue			= 0x2007,
    ScalarList          = 0x2008,
    ScalarListSingleId  = 0x2009,
    /// <summary>
    /// The 0x2010 block follows straight after 0x2009, so these ids are not contiguous decimal
    /// numbers.
    /// </summary>
    ScalarBucket        = 0x2010,
    ScalarPool          = 0x2011,
    VSuperValue			= 0x2012,
    FontSettings        = 0x2013,
    Metadata            = 0x2014,
    MetadataEx          = 0x2015,
    Comment             = 0x21f1,
	CommentList			= 0x21f2,
	ScalarDefinition	= 0x21f3,
	ScalarDefinitions   = 0x21F4,
	GraphAxisDefaultsCollection = 0x21F5,
	GraphAxisDefaults = 0x21F6,
	PointRange = 0x21F7,
	PointRangeCollection = 0x21F8,
	ProcScalar = 0x2901 // used as a stardard identifier to serialize all 
	                    // shared procedure scalars.
}

/// <summary>
/// Defines the signature of a very fast deserialization method.
/// </summary>
public delegate bool FastReadContentHandler( BinaryReader reader, IFastSerializationLog log,
    byte thisVersion, int thisByteCount, object o );

/// <summary>
/// Defines the signature of a very fast serialization method.
/// </summary>
public delegate void FastWriteContentHandler( BinaryWriter writer, object o );

/// <summary>
/// Defines a basic protocol for an object factory.
/// </summary>
/// <remarks>
/// It returns an instance according to an objectTypeId and/or returns
/// the available object type ids (if it can be done).
/// </remarks>
public interface IVeryFastSerializableObjectFactory
{
    IVeryFastSerializable GetInstance( short objectTypeId );
}

public interface IVersionable
{
    byte Version
    {
        get;
    }
}

/// <summary>
/// The version here is an int, while IVersionable exposes it as a byte.
/// </summary>
public interface IVeryFastSerializableWithVersioning:IVeryFastSerializable    
{
    int Version
    {
        get;
    }

    bool IsVersioned
    {
        get;
    }
}
