/*
 * Reads an ini file into an IConfiguration with the Microsoft ini configuration provider. The
 * build runs synchronously, and the method returns an already completed task that wraps the result
 * in a success ConfigurationProviderResponse.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Configuration.Ini;
using System;
using System.Threading;
using System.Threading.Tasks;
using CalroVex.CommonComponents.General;
using CalroVex.Common.General;

namespace CalroVex.Rheology.ARES.G3.Firmware.FirmwareManager.ConfigurationProvider
{
	/// <summary>
	/// Loads the ini files, using C# standard out of the box ini file provider.
	/// </summary>
	public sealed class IniFileConfigurationProvider:
		IConfigurationProvider
	{
		private readonly string _iniFilePath;
		private readonly ITimeoutHelperFactory _timeoutHelperFactory;

		public IniFileConfigurationProvider(string iniFilePath, ITimeoutHelperFactory timeoutHelperFactory)
		{
			_iniFilePath = iniFilePath ?? throw new ArgumentNullException("iniFilePath");
			_timeoutHelperFactory = timeoutHelperFactory ?? throw new ArgumentNullException("timeoutHelperFactory");
		}

		/// <summary>
		/// Loads the ini file into a configuration
		/// </summary>
		public Task<ConfigurationProviderResponse> GetConfigurationAsync(int timeoutMs, CancellationToken cancellationToken)
		{
			var timeoutHelper = _timeoutHelperFactory.CreateNew(timeoutMs);

			var configurationBuilder = new ConfigurationBuilder();
			// With this overload the file is not optional, so a missing file makes Build throw.
			// Because the method is not async, that exception reaches the caller directly rather
			// than through the task.
			configurationBuilder.AddIniFile(_iniFilePath);

			var configuration = configurationBuilder.Build();
			// The timeout and cancellation check runs once, after the whole load.
			AsyncHelper.CheckTimeAndCancel(timeoutHelper, cancellationToken);

			return Task.FromResult(new ConfigurationProviderResponse(configuration));
		}
	}
}
