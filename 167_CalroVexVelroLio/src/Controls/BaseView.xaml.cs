using System;
using System.Linq;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows;
using CalroVex.VelroLio.SupportClasses.ViewModels;

namespace CalroVex.VelroLio.Controls
{
    /// <summary>
    /// BaseView is the base class for all view model controls.
    /// </summary>
    public class BaseView : UserControl, INotifyPropertyChanged, IDisposable
    {
        #region Members
        IBaseProcedureViewModel _viewModel;
        #endregion // Members


        #region constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public BaseView()
        {
        }
        #endregion //constructor


        #region ViewModel


        /// <summary>
        /// Setting the view model also mirrors it into Tag, so child controls can reach it through
        /// the visual tree.
        /// </summary>
        public IBaseProcedureViewModel ViewModel
        {
            get { return _viewModel; }
            set
            {
                _viewModel = value;
                OnPropertyChanged("ViewModel");

                /// Set the tag so controls can access the ViewModel from the base of the visual area? 
                Tag = _viewModel;
            }
        }
        #endregion //ViewModel
        #region PropertyChanged


        /// <summary>
        /// Provides INotifyPropertyChanged support.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        } // OnPropertyChanged
        #endregion // PropertyChanged

        #region IDisposable

        /// <summary>
        /// Dispose routine called from the object so unmanaged data can be disposed.
        /// </summary>
        public void Dispose()
        {
            // Disposes the view model once and clears both references; a second call finds it null
            // and does nothing.
            if (ViewModel != null)
            {
                ViewModel.Dispose();
                ViewModel = null;
                Tag = null;
            }
        }
        #endregion //IDisposable
    }
}
