/*
 * Describes one test parameter: its name, locking and common-parameter links, location, copy
 * targets, run display, description and default text. It also resolves the common scalar it refers
 * to.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Text;

namespace CalroVex.Asphalt.Definitions
{
      public class TestParameter
    {
        public string Name { get; set; }
        public string LockParameter { get; set; }
        public string UseCommonParameter { get; set; }
        public ParameterIsPartOf ParameterLocation { get; set; }
        public List<CopyParameter> CopyParameters { get; set; }
        public DisplayParameterInRun DisplayInRun { get; set; }

        public  string Description{ get; set ; }
        public string Default { get; set; }

        /// <summary>
        /// The comparison with "Yes" ignores case. "Yes" returns Guid.Empty; any other value,
        /// including null, is looked up by name through ScalarHelper.GetScalarId.
        /// </summary>
        public Guid GetUseCommonScalarId(){
            var guid=Guid.Empty;
            if(string.Compare(UseCommonParameter,"Yes",true, CultureInfo.InvariantCulture)!=0){
                guid=ScalarHelper.GetScalarId(UseCommonParameter);
            }
      		
            return guid;
        }

        public override string ToString()
        {
            var sb = new StringBuilder("Parameter ");
            sb.Append(Name);
            return sb.ToString();
        }
    }
}
