using System;
using System.Collections.Generic;
using System.Linq;
using Immutable2;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Primitives;

namespace CalroVex.Rheology.ARES.G3.Firmware.FirmwareManager.ConfigurationProvider.TartDBProvider
{
    /// <summary>Implements a tart db configuration section.
    /// </summary>
    public sealed class TartDBConfigurationSection : IConfigurationSection
    {
        /// <summary>The key of the tart db configuration section.
        /// </summary>
        private readonly string _key;
        /// <summary>The value of the tart db configuration section.
        /// </summary>
        private readonly string _value;
        /// <summary>The path of the tart db configuration section.
        /// </summary>
        private readonly string _path;
        /// <summary>The configuration sections of the tart db configuration section.
        /// </summary>
        private readonly IImmutableDictionary<string, IConfigurationSection> _configurationSections;
        /// <summary>The children of the tart db configuration section.
        /// </summary>
        private readonly IImmutableList<IConfigurationSection> _children;

        /// <summary>Instantiate a new instance of the <see cref="TartDBConfigurationSection"/> class.
        /// </summary>
        /// <param name="key">The key of the tart db configuration section.</param>
        /// <param name="value">The value of the tart db configuration section.</param>
        /// <param name="path">The path of the tart db configuration section.</param>
        /// <param name="configurationSections">The configuration sections of the tart db configuration section.</param>
        public TartDBConfigurationSection(
            string key,
            string value,
            string path,
            IImmutableDictionary<string, IConfigurationSection> configurationSections)
        {
            // Key, value and path are stored as given with no null check, so a null key or path is
            // passed straight through to the IConfigurationSection members.
            _key = key;
            _value = value;
            _path = path;
            // Only the dictionary is required; a null here would otherwise fail one line later
            // inside Select with a less useful exception.
            _configurationSections = configurationSections ?? throw new ArgumentNullException(nameof(configurationSections));
            // Children are captured once, in the dictionary's enumeration order, so later reads of
            // GetChildren never re-enumerate the source and always return the same list instance.
            _children = ImmutableList<IConfigurationSection>.Create(configurationSections.Select(x => x.Value));
        }
        /// <summary>Gets the configuration section by key.
        /// </summary>
        /// <param name="key">The key of the configuration section to get.</param>
        /// <returns>The configuration section.</returns>
        public string this[string key] { get => _configurationSections.Get(key).Value; set => throw new NotImplementedException(); }
        /// <summary>Gets the key of the configuration section.
        /// </summary>
        public string Key => _key;
        /// <summary>Gets the path of the configuration section.
        /// </summary>
        public string Path => _path;
        /// <summary>Gets the value of the configuration section.
        /// </summary>
        public string Value { get => _value; set => throw new NotImplementedException(); }
        /// <summary>Gets the children of the configuration section.
        /// </summary>
        /// <returns>The children of the configuration section.</returns>
        public IEnumerable<IConfigurationSection> GetChildren() => _children;
        /// <summary>Gets a reload token for the configuration section.
        /// </summary>
        /// <returns>A reload token for the configuration section.</returns>
        public IChangeToken GetReloadToken() => throw new NotImplementedException();
        /// <summary>Gets the configuration section by key.
        /// </summary>
        /// <param name="key">The key of the configuration section to get.</param>
        /// <returns>The configuration section.</returns>
        public IConfigurationSection GetSection(string key) =>
            _configurationSections.Get(key);
    }
}
