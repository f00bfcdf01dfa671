/*
 * Bundles a TocDef and a Guid in one struct; the constructor sets both fields.
 */
using System;

namespace CalroVex.AresLink.Toc09Def
{
    public struct TocGuidDef
    {
        public TocDef td;
        public Guid IdGuid;
        public TocGuidDef(TocDef t, Guid g)
        {
            td = t;
            IdGuid = g;
        }
    };
}
