using System;

namespace CalroVex.CommonComponents.Variables
{
    /// <summary>
    /// One variable a user defined equation uses, with the operator it is used with (first, last,
    /// minimum, maximum or mean of the column; none of them for the value at the point).
    /// </summary>
    public class UserDefinedVariableItem
    {
        public UserDefinedVariableItem(Guid id, bool isFirst, bool isLast, bool isMin, bool isMax, bool isMean)
        {
            Id = id;
            IsFirst = isFirst;
            IsLast = isLast;
            IsMin = isMin;
            IsMax = isMax;
            IsMean = isMean;
        }

        public Guid Id { get; private set; }

        public bool IsFirst { get; private set; }

        public bool IsLast { get; private set; }

        public bool IsMin { get; private set; }

        public bool IsMax { get; private set; }

        public bool IsMean { get; private set; }
    }
}
