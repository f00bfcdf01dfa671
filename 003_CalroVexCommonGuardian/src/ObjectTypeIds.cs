/*
 * Holds two fixed Int16 object type identifiers as constants.
 */
using System;



namespace CalroVex.Common.Guardian

{

        class ObjectTypeIds

        {

                public const Int16 ElectronicSignatureStoreObjectId = 9367; 

                public const Int16 GuardianSignatureLevelObjectId = 9368; 

        }

}
