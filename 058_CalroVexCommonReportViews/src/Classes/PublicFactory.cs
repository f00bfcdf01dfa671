/*
 * Resolves report types without any editor window by building a fresh Module for every call. The
 * module gets a server text-control adapter and a new token view, and is initialized. If a
 * provider is given, it is registered into the module's container before T is resolved. Nothing is
 * kept between calls, so two Resolve calls return objects from two separate containers.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.Core.Enums;
using CalroVex.Common.PublicInterfaces.Core.Interfaces;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Common.PublicInterfaces.Reports.Model.Interfaces;
using CalroVex.Common.PublicInterfaces.Reports.Model.Interfaces.Adapters;
using CalroVex.Common.PublicInterfaces.Reports.Model.Interfaces.LegacySerialize;
using CalroVex.Common.PublicInterfaces.Reports.View.Interfaces;
using CalroVex.Common.PublicInterfaces.Reports.View.Interfaces.Blocks;
using CalroVex.Common.PublicInterfaces.Reports.Model.Interfaces.Graph;
using CalroVex.Common.PublicInterfaces.Tokens.Interfaces;
using CalroVex.Common.PublicInterfaces.Utils.Interfaces;
using CalroVex.Common.ReportViews.Classes.Adapters;
using CalroVex.Common.ReportViews.Classes.Blocks;
using CalroVex.Common.ReportViews.Classes.Buffers;
using CalroVex.Common.ReportViews.Classes.Comparers;
using CalroVex.Common.ReportViews.Classes.Converters;
using CalroVex.Common.ReportViews.Classes.Document;
using CalroVex.Common.ReportViews.Classes.Document.Events;
using CalroVex.Common.ReportViews.Classes.Factory;
using CalroVex.Common.ReportViews.Classes.Helpers;
using CalroVex.Common.ReportViews.Classes.Ribbon;
using CalroVex.Common.ReportViews.Classes.Ribbon.Alignment;
using CalroVex.Common.ReportViews.Classes.Ribbon.Colors;
using CalroVex.Common.ReportViews.Classes.Ribbon.HeaderFooter;
using CalroVex.Common.ReportViews.Classes.Ribbon.HeaderFooter.EditDelete;
using CalroVex.Common.ReportViews.Classes.Ribbon.HeaderFooter.Insert;
using CalroVex.Common.ReportViews.Classes.Ribbon.HeaderFooter.InsertDelete;
using CalroVex.Common.ReportViews.Classes.Ribbon.Togglers;
using CalroVex.Common.ReportViews.Classes.Scripting;
using CalroVex.Common.ReportViews.Classes.UI;
using CalroVex.Common.ReportViews.Classes.Util;
using CalroVex.Common.ReportViews.Classes.Views;
using CalroVex.Common.ReportViews.Enums;
using CalroVex.Common.ReportViews.Interfaces;
using CalroVex.Common.ReportViews.Properties;
using CalroVex.Common.Tokens;
using CalroVex.Common.TokenViews;
using TXTextControl;
using Unity;
using Unity.Injection;
using Unity.Lifetime;

namespace CalroVex.Common.ReportViews.Classes
{
    /// <summary>
    /// Gives the report types (block definitions and the like) outside a report view, for report
    /// settings read without an editor: each Resolve builds a Module on a server (window-less)
    /// text control, with the given view-settings provider and serialization factory registered.
    /// </summary>
    public class PublicFactory<TEnum, TEnumKeyword, TObjectPositions, TObjectPositionsLoadContext>
        where TEnum : struct, System.IComparable, System.IFormattable, System.IConvertible
        where TObjectPositions : IWritable, ILegacyObjectPositionsDeserializer<TObjectPositionsLoadContext>, new()
    {
        /// <summary>
        /// A null viewSettingsProvider is allowed: T is then resolved with whatever the initialized
        /// container already holds for that service.
        /// </summary>
        public T Resolve<T>(IViewSettingsProvider viewSettingsProvider, IFastSerializationHelperFactory fastSerializationHelperFactory)
        {
            // The serialization factory is set in the object initializer, so it is already in
            // place when Initialize runs.
            var module = new Module<TEnum, TEnumKeyword, TObjectPositions, TObjectPositionsLoadContext>(new ServerTextControlAdapter(), new TokenView())
            {
                FastSerializationHelperFactory = fastSerializationHelperFactory
            };
            // Initialize comes first, so the container exists with its own registrations before
            // the provider is added.
            module.Initialize();
            if (viewSettingsProvider != null)
            {
                // Registered after Initialize, so this instance replaces any earlier
                // IViewSettingsProvider registration; the container-controlled lifetime hands this
                // one instance to every resolve from this container.
                module.Container.RegisterInstance(viewSettingsProvider, new ContainerControlledLifetimeManager());
            }
            // Resolving after the registration means any IViewSettingsProvider the container
            // injects while building T is the given one.
            return module.Container.Resolve<T>();
        }
    }
}
