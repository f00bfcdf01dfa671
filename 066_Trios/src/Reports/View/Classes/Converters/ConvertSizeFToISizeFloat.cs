/*
 * Converts between System.Drawing.SizeF and the ISize<float> interface. Convert resolves an
 * ISize<float> from the injected factory and sets its width and height from the SizeF. ConvertBack
 * builds a SizeF from the two values of an ISize<float>. The factory is required at construction
 * because Convert depends on it.
 */
using System.Drawing;
using CalroVex.Common.PublicInterfaces.Core.Interfaces;
using Trios.Reports.Classes.ViewSupport;
using System;

namespace Trios.Reports.View.Classes.Converters
{
    internal class ConvertSizeFToISizeFloat : IConverter<SizeF, ISize<float>>
    {
        #region Properties

        private IFactory Factory { get; }

        #endregion // Properties

        #region Ctor

        /// <summary>
        /// .ctor
        /// </summary>
        /// <param name="factory"></param>
        public ConvertSizeFToISizeFloat(IFactory factory)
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
        public ISize<float> Convert(SizeF value)
        {
            ISize<float> size = Factory.Resolve<ISize<float>>();
            size.Width = value.Width;
            size.Height = value.Height;
            return size;
        }

        /// <summary>
        /// <see cref="IConverter{TargetType, SourceType}"/>
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public SizeF ConvertBack(ISize<float> value)
        {
            // No factory is needed in this direction because SizeF is a struct that can be
            // constructed directly.
            var size = new SizeF(value.Width, value.Height);

            return size;
        }

        #endregion // Public Methods
    }
}
