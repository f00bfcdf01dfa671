/*
 * Supplies the Bqr method tab and its settings object when asked for the Bqr tab type, and returns
 * null for any other type.
 */
using System;
using CalroVex.Utils;

namespace Trios.Bqr
{
    public sealed class BqrMethodAppViewFactory : IAppViewFactory
    {
        public IDocTab CreateView(IAppDoc document, IAppViewSettings settings)
        {
            if(settings.Type == (int)BqrMethodApp.BqrTabType)
                return new BqrMethodTab(document, settings);
            return null;    //it should not get here
        }

        public IAppViewSettings CreateViewSettings(AppViewType type)
        {
            if(type == BqrMethodApp.BqrTabType)
                return new BqrMethodAppViewSettings();
            return null;
        }

        public IAppViewSettings CreateViewSettings(short objectTypeId)
        {
            // Settings cannot be made from an object type id here, so callers always get
            // NotSupportedException.
            throw new NotSupportedException();
        }
    }
}
