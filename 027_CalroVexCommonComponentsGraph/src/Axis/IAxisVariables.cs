/*
 * Ordered set of displayed variables, reached by index or by Guid. Add and Remove take either a
 * variable or its id, and Add records a ChangeSource that defaults to External. The Set overloads
 * take a whole collection or id list and return bool, one also giving back the ids not found.
 * Clone returns a VariableDisplayCollection, the type one Set overload accepts.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.Graph.Axis
{
    public interface IAxisVariables : IEnumerable<IVariableDisplay>
    {
        bool AnyVariables { get; }
        IVariableDisplay this[int index] { get; }
        int Count { get; }
        List<Guid> Ids { get; }
        void Add(IVariableDisplay variable, ChangeSource changeMadeBy = ChangeSource.External);
        void Add(Guid variableId);
        void Remove(IVariableDisplay variable);
        void Remove(Guid variableId);
        bool Set(VariableDisplayCollection variables);
        bool Set(List<Guid> variableIds);
        bool Set(List<Guid> variableIds, out List<Guid> notFound);
        void Clear();
        bool Contains(IVariableDisplay variable);
        bool Contains(Guid variableId);

        int IndexOf(Guid variableId);
        IVariableDisplay Find(Guid variableId);
        VariableDisplayCollection Clone();
    }
}
