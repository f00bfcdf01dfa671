namespace CalroVex
{
    namespace CommonComponents
    {
        namespace TartUI
        {
            //Looks like all this image order is needed
            //so that the strip is playbacked in proper order.
            //So, the order here is required so they are aligned
            //with the image strip.
            //DO NOT CHANGE THE ORDER
            // taken from ARES codeform ...
            // last element holds the number of elements
            public enum StatPanelImage
            {   
                /// <summary>
                /// Invalid sits outside the strip, so it must never be used as an image list index.
                /// </summary>
                Invalid = -1,
                Clock =0,
                Instrument,
                Error,
                Question,
                Warning,
                Disk_blue_information,
                Disk_blue_error,
                Gear_Run,
                Gear_Pause,
                Gear_Stop,
                thermometer,
                Red,
                Green,
                Yellow,
                Blue,
                White,
                /// <summary>
                /// End equals the count of real images, 16 here, since Clock starts at 0; insert
                /// new images before End.
                /// </summary>
                End,
                // Dummy enum to use with button image list only.
                NoImage = End +1,
            }

            // Each set contains a block of 8 temperature devices.
            // When adding a device set just increment this list to
            //    assign to correct set of 8.

            public enum TempDeviceSet
            {
                /// <summary>
                /// Members count up from 0, so set n covers device slots n*8 to n*8+7; Bath is 3,
                /// which gives slots 24 to 31.
                /// </summary>
                FCO = 0,  // Fully contained oven 3 ea
                Peltier,  // var number
                EHP,
                Bath,    // Bath heater
                APS, // protectively shielded dynamic analysis furnace
                RSAImmersion, //family tweek
                /// <summary>
                /// Add new sets before Spares so the existing sets keep their numbers.
                /// </summary>
                Spares,
            };

            // For TempTableRev2 of Ares, tables are indexed
            //  To make sense of these table offset there must be CONSTANTS
            //  corresponding to the index tags ..


            public enum TempTableRev2Type
            {
                /// <summary>
                /// The tags count up from 0, so Tbl01 is index 0 and Tbl15 is index 14.
                /// </summary>
                Tbl01 = 0,
                Tbl02,
                Tbl03,
                Tbl04,
                Tbl05,
                Tbl06,
                Tbl07,
                Tbl08,
                Tbl09,
                Tbl10,
                Tbl11,
                Tbl12,
                Tbl13,
                Tbl14,
                Tbl15,
            };
        }
    }
}
