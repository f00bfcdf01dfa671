using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Prism.Mvvm;

namespace CalroVex.Common.PrismUtility
{
    /// <summary>
    /// A NotificationObject whose properties carry validation attributes: SetProperty validates the
    /// property it sets, ValidateProperty/ValidateProperties validate on demand, and the errors are
    /// reported through INotifyDataErrorInfo.
    /// </summary>
    public abstract class ValidatableNotificationObject : NotificationObject, INotifyDataErrorInfo
    {
        private ErrorsContainer<string> _errorsContainer;

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        /// <summary>
        /// The errors of each property; setting errors through it raises ErrorsChanged.
        /// </summary>
        protected ErrorsContainer<string> ErrorsContainer
        {
            get
            {
                if (_errorsContainer == null)
                {
                    _errorsContainer = new ErrorsContainer<string>(RaiseErrorsChanged);
                }

                return _errorsContainer;
            }
        }

        public bool HasErrors
        {
            get { return ErrorsContainer.HasErrors; }
        }

        public IEnumerable GetErrors(string propertyName)
        {
            return ErrorsContainer.GetErrors(propertyName);
        }

        protected void RaiseErrorsChanged(string propertyName)
        {
            ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
            RaisePropertyChanged(nameof(HasErrors));
        }

        protected override bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            var changed = base.SetProperty(ref storage, value, propertyName);
            if (changed)
            {
                ValidateProperty(propertyName);
            }

            return changed;
        }

        /// <summary>
        /// Validates the named property's current value against its validation attributes and
        /// stores the errors found; returns true when there are none.
        /// </summary>
        public bool ValidateProperty(string propertyName)
        {
            if (string.IsNullOrEmpty(propertyName))
            {
                return true;
            }

            // The most derived property of that name, so one hidden with new is not ambiguous.
            var property = GetType()
                .GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
                .FirstOrDefault(candidate => candidate.Name == propertyName && candidate.GetIndexParameters().Length == 0);
            if (property == null || !property.CanRead)
            {
                return true;
            }

            var results = new List<ValidationResult>();
            var context = new ValidationContext(this, null, null) { MemberName = propertyName };
            Validator.TryValidateProperty(property.GetValue(this), context, results);

            var errors = results.Select(result => result.ErrorMessage).ToList();
            ErrorsContainer.SetErrors(propertyName, errors);
            return errors.Count == 0;
        }

        /// <summary>
        /// Validates every readable property that carries a validation attribute.
        /// </summary>
        /// <returns>True if there are any errors.</returns>
        public virtual bool ValidateProperties()
        {
            var properties = GetType()
                .GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
                .Where(property => property.CanRead
                                   && property.GetIndexParameters().Length == 0
                                   && property.GetCustomAttributes(typeof(ValidationAttribute), true).Any());

            foreach (var propertyName in properties.Select(property => property.Name).Distinct())
            {
                ValidateProperty(propertyName);
            }
            return HasErrors;
        }
    }
}
