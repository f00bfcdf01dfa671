/*
 * Converts between System.Drawing.Size and the ISize<int> interface. Convert resolves an
 * ISize<int> from the injected factory and sets its width and height from the Size. ConvertBack
 * builds a Size from the two values of an ISize<int>. The factory is required at construction
 * because Convert depends on it.
 */
using System.Drawing;
using CalroVex.Common.PublicInterfaces.Core.Interfaces;
using Trios.Reports.Classes.ViewSupport;
using System;

namespace Trios.Reports.View.Classes.Converters
{
    internal class ConvertSizeToISizeInt : IConverter<System.Drawing.Size, ISize<int>>
    {
        #region Properties

        private IFactory Factory { get; }

        #endregion // Properties

        #region Ctor

        /// <summary>
        /// .ctor
        /// </summary>
        /// <param name="factory"></param>
        public ConvertSizeToISizeInt(IFactory factory)
        {
            // A null factory throws ArgumentNullException here, so the failure does not surface
            // later inside Convert.
            Factory = factory ?? throw new ArgumentNullException();
        }

        #endregion // Ctor


        #region Public Methods

        /// <summary>
        /// <see cref="IConverter{TargetType, SourceType}"/>
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public ISize<int> Convert(Size value)
        {
            ISize<int> size = Factory.Resolve<ISize<int>>();
            size.Width = value.Width;
            size.Height = value.Height;
            return size;
        }

        /// <summary>
        /// <see cref="IConverter{TargetType, SourceType}"/>
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public Size ConvertBack(ISize<int> value)
        {
            // No factory is needed in this direction because Size is a struct that can be
            // constructed directly.
            var size = new Size(value.Width, value.Height);

            return size;
        }

        #endregion // Public Methods
    }
}
