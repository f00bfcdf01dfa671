using System;
using System.Windows.Forms;

namespace CalroVex.XmlRpc
{
    /// <remarks>
    /// This data structure contains a set of information regarding an instrument, such as its serial number, its location,
    /// if it is a master instrument, etc.
    /// </remarks>
    public struct INST_ACCESS
    {
        public string name;
        public string instSerialNo;
        public string location;
        public string type;
        public string language;
        public string dotIP;
        public int portNo;
        public int nAccy;
        public bool beMaster;
        public bool myFavorite;
        public DateTime connected;
        public string userLevel;
        public bool offline;
        public string instVersion;
        public string CabinetSerialNumber;
        public bool lastAccessed;

        /// <summary>
        /// Constructs a new instance of the INST_ACCESS. 
        /// </summary>
        /// <param name="iA"><see cref="INST_ACCESS"/> to copy</param>
        public INST_ACCESS(INST_ACCESS iA)
        {
            name = iA.name;
            instSerialNo = iA.instSerialNo;
            location = iA.location;
            type = iA.type;
            language = iA.language;
            dotIP = iA.dotIP;
            portNo = iA.portNo;
            nAccy = iA.nAccy;
            beMaster = iA.beMaster;
            myFavorite = iA.myFavorite;
            connected = iA.connected;
            userLevel = iA.userLevel;
            offline = iA.offline;
            instVersion = iA.instVersion;
            CabinetSerialNumber = iA.CabinetSerialNumber;
            lastAccessed = false;
        }
        /// <summary>
        /// Constructs a new instance of the INST_ACCESS, with member fields set to default values. 
        /// </summary>
        /// <param name="language"><see cref="System.String"/> The language for the user session.</param>
        public INST_ACCESS(string language)
        {
            name = "";
            instSerialNo = "";
            location = "";
            type = "Undefined";
            this.language = language;
            dotIP = "";
            portNo = 0;
            nAccy = 0;
            beMaster = false;
            myFavorite = false;
            connected = DateTime.MinValue;
            userLevel = "Normal";
            offline = true;
            instVersion = "";
            CabinetSerialNumber = "";
            lastAccessed = false;
        }

        /// <summary>
        /// Returns the instrument type name.
        /// </summary>
        public string InstTypeName
        {
            get { return GetInstTypeName(type); }
        }

        /// <summary>
        /// Returns the instrument type name, given instrument type.
        /// </summary>
        /// <param name="typeIn"><see cref="System.String"/> Instrument type.</param>
        public string GetInstTypeName(string typeIn)
        {
            if (typeIn == "NGDSC") return "Discovery DSC";
            else if (typeIn == "NGTGA") return "Discovery TGA";
            else if (typeIn == "NGSA") return "Discovery SA";
            else if (typeIn == "NGDMA") return "Discovery DMA";
            else if (typeIn == "NGSDT") return "Discovery SDT";
            else if (typeIn == "NGTMA") return "Discovery TMA";
            else return typeIn;
        }
    }
}
