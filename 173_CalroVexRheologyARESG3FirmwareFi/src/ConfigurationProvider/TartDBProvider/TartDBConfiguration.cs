using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Primitives;
using System;
using System.Collections.Generic;
using System.Linq;
using Immutable2;

namespace CalroVex.Rheology.ARES.G3.Firmware.FirmwareManager.ConfigurationProvider.TartDBProvider
{
	/// <summary>
	/// This is an adapter between an immutable dictionary and the .net IConfiguration.
	/// 
	/// NOTE: This is a convertor from the TARTDB version 1 structure, converting it to the newer IConfiguration interface, as is used by the many commonly available
	/// configuration libraries from microsoft. This is the main entry point into the Microsoft.Extentions.Configuration framework.
	/// Extensions then use the 'IConfiguration' input variable via extension methods (the new 'this IConfiguration' functions) to provide functionality.
	/// </summary>
	public sealed class TartDBConfiguration:
		IConfiguration
	{
		private readonly IImmutableDictionary<string, IConfigurationSection> _configurationSections;
		private readonly IImmutableList<IConfigurationSection> _children;

		public TartDBConfiguration(IImmutableDictionary<string, IConfigurationSection> configurationSections)
		{
			_configurationSections = configurationSections ?? throw new ArgumentNullException(nameof(configurationSections));
			// Children are captured once at construction; the sections are immutable, so the list
			// never needs refreshing.
			_children = ImmutableList<IConfigurationSection>.Create(configurationSections.Select(x => x.Value));
		}

		/// <summary>
		/// The configuration is read-only, and any attempt to set a value throws
		/// NotSupportedException.
		/// </summary>
		public string this[string key] { get => _configurationSections.Get(key).Value; set => throw new NotSupportedException(); }

		public IEnumerable<IConfigurationSection> GetChildren()
		{
			return _children;
		}

		public IChangeToken GetReloadToken()
		{
			// Reloading is not supported because the data cannot change after construction.
			throw new NotSupportedException();
		}

		public IConfigurationSection GetSection(string key)
		{
			// The lookup goes through Immutable2's Get; what it returns for an absent key decides
			// whether GetValue sees a null section.
			return _configurationSections.Get(key);
		}
	}
}
