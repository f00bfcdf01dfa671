using System;
using System.Threading;
using System.Threading.Tasks;
using CalroVex.Common.General;
using CalroVex.CommonComponents.General;
using CalroVex.Rheology.ARES.G3.Firmware.FirmwareShared.Models;
using CalroVex.Rheology.ARES.TartDBWrapperG3;

namespace CalroVex.Rheology.ARES.G3.Firmware.FirmwareManager.ConfigurationProvider.TartDBProvider
{
    /// <summary>Implements a super tart db variable manager.
    /// </summary>
    public sealed class SuperTartDBVariableManager : ISuperTartDBVariableManager
    {
        /// <summary>The timeout helper factory.
        /// </summary>
        private readonly ITimeoutHelperFactory _timeoutHelperFactory;
        /// <summary>The super tart db.
        /// </summary>
        private readonly ISuperTartDB _superTartDB;

        /// <summary>Instantiate a new instance of the <see cref="SuperTartDBVariableManager"/> class.
        /// </summary>
        /// <param name="superTartDB">The super tart db.</param>
        /// <param name="timeoutHelperFactory">The timeout helper factory.</param>
        public SuperTartDBVariableManager(
            ISuperTartDB superTartDB,
            ITimeoutHelperFactory timeoutHelperFactory)
        {
            _superTartDB = superTartDB ?? throw new ArgumentNullException(nameof(superTartDB));
            _timeoutHelperFactory = timeoutHelperFactory ?? throw new ArgumentNullException(nameof(timeoutHelperFactory));
        }
        /// <summary>Asynchronously tries to get a uint from the super tart db.
        /// </summary>
        /// <param name="tartKey">The tart key.</param>
        /// <param name="timeoutMS">The timeout in milliseconds.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>True if the uint was found, false otherwise.</returns>
        public async Task<(bool, uint)> TryGetUIntAsync(TocDef tartKey, int timeoutMS, CancellationToken cancellationToken)
        {
            ITimeoutHelper timeoutHelper = _timeoutHelperFactory.CreateNew(timeoutMS);

            (bool valueFound, object obj) = await _superTartDB.TryPullAndGetObjectAsync(tartKey, 0, 0, timeoutHelper.GetRemainingTime()).ConfigureAwait(false);

            // The check runs after the pull returns, so a timeout or cancellation that happens
            // during the await surfaces here rather than as a result, even if a value was found.
            AsyncHelper.CheckTimeAndCancel(timeoutHelper, cancellationToken);

            if (!valueFound)
            {
                // A zero result is only meaningful together with the true flag; callers must check
                // the flag first.
                return (false, 0);
            }

            // The store may hand back either an int or a uint for the same key. An int is
            // reinterpreted bit for bit, so -1 becomes 4294967295. Any other boxed type throws an
            // InvalidCastException.
            uint value = obj is int ? (uint)(int)obj : (uint)obj;

            return (true, value);
        }
        /// <summary>Asynchronously tries to get an int from the super tart db.
        /// </summary>
        /// <param name="tartKey">The tart key.</param>
        /// <param name="timeoutMS">The timeout in milliseconds.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>True if the int was found, false otherwise.</returns>
        public async Task<(bool, int)> TryGetIntAsync(TocDef tartKey, int timeoutMS, CancellationToken cancellationToken)
        {
            ITimeoutHelper timeoutHelper = _timeoutHelperFactory.CreateNew(timeoutMS);

            (bool valueFound, object obj) = await _superTartDB.TryPullAndGetObjectAsync(tartKey, 0, 0, timeoutHelper.GetRemainingTime()).ConfigureAwait(false);

            AsyncHelper.CheckTimeAndCancel(timeoutHelper, cancellationToken);

            if (!valueFound)
            {
                return (false, 0);
            }

            // Only a boxed int is accepted here; a boxed uint throws an InvalidCastException
            // instead of converting.
            return (true, (int)obj);
        }
    }
}
