/*
 * An immutable value pairing a scalar's Guid with a name. A default instance holds Guid.Empty and
 * null.
 */
using System;

namespace CalroVex.Utils
{
    public struct ScalarNameReplacement
    {
        private readonly Guid _scalarId;
        private readonly String _name;

        public Guid ScalarId { get { return this._scalarId; } }

        public String Name { get { return this._name; } }

        public ScalarNameReplacement(Guid scalarId, String name)
        {
            this._scalarId = scalarId;
            this._name = name;
        }
    }
}
