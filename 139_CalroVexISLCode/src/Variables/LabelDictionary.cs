using System.Collections.Generic;
using CalroVex.ISLCode.BaseOp;

namespace CalroVex.ISLCode.Variables
{
    /// <summary>
    /// Jump labels by name; each names the op it marks, whose SeqNum is the jump target.
    /// </summary>
    public interface ILabelDictionary : IDictionary<string, IBaseOp>
    {
    }

    public class LabelDictionary : Dictionary<string, IBaseOp>, ILabelDictionary
    {
    }
}
