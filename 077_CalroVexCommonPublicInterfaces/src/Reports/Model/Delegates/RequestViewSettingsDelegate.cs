/*
 * Obsolete delegate with the same signature as IViewSettingsProvider.RequestViewSettings, which
 * callers should use instead.
 */
using System;

namespace CalroVex.Common.PublicInterfaces.Reports.Model.Delegates
{
    [Obsolete("DEPRECATED: DO NOT USE, USE IViewSettingsProvider instead")]
    public delegate object RequestViewSettingsDelegate(short objectTypeId);

}
